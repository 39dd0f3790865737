/// <summary>
/// m_Skill テーブルの構造体
/// </summary>
public class m_Skill {
	public int id;
	public int textId;
	public int conditionTextId;
	public int timing;
	public int timingPrm;
	public int checkUser;
	public int checkRange;
	public int special;
	public int specialPrm;
	/// <summary>
	/// The Effect fields start with a capital letter, unlike the others; refer to them exactly as
	/// written.
	/// </summary>
	public int EffectUser;
	public int EffectPowerType;
	public int EffectKind;
	public int EffectVol;
}
