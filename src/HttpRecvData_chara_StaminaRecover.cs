/// <summary>
/// スタミナ回復　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_chara_StaminaRecover : HttpRecvDataBase
{
	public u_Chara u_chara;
	public System.Collections.Generic.List<u_Item> u_itemArr;
}
