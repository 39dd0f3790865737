/// <summary>
/// リーグランキング行
/// </summary>
public class u_LeagueRankingMinUserDataSet {
	public u_User u_user;
	public u_Chara u_chara;
	public u_Serif u_serif;
	public u_League u_league;
	/// <summary>
	/// The one field beyond u_LeagueEnemyMinUserDataSet's four.
	/// </summary>
	public u_LeagueRanking u_leagueRanking;
}
