/// <summary>
/// m_Chara テーブルの構造体
/// </summary>
public class m_Chara {
	public int id;
	public int textId;
	public int modelCharaId;
	public int coordiId;
	public int deckId;
	public int charaLv;
	public int aiPattern;
	public int useFin;
	public bool unableBurst;
	/// <summary>
	/// happy to brave are the same eight fields, in the same order, as in m_Dress.
	/// </summary>
	public int happy;
	public int angry;
	public int sorry;
	public int funny;
	public int love;
	public int hate;
	public int desire;
	public int brave;
}
