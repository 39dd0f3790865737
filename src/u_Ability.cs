/// <summary>
/// u_Ability テーブルの構造体
/// </summary>
public class u_Ability {

	/// <summary>
	/// Links an ability to a dress; regTime and delTime track when it was added and removed.
	/// </summary>
	public int dressId;
	public int abilityId;
	public int regTime;
	public int delTime;

}
