/// <summary>
/// ユーザデータ取得　HTTP通信　送信データ
/// </summary>
public class HttpSendData_data_GetUserData : HttpSendDataBase
{
}
