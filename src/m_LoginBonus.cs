/// <summary>
/// m_LoginBonus テーブルの構造体
/// </summary>
public class m_LoginBonus {
	public int id;
	public int priority;
}
