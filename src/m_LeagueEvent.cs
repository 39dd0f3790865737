/// <summary>
/// m_LeagueEvent テーブルの構造体
/// </summary>
public class m_LeagueEvent {
	public int startTime;
	public int endTime;
	public int closeTime;
	public int rankingInterval;
	public int prizePointKind;
}
