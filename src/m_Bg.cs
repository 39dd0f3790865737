/// <summary>
/// m_Bg テーブルの構造体
/// </summary>
public class m_Bg {
	public int id;
	public int textId;
	public int imgId;
}
