/// <summary>
/// m_MiniGame テーブルの構造体
/// </summary>
public class m_MiniGame {
	public int id;
}
