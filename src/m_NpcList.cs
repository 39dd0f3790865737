/// <summary>
/// m_NpcList テーブルの構造体
/// </summary>
public class m_NpcList {
	public int id;
}
