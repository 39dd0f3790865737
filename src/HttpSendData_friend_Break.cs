/// <summary>
/// フレンド解除　HTTP通信　送信データ
/// </summary>
public class HttpSendData_friend_Break : HttpSendDataBase
{
	public int userId;
}
