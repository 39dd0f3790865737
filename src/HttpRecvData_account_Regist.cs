/// <summary>
/// 引継ぎパスワード登録　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_account_Regist : HttpRecvDataBase
{
	public u_Account u_account;
}
