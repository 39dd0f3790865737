/// <summary>
/// m_Reaction テーブルの構造体
/// </summary>
public class m_Reaction {
	public int id;
	public string motion;
	public string voice;
	public int textId;
}
