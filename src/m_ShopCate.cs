/// <summary>
/// m_ShopCate テーブルの構造体
/// </summary>
public class m_ShopCate {
	public int id;
	public int textId;
	public int serialCateId;
}
