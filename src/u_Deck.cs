/// <summary>
/// u_Deck テーブルの構造体
/// </summary>
public class u_Deck {

	/// <summary>
	/// One row per serif in a deck number.
	/// </summary>
	public int charaId;
	public int no;
	public int serifId;

}
