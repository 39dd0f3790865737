/// <summary>
/// オーディション開始　HTTP通信　送信データ
/// </summary>
public class HttpSendData_audition_Start : HttpSendDataBase
{
	public int auditionId;
	public int deckNo;
}
