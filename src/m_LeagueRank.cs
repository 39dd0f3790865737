/// <summary>
/// m_LeagueRank テーブルの構造体
/// </summary>
public class m_LeagueRank {
	public int id;
}
