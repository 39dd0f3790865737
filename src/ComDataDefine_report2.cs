/*
 * Request and response shapes for receiving report entries. The client sends a category and the
 * list of u_Prize ids to receive. The response gives a notReceived flag, updated report and
 * present counts, the prizes to show, and refreshed user and inventory records.
 */
using UnityEngine;

/// <summary>
/// レポート　HTTP通信　送信データ
/// </summary>
public class HttpSendData_report_Receive : HttpSendDataBase
{
	#region リクエスト定義

	public int cate;
	public System.Collections.Generic.List<int> u_prizeIdArr;

	#endregion
}

/// <summary>
/// レポート　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_report_Receive : HttpRecvDataBase
{
	public bool notReceived;
	public int reportNum;
	public int presentNum;
	public System.Collections.Generic.List<ShowPrize> showPrizeArr;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
}
