/// <summary>
/// m_Deck テーブルの構造体
/// </summary>
public class m_Deck {
	public int id;
	public string serifDeck;
}
