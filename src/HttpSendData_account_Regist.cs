/// <summary>
/// 引継ぎパスワード登録　HTTP通信　送信データ
/// </summary>
public class HttpSendData_account_Regist : HttpSendDataBase
{
	public string pw;
}
