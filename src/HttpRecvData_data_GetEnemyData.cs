/// <summary>
/// 他ユーザデータ取得　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_data_GetEnemyData : HttpRecvDataBase
{
	public UserDataSet userDataSet;
}
