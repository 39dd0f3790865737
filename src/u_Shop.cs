/// <summary>
/// u_Shop テーブルの構造体
/// </summary>
public class u_Shop {

	/// <summary>
	/// isNew marks unseen lineup entries.
	/// </summary>
	public int shopLineupId;
	public bool isNew;
	public int latestTime;

}
