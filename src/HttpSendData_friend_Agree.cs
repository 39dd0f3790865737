/// <summary>
/// フレンド申請承認・拒否　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_Agree : HttpSendDataBase
{
	public int userId;
	public bool agree;
}
