/// <summary>
/// u_ShopBuyNum テーブルの構造体
/// </summary>
public class u_ShopBuyNum {

	/// <summary>
	/// 期間
	/// </summary>
	public enum Term
	{
		Day = 20,
		Month = 40,
		Lifetime = 99,
	}

	public int shopLineupId;
	/// <summary>
	/// Holds a Term value as a plain int.
	/// </summary>
	public int term;
	public int num;

}
