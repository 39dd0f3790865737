/// <summary>
/// 引継ぎ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_account_Restore : HttpSendDataBase
{
	public string productionName;
	public string pw;
}
