/// <summary>
/// ユーザ登録　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_Regist : HttpSendDataBase
{
	public string name;
	public string productionName;
	public int charaId;
	public string inviteCode;
}
