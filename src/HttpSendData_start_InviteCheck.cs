/// <summary>
/// 招待コードチェック　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_InviteCheck : HttpSendDataBase
{
	public string code;
}
