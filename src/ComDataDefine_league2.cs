/// <summary>
/// リーグ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_league_BattleEnd : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// Names the opponent by user id and character id. The result field below is a
	/// KotodamaSetting.BattleResult, the same type as the response's own result field.
	/// </summary>
	public int enemyUserId;
	public int enemyCharaId;
	public KotodamaSetting.BattleResult result;

	#endregion
}

/// <summary>
/// リーグ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_league_BattleEnd : HttpRecvDataBase
{
	public KotodamaSetting.BattleResult result;
	public u_League u_league;
	public System.Collections.Generic.List<ShowPrize> showPrize;
	public System.Collections.Generic.List<ShowPrize> showPrizeEvent;
	/// <summary>
	/// From here the response holds the same user, character, friend and inventory records that the
	/// purchase, story and lesson responses hold.
	/// </summary>
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
}
