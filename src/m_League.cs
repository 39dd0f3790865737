/// <summary>
/// m_League テーブルの構造体
/// </summary>
public class m_League {
	public int rankingInterval;
}
