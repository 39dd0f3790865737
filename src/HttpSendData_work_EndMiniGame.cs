/*
 * Request and response shapes for reporting a finished minigame on a work entry. The entry is
 * named by u_workId and gameId, and the outcome is a graded Result. The response has the same
 * three fields, then updated work entries, the audition record, three prize display lists, and
 * refreshed user and inventory records.
 */
using System.Collections.Generic;

/// <summary>
/// ミニゲーム→仕事　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_EndMiniGame : HttpSendDataBase
{
	/// <summary>
	/// Grades step by 10, from Failure = 10 to Perfect = 40. A comparison such as result &gt;= Good
	/// is therefore true for Good and Perfect only.
	/// </summary>
	public enum Result
	{
		Failure = 10,
		Normal = 20,
		Good = 30,
		Perfect = 40,
	}

	#region リクエスト定義

	public int u_workId;
	public int gameId;
	public HttpSendData_work_EndMiniGame.Result result;

	#endregion
}

/// <summary>
/// ミニゲーム→仕事　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_EndMiniGame : HttpRecvDataBase
{
	public int u_workId;
	public int gameId;
	public HttpSendData_work_EndMiniGame.Result result;

	// MiniGameClearで更新されたワーク情報(1アイドル1仕事なので<workId, u_Work>Dictは不要なはず)
	public System.Collections.Generic.List<u_Work> u_workArr;
	public u_Audition u_audition;
	public System.Collections.Generic.List<ShowPrize> showPrize;
	public System.Collections.Generic.List<ShowPrize> showPrizeRelaship;
	public System.Collections.Generic.List<ShowPrize> showPrizeWorkShortenTime;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;

	/// <summary>
	/// 本ゲーム完了で変化したポイント
	/// </summary>
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
