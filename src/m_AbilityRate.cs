/// <summary>
/// m_AbilityRate テーブルの構造体
/// </summary>
public class m_AbilityRate {

	/// <summary>
	/// Weighted entry in one rate group.
	/// </summary>
	public int no;
	public int abilityId;
	public int rate;

}
