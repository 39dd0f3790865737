/// <summary>
/// 招待コード入力　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_Invite : HttpRecvDataBase
{
	public u_Invite u_invite;
}
