/// <summary>
/// キャラ追加　HTTP通信　送信データ
/// </summary>
public class HttpSendData_start_GetNewChara : HttpSendDataBase
{
	public int charaId;
}
