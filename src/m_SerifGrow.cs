/// <summary>
/// m_SerifGrow テーブルの構造体
/// </summary>
public class m_SerifGrow {
	public int type;
	public int lv;
	public int scoreGrowRate;
	public int nextSerifNum;
}
