/// <summary>
/// フレンド申請取消　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_OfferCancel : HttpSendDataBase
{
	public int userId;
}
