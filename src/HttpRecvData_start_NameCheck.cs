/// <summary>
/// 名前チェック　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_NameCheck : HttpRecvDataBase
{
	public bool ngName;
	public bool ngProductionName;
	public bool duplicateProductionName;
}
