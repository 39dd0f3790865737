/*
 * Request and response shapes for buying one shop lineup entry by id. The response carries that
 * id, the kind of point spent, the u_Shop entry and the per-term purchase counts as u_ShopBuyNum.
 * It also carries the prizes to show and refreshed user, character, friend and inventory records.
 */
using UnityEngine;

/// <summary>
/// ショップ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_shop_Buy : HttpSendDataBase
{
	#region リクエスト定義

	public int shopLineupId;

	#endregion
}

/// <summary>
/// ショップ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_shop_Buy : HttpRecvDataBase
{
	public int shopLineupId;

	/// <summary>
	/// ショップで使用したポイント
	/// </summary>
	public int pointKind;
	public u_Shop u_shop;
	public System.Collections.Generic.List<u_ShopBuyNum> u_shopBuyNumArr;
	public System.Collections.Generic.List<ShowPrize> showPrizeBuy;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
}
