/// <summary>
/// オーディション中断　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_audition_Cancel : HttpRecvDataBase
{
	public int auditionId;
}
