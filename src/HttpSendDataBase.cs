/// <summary>
/// リクエスト送信データ　基底
/// </summary>
public class HttpSendDataBase
{
	public SendDataHead httpDataHead;

	/// <summary>
	/// チュートリアル進行(KotodamaHttpAccessor.setTutoProgressで予約した値、0:なし)
	/// </summary>
	public int tutoProgress;
}
