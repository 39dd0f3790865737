using System.Security;
using System.Collections.Generic;

/// <summary>
/// 仕事終了　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_End : HttpSendDataBase
{

	#region リクエスト定義

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int u_workId;

	#endregion
}

/// <summary>
/// 仕事終了　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_End : HttpRecvDataBase
{

	/// <summary>
	/// The ended work record.
	/// </summary>
	public u_Work u_work;

	/// <summary>
	/// 仕事終了したときの報酬
	/// </summary>
	public System.Collections.Generic.List<u_Prize> u_PrizeEndState;

	/// <summary>
	/// 仕事終了結果報酬
	/// </summary>
	public System.Collections.Generic.List<ShowPrize> showPrizeEndState1;

	/// <summary>
	/// 仕事終了結果報酬(追加分)
	/// </summary>
	public System.Collections.Generic.List<ShowPrize> showPrizeEndState2;

	/// <summary>
	/// ストーリー報酬
	/// </summary>
	public System.Collections.Generic.List<ShowPrize> showPrizeEndState3;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
