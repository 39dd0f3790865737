/// <summary>
/// m_Cost テーブルの構造体
/// </summary>
public class m_Cost {
	public int id;
	public int rate;
}
