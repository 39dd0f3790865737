/// <summary>
/// m_BrowserUrl テーブルの構造体
/// </summary>
public class m_BrowserUrl {
	/// <summary>
	/// ページ (id の値)
	/// </summary>
	public enum Id
	{
		InfoTop = 1,
		License,
		TradeLaw,
		SerialCampaign,
		SerialHistory,
		Others,
	}

	public int id;
	public string url;
}
