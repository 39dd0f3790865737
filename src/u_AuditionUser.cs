/// <summary>
/// u_AuditionUser テーブルの構造体
/// </summary>
public class u_AuditionUser {

	public int pvpWin;
	public int pvpLose;
	/// <summary>
	/// The four clearedNum fields have the same names as those in u_AuditionStat.
	/// </summary>
	public int clearedNumEasy;
	public int clearedNumNormal;
	public int clearedNumHard;
	public int clearedNumExtra;

}
