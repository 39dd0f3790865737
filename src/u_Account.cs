/// <summary>
/// u_Account テーブルの構造体
/// </summary>
public class u_Account {

	/// <summary>
	/// Password with its expiry time and an enable flag.
	/// </summary>
	public string pw;
	public int pwLimitTime;
	public bool pwEnable;

}
