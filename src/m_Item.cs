/// <summary>
/// m_Item テーブルの構造体
/// </summary>
public class m_Item {
	public int id;
	public int kind1;
	public int imgId;
	public int textId;
}
