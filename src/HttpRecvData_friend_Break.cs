/// <summary>
/// フレンド解除　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_Break : HttpRecvDataBase
{
	public u_Friend u_friend;
}
