/// <summary>
/// m_AbilityGeneRate テーブルの構造体
/// </summary>
public class m_AbilityGeneRate {

	public int rarity;
	public int lvSumFrom;
	public int lvSumTo;
	public int crystal;
	/// <summary>
	/// Each row holds a rarity, a lvSumFrom/lvSumTo pair and a crystal value. It then has four
	/// abilityRateNo/rate pairs, all laid out the same way.
	/// </summary>
	public int abilityRateNo1;
	public int rate1;
	public int abilityRateNo2;
	public int rate2;
	public int abilityRateNo3;
	public int rate3;
	public int abilityRateNo4;
	public int rate4;

}
