/// <summary>
/// マスタ取得　HTTP通信　送信データ
/// </summary>
public class HttpSendData_data_GetMstData : HttpSendDataBase
{
}
