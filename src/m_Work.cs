/// <summary>
/// m_Work テーブルの構造体
/// </summary>
public class m_Work {
	public int id;
	public int cate;
	public int textId;
	/// <summary>
	/// 始めるのに使うスタミナ
	/// </summary>
	public int stamina;
	/// <summary>
	/// お仕事中に遊べるミニゲーム (m_Audition.id、バトル種類 Work)。0 はなし
	/// </summary>
	public int gameId;
}
