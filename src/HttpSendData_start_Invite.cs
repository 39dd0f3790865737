/// <summary>
/// 招待コード入力　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_Invite : HttpSendDataBase
{
	public string code;
}
