/// <summary>
/// u_ConditionFlag テーブルの構造体
/// </summary>
public class u_ConditionFlag {

	/// <summary>
	/// Number of the condition flag set.
	/// </summary>
	public int no;

}
