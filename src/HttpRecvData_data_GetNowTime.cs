/// <summary>
/// サーバ時刻取得　受信データ (serverTime のみ。KotodamaHttpServer.PostWWWTextEmpty で使う)
/// </summary>
public class HttpRecvData_data_GetNowTime : HttpRecvDataBase
{
}
