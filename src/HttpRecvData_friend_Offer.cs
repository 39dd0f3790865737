/// <summary>
/// フレンド申請　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_Offer : HttpRecvDataBase
{
	public u_Friend u_friend;
}
