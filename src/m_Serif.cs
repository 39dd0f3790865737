/// <summary>
/// m_Serif テーブルの構造体
/// </summary>
public class m_Serif {
	public int id;
	public int charaId;
	/// <summary>
	/// directionId also appears in m_SerifChara, there next to charaId.
	/// </summary>
	public int directionId;
	public int kind;
	public int type;
	public int rarity;
	public int cost;
	public int skillId;
	public int serifGrowType;
	public int baseScore;
	public int basePrice;
	public int imgId;
	/// <summary>
	/// Three separate text ids: textId, pgTextId and pgCharaTextId.
	/// </summary>
	public int textId;
	public int pgTextId;
	public int pgCharaTextId;
}
