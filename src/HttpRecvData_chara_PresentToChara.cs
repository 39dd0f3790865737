/// <summary>
/// キャラへプレゼント　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_chara_PresentToChara : HttpRecvDataBase
{
	public u_Chara u_chara;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<ShowPrize> showPrize;
}
