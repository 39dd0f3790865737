/// <summary>
/// レスポンス受信データ　基底
/// </summary>
public class HttpRecvDataBase
{
	/// <summary>
	/// 結果コード
	/// </summary>
	public enum RCode
	{
		Success = 0,
		OK = Success,
		SysErr,
		Mainte,
		OldVerApp,
		OldVerMst,
		OutOfPeriod,
		SerialNotExist,
		SerialBlocking,
		SerialUsed,
		SerialDuplicate,
	}

	public RCode r;

	/// <summary>
	/// サーバ時刻(UNIX時間)
	/// </summary>
	public int serverTime;

	/// <summary>
	/// メンテナンス時 [0]:お知らせ [1]:メンテ時間 [2]:備考
	/// </summary>
	public string[] errMsg;
}
