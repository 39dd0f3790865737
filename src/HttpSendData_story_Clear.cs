using System.Collections.Generic;

/// <summary>
/// ストーリー・プロフィール　HTTP通信　送信データ
/// </summary>
public class HttpSendData_story_Clear : HttpSendDataBase
{

	#region リクエスト定義

	/// <summary>
	/// ストーリーID
	/// </summary>
	public int storyId;

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int u_workId;

	/// <summary>
	/// アドベンチャーの処理結果値
	/// </summary>
	public List<int> advPrmArr;

	#endregion
}

/// <summary>
/// ストーリー・プロフィール　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_story_Clear : HttpRecvDataBase
{
	/// <summary>
	/// ストーリーID
	/// </summary>
	public int storyId;
	/// <summary>
	/// Echo of the cleared story id, together with its updated record.
	/// </summary>
	public u_Story u_story;
	public u_ConditionFlag u_conditionFlag;

	/// <summary>
	/// 仕事ID
	/// </summary>
	public int u_workId;
	/// <summary>
	/// Story rewards and relationship-level rewards are listed separately.
	/// </summary>
	public System.Collections.Generic.List<ShowPrize> showPrizeStory;
	public System.Collections.Generic.List<ShowPrize> showPrizeRelashipLv;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
