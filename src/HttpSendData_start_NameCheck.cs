/// <summary>
/// 名前チェック　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_NameCheck : HttpSendDataBase
{
	public string name;
	public string productionName;
}
