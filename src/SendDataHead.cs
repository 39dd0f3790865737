/// <summary>
/// リクエスト送信データ　ヘッダ
/// </summary>
public class SendDataHead
{
	/// <summary>
	/// 0:AirConsole 2:Android 3:Ios
	/// </summary>
	public int os;

	/// <summary>
	/// アプリバージョン
	/// </summary>
	public string appVer;

	/// <summary>
	/// サーバーセッション時間
	/// </summary>
	public int abTime;

	/// <summary>
	/// マスタ要求時間
	/// </summary>
	public int mstTime;

	/// <summary>
	/// コーデ通信用
	/// </summary>
	public int token;
}
