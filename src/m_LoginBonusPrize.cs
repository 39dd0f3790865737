/// <summary>
/// m_LoginBonusPrize テーブルの構造体
/// </summary>
public class m_LoginBonusPrize {
	public int loginBonusId;
	public int sheetNo;
	public int day;
}
