/// <summary>
/// m_CharaLv テーブルの構造体
/// </summary>
public class m_CharaLv {
	public int id;
	public int nextFunNum;
	public int maxStamina;
	public int maxStatusTypeVol;
	public int maxRelashipLv;
}
