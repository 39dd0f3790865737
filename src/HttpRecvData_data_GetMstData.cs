/// <summary>
/// マスタ取得　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_data_GetMstData : HttpRecvDataBase
{
	/// <summary>
	/// 差分マスタ (ヘッダの mstTime より新しいもの)
	/// </summary>
	public MstRecordSet[] mstList;
	public int mstTime;
}
