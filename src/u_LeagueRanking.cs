/// <summary>
/// u_LeagueRanking テーブルの構造体
/// </summary>
public class u_LeagueRanking {

	/// <summary>
	/// Actual rank and the rank shown to the player.
	/// </summary>
	public int ranking;
	public int showRanking;

}
