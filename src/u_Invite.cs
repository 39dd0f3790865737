/// <summary>
/// u_Invite テーブルの構造体
/// </summary>
public class u_Invite {

	/// <summary>
	/// The player's own invite code and the code they used.
	/// </summary>
	public string code;
	public int num;
	public bool used;
	public string usedCode;

}
