/*
 * Request and response shapes for disposing of serifs. The client sends the serif ids and a
 * u_Serif.DisposeType, which is Money or Crystal. The response holds the same two fields, along
 * with refreshed user, character, friend and inventory records.
 */
using System.Collections.Generic;

/// <summary>
/// 破棄　HTTP通信　送信データ
/// </summary>
public class HttpSendData_serif_Dispose : HttpSendDataBase
{
	#region リクエスト定義

	public List<int> serifIdList;
	public u_Serif.DisposeType type;

	#endregion
}

/// <summary>
/// 破棄　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_serif_Dispose : HttpRecvDataBase
{
	public List<int> serifIdList;
	public u_Serif.DisposeType type;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
