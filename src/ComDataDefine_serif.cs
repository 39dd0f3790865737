using System.Collections.Generic;

/// <summary>
/// デッキ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_serif_Deck : HttpSendDataBase
{
	#region リクエスト定義

	public int deckNo;
	public List<int> serifIdList;

	/// <summary>
	/// Keyed by string, since dictionary keys are sent as text.
	/// </summary>
	public Dictionary<string, List<int>> serifIdListDict;

	/// <summary>
	/// 選択番号
	/// </summary>
	public int defDeckNo;

	#endregion
}

/// <summary>
/// デッキ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_serif_Deck : HttpRecvDataBase
{
	/// <summary>
	/// Echo of the saved deck.
	/// </summary>
	public int deckNo;
	public List<int> serifIdList;

	public Dictionary<string, List<int>> serifIdListDict;

	/// <summary>
	/// 選択番号
	/// </summary>
	public int defDeckNo;
}
