using System.Security;
using System.Collections.Generic;

/// <summary>
/// 仕事終了時間短縮　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_TimeShortening : HttpSendDataBase
{

	#region リクエスト定義

	/// <summary>
	/// アイテム ID
	/// </summary>
	public int itemId;
	#endregion
}

/// <summary>
/// 仕事終了時間短縮　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_TimeShortening : HttpRecvDataBase
{

	// 変更したアイテムと仕事の数のみ更新のためとても受信容量が軽い
	public System.Collections.Generic.List<u_Work> u_workArr;
	/// <summary>
	/// Only the changed items and works are returned.
	/// </summary>
	public System.Collections.Generic.List<u_Item> u_itemArr;
}
