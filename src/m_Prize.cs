/// <summary>
/// m_Prize テーブルの構造体
/// </summary>
public class m_Prize {
	/// <summary>
	/// 報酬種類 (KotodamaIconKind.IconKind と同じ番号)
	/// </summary>
	public enum Kind
	{
		STORY = 5,
		DRESS = 6,
		ITEM = 8,
	}

	public int id;
	public int kind;
	public int prm1;
	public int prm2;
}
