/// <summary>
/// u_LeagueMyRanking テーブルの構造体
/// </summary>
public class u_LeagueMyRanking {

	/// <summary>
	/// Displayed ranks for normal and event.
	/// </summary>
	public int showRankingNormal;
	public int showRankingEvent;
}
