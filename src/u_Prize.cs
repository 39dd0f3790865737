/// <summary>
/// u_Prize テーブルの構造体
/// </summary>
public class u_Prize {
	/// <summary>
	/// 報酬の分類
	/// </summary>
	public enum Cate
	{
		Report = 1,		//レポート
		Present	= 2,		//プレゼントボックス
	}

	/// <summary>
	/// 報酬の状態
	/// </summary>
	public enum State
	{
		Registerd	= 1,	//登録済み
		Looked		= 2,	//確認済み
		Received	= 3,	//受け取り済み
	}

	public bool prizeExist;
	public int id;
	/// <summary>
	/// Holds a Cate value as a plain int.
	/// </summary>
	public int cate;
	public int kind;
	public int prm1;
	public int prm2;
	public int prizeCauseId;
	public int textId;
	public string titleText;
	public string bodyText;
	/// <summary>
	/// Holds a State value as a plain int; the values run 1 to 3 in order of progress.
	/// </summary>
	public int state;
	public int regTime;
	public int getTime;

}
