/// <summary>
/// m_Lesson テーブルの構造体
/// </summary>
public class m_Lesson {
	public int id;
}
