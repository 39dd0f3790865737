/// <summary>
/// m_Hate テーブルの構造体
/// </summary>
public class m_Hate {
	public int id;
}
