/// <summary>
/// u_Friend テーブルの構造体
/// </summary>
public class u_Friend {

	/// <summary>
	/// Current friends against the cap, plus offers sent and received.
	/// </summary>
	public int num;
	public int numMax;
	public int offerNum;
	public int offeredNum;

}
