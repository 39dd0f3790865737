/// <summary>
/// m_Text テーブルの構造体
/// </summary>
public class m_Text {
	public System.Collections.Generic.List<string> text;
}
