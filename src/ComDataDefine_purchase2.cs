/*
 * Request and response shapes for an iOS purchase. The request carries the receipt, the
 * transaction and product ids, a purchase date string and a count. The response returns the prizes
 * to show and refreshed user, character, friend, point, item, serif, dress and prize records.
 */
using System.Collections.Generic;

/// <summary>
/// 課金　HTTP通信　送信データ
/// </summary>
public class HttpSendData_purchase_PurchaseIos : HttpSendDataBase
{
	#region リクエスト定義

	public string receipt;
	public string transaction_id;
	public string product_id;
	public string purchase_date;
	public int num;

	#endregion
}

/// <summary>
/// IOS 課金　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_purchase_PurchaseIos : HttpRecvDataBase
{
	public System.Collections.Generic.List<ShowPrize> showPrizeBuy;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
