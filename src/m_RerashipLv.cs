/// <summary>
/// m_RerashipLv テーブルの構造体
/// </summary>
public class m_RerashipLv {
	public int id;
	public int exp;
}
