/// <summary>
/// キャラ切替　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_ChangeChara : HttpRecvDataBase
{
	public int charaId;
	public u_User u_user;
}
