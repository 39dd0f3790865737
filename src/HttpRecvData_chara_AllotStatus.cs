/// <summary>
/// ステータスポイント割り振り　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_chara_AllotStatus : HttpRecvDataBase
{
	public u_Chara u_chara;
}
