/// <summary>
/// フレンド一覧　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_List : HttpSendDataBase
{
}
