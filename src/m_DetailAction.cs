/// <summary>
/// m_DetailAction テーブルの構造体
/// </summary>
public class m_DetailAction {
	public int id;
	public int reactionId;
}
