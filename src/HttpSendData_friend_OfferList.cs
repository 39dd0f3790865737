/// <summary>
/// フレンド申請中一覧　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_OfferList : HttpSendDataBase
{
}
