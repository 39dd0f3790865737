/// <summary>
/// チュートリアル進行更新　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_data_UpdateTutoProgress : HttpRecvDataBase
{
	public u_User u_user;
}
