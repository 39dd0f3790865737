/// <summary>
/// キャラ切替　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_ChangeChara : HttpSendDataBase
{
	public int charaId;
}
