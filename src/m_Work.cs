/// <summary>
/// m_Work テーブルの構造体
/// </summary>
public class m_Work {
	public int id;
	public int cate;
	public int textId;
}
