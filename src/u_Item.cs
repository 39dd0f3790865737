/// <summary>
/// u_Item テーブルの構造体
/// </summary>
public class u_Item {

	/// <summary>
	/// isPrize is an int flag.
	/// </summary>
	public int itemId;
	public int num;
	public int isPrize;

}
