/// <summary>
/// リーグ対戦相手
/// </summary>
public class u_LeagueEnemyMinUserDataSet {
	/// <summary>
	/// Same four fields as u_LeagueRankingMinUserDataSet, which adds u_leagueRanking.
	/// </summary>
	public u_User u_user;
	public u_Chara u_chara;
	public u_Serif u_serif;
	public u_League u_league;
}
