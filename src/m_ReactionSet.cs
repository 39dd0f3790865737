/// <summary>
/// m_ReactionSet テーブルの構造体
/// </summary>
public class m_ReactionSet {
	public int setId;
	public int charaId;
	public int conditionKind;
	public int conditionPrm;
	/// <summary>
	/// Two range pairs: hateFrom with hateTo, and relashipLvFrom with relashipLvMax.
	/// </summary>
	public int hateFrom;
	public int hateTo;
	public int relashipLvFrom;
	public int relashipLvMax;
	public int reactionId;
}
