using System.Collections.Generic;

/// <summary>
/// 仕事受注　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_Start : HttpSendDataBase
{

	#region リクエスト定義

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int workId;

	#endregion
}

/// <summary>
/// 仕事受注　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_Start : HttpRecvDataBase
{

	// 受信はすべてタグに対応した構造体にそのまま格納
	public u_User u_user;

	/// <summary>
	/// HttpSendData_purchase_AbPurchase.ResourceType
	/// </summary>
	public int resourceKind;
	/// <summary>
	/// Resources spent on starting the work are reflected in u_pointArr and u_itemArr.
	/// </summary>
	public u_Chara u_chara;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public u_Work u_work;
	public u_WorkState u_workState;
}
