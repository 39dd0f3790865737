/// <summary>
/// ユーザデータ取得　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_data_GetUserData : HttpRecvDataBase
{
	/// <summary>
	/// Fields without the Arr suffix hold one record each (u_user, u_account, u_auditionStat,
	/// u_friend, u_invite, u_league, u_leagueMyRanking); the Arr fields are lists.
	/// </summary>
	public u_User u_user;
	public System.Collections.Generic.List<u_Chara> u_charaArr;
	public System.Collections.Generic.List<u_Ability> u_abilityArr;
	public u_Account u_account;
	public System.Collections.Generic.List<u_Audition> u_auditionArr;
	public u_AuditionStat u_auditionStat;
	public System.Collections.Generic.List<u_ConditionFlag> u_conditionFlagArr;
	public System.Collections.Generic.List<u_Coordi> u_coordiArr;
	public System.Collections.Generic.List<u_Deck> u_deckArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_HomeParameter> u_homeParameterArr;
	public u_Invite u_invite;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public u_League u_league;
	public u_LeagueMyRanking u_leagueMyRanking;
	/// <summary>
	/// League opponents come as u_LeagueEnemyMinUserDataSet entries, not the full UserDataSet type
	/// the friend replies use.
	/// </summary>
	public System.Collections.Generic.List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;
	/// <summary>
	/// s_leagueSwitch is the only field with an s_ prefix; every other field is a u_ record or
	/// list.
	/// </summary>
	public s_LeagueSwitch s_leagueSwitch;
	public System.Collections.Generic.List<u_Lesson> u_lessonArr;
	public System.Collections.Generic.List<u_LoginBonus> u_loginBonusArr;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
	public System.Collections.Generic.List<u_SerialCode> u_serialCodeArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Shop> u_shopArr;
	public System.Collections.Generic.List<u_ShopBuyNum> u_shopBuyNumArr;
	public System.Collections.Generic.List<u_Story> u_storyArr;
	public System.Collections.Generic.List<u_Work> u_workArr;
	public System.Collections.Generic.List<u_WorkState> u_workStateArr;
}
