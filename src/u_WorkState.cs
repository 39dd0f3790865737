/// <summary>
/// u_WorkState テーブルの構造体
/// </summary>
public class u_WorkState {

	/// <summary>
	/// Start count per character and work.
	/// </summary>
	public int charaId;
	public int workId;
	public int startCount;
}
