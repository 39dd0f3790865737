/// <summary>
/// m_Coordi テーブルの構造体（マスターのコーデ。m_Chara.coordiId / m_SerifChara.coordiId が指す。並びは u_Coordi と同じ）
/// </summary>
public class m_Coordi {

	public int id;
	public int hairDressId;
	public int clotheDressId;
	public int handDressId;
	public int legDressId;
	public int acceHeadDressId;
	public int acceFaceDressId;
	public int acceBodyDressId;
	public int acceHandDressId;
	public int acceLegDressId;
}
