using System.Collections.Generic;

/// <summary>
/// 仕事キャンセル　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_Cancel : HttpSendDataBase
{

	#region リクエスト定義

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int u_workId;

	#endregion
}

/// <summary>
/// 仕事キャンセル　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_Cancel : HttpRecvDataBase
{

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int u_workId;

	/// <summary>
	/// キャンセルした後に他のワークが変更された場合に入る値
	/// </summary>
	public System.Collections.Generic.List<u_Work> u_workArr;

	/// <summary>
	/// キャンセルで補填発生
	/// </summary>
	public bool recover;

	/// <summary>
	/// ResourceType.Item or ResourceType.Crystal
	/// </summary>
	public int resourceKind;

	// 受信はすべてタグに対応した構造体にそのまま格納
	public u_User u_user;
	public u_Chara u_chara;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
}
