/// <summary>
/// u_Point テーブルの構造体
/// </summary>
public class u_Point {

	/// <summary>
	/// Balance of one point kind.
	/// </summary>
	public int kind;
	public int vol;
	public int isPrize;

}
