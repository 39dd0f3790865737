/// <summary>
/// m_SerifCrystalNum テーブルの構造体
/// </summary>
public class m_SerifCrystalNum {
	public int rarity;
	public int num;
}
