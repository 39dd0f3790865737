/// <summary>
/// m_LeaguePrize テーブルの構造体
/// </summary>
public class m_LeaguePrize {
	public int id;
}
