/// <summary>
/// m_WorkEvent テーブルの構造体
/// </summary>
public class m_WorkEvent {
	public int id;
}
