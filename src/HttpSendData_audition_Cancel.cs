/// <summary>
/// オーディション中断　HTTP通信　送信データ
/// </summary>
public class HttpSendData_audition_Cancel : HttpSendDataBase
{
	public int auditionId;
}
