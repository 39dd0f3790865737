/// <summary>
/// フレンド申請取消　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_OfferCancel : HttpRecvDataBase
{
	public u_Friend u_friend;
}
