/// <summary>
/// フレンド申請　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_Offer : HttpSendDataBase
{
	public int userId;
}
