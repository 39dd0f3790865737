/// <summary>
/// u_SerialCode テーブルの構造体
/// </summary>
public class u_SerialCode {

	/// <summary>
	/// Category used and when it was registered.
	/// </summary>
	public int serialCateId;
	public int regTime;
}
