/// <summary>
/// 招待コードチェック　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_InviteCheck : HttpRecvDataBase
{
}
