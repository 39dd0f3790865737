/// <summary>
/// フレンド検索　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_Search : HttpSendDataBase
{
	public string productionName;
}
