/// <summary>
/// m_InfoListSetting テーブルの構造体
/// </summary>
public class m_InfoListSetting {
	public int id;
}
