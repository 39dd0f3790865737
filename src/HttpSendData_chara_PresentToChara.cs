/// <summary>
/// キャラへプレゼント　HTTP通信　送信データ
/// </summary>
public class HttpSendData_chara_PresentToChara : HttpSendDataBase
{
	public int itemId;
}
