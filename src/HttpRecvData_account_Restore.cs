/// <summary>
/// 引継ぎ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_account_Restore : HttpRecvDataBase
{
	/// <summary>
	/// 引継ぎ先ユーザ (id, ky, iv を registerdiddata に保存)
	/// </summary>
	public u_User u_user;
}
