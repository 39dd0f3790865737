/// <summary>
/// m_Gift テーブルの構造体
/// </summary>
public class m_Gift {
	public int id;
}
