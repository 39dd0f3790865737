/// <summary>
/// u_AuditionStat テーブルの構造体
/// </summary>
public class u_AuditionStat {

	/// <summary>
	/// Clears per difficulty.
	/// </summary>
	public int clearedNumEasy;
	public int clearedNumNormal;
	public int clearedNumHard;
	public int clearedNumExtra;

}
