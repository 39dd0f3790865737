/// <summary>
/// u_LoginBonus テーブルの構造体
/// </summary>
public class u_LoginBonus {

	/// <summary>
	/// Bonus id, its time and total login days.
	/// </summary>
	public int loginBonusId;
	public int time;
	public int totalDay;

}
