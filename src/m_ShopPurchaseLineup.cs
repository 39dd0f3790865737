/// <summary>
/// m_ShopPurchaseLineup テーブルの構造体
/// </summary>
public class m_ShopPurchaseLineup {
	public int id;
}
