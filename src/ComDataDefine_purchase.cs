/*
 * Request and response shapes for two purchase calls. The first sets the user's age bracket and
 * gets a u_User.Age value back. The second sends an Android purchase as signed data plus a
 * signature. Its response returns the product id, the prizes to show, and updated user, character,
 * friend and inventory records.
 */
using System.Collections.Generic;

/// <summary>
/// 課金　HTTP通信　送信データ
/// </summary>
public class HttpSendData_purchase_AgeSelect : HttpSendDataBase {
    #region リクエスト定義

    public u_User.Age age;

    #endregion
}

/// <summary>
/// 課金　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_purchase_AgeSelect : HttpRecvDataBase
{
	public u_User.Age age;
}

/// <summary>
/// 課金　HTTP通信　送信データ
/// </summary>
public class HttpSendData_purchase_PurchaseAndroid : HttpSendDataBase
{
	#region リクエスト定義

	public string signedData;
	public string signature;

	#endregion
}

/// <summary>
/// Android 課金　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_purchase_PurchaseAndroid : HttpRecvDataBase
{
	public string productId;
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
