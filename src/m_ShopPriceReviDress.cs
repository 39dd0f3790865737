/// <summary>
/// m_ShopPriceReviDress テーブルの構造体
/// </summary>
public class m_ShopPriceReviDress {
	public int no;
	public int lv;
	public int addVol;
}
