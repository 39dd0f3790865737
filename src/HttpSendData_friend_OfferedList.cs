/// <summary>
/// フレンド被申請一覧　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_OfferedList : HttpSendDataBase
{
}
