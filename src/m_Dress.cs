/// <summary>
/// m_Dress テーブルの構造体
/// </summary>
public class m_Dress {
	public int id;
	public int charaId;
	public int category;
	public int modelId;
	public int reactionId;
	public int abilitySlotNum;
	public int imgId;
	public int textId;
	/// <summary>
	/// Type params at level 0; each level adds lvUpRate/1000 of them (Kotodama.Dress.TargetLvTypeParam).
	/// </summary>
	public int happy;
	public int angry;
	public int sorry;
	public int funny;
	public int love;
	public int hate;
	public int desire;
	public int brave;
	public int lvUpRate;
}
