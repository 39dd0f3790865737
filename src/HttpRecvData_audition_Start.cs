/// <summary>
/// オーディション開始　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_audition_Start : HttpRecvDataBase
{
	public u_Chara u_chara;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
}
