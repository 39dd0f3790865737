/// <summary>
/// m_Ability テーブルの構造体
/// </summary>
public class m_Ability {

	public int id;
	public int grade;
	/// <summary>
	/// Fields come in two groups with the same layout: kind1 with prm11 and prm12, and kind2 with
	/// prm21 and prm22.
	/// </summary>
	public int kind1;
	public int prm11;
	public int prm12;
	public int kind2;
	public int prm21;
	public int prm22;
	public int delCrystal;

}
