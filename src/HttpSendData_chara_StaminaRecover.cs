/// <summary>
/// スタミナ回復　HTTP通信　送信データ
/// </summary>
public class HttpSendData_chara_StaminaRecover : HttpSendDataBase
{
	public int itemId;
}
