/// <summary>
/// ユーザ登録　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_Regist : HttpRecvDataBase
{
	public bool ngName;
	public bool ngProductionName;
	public bool duplicateProductionName;
	/// <summary>
	/// 登録したユーザ (id, ky, iv を registerdiddata に保存)
	/// </summary>
	public u_User u_user;
}
