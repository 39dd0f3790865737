/// <summary>
/// m_SerialCate テーブルの構造体
/// </summary>
public class m_SerialCate {
	public int id;
	public int playHours;
}
