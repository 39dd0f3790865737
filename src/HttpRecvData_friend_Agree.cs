/// <summary>
/// フレンド申請承認・拒否　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_Agree : HttpRecvDataBase
{
	public u_Friend u_friend;
}
