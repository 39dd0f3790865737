/// <summary>
/// m_Judge テーブルの構造体
/// </summary>
public class m_Judge {
	public int id;
	/// <summary>
	/// fromNum and toNum are a pair of int bounds.
	/// </summary>
	public int fromNum;
	public int toNum;
	public int rate;
	public int tgtExtra;
	public int trgExtraParam;
	public int eftType;
	public int eftParam;
	public int cardLimitation;
	/// <summary>
	/// Each row carries three text ids: condition, failure and info.
	/// </summary>
	public int conditionTextId;
	public int failedTextId;
	public int infoTextId;
}
