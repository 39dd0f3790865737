/// <summary>
/// m_PrizeSet テーブルの構造体
/// </summary>
public class m_PrizeSet {
	public int no;
	public int prizeId;
}
