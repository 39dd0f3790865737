/// <summary>
/// m_ShopLineup テーブルの構造体
/// </summary>
public class m_ShopLineup {
	public int id;
	public int shopCateId;
	public int resourceKind;
	public int resourceVol;
	public int prizeSetId;
	public int shopPriceReviNo;
	public int imgId;
	public int textId;
	/// <summary>
	/// fromTime and toTime bound a time window; the three maxIn fields are separate limits per
	/// lifetime, month and day.
	/// </summary>
	public int fromTime;
	public int toTime;
	public int maxInLifetime;
	public int maxInMonth;
	public int maxInDay;
}
