/// <summary>
/// u_Dress テーブルの構造体
/// </summary>
public class u_Dress {

	/// <summary>
	/// Dress level and its upgrade level.
	/// </summary>
	public int dressId;
	public int lv;
	public int upLv;

}
