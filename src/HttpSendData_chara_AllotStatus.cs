/// <summary>
/// ステータスポイント割り振り　HTTP通信　送信データ
/// </summary>
public class HttpSendData_chara_AllotStatus : HttpSendDataBase
{
	/// <summary>
	/// One amount per CharaType value except None, in that enum's order.
	/// </summary>
	public int happy;
	public int angry;
	public int sorry;
	public int funny;
	public int love;
	public int hate;
	public int desire;
	public int brave;
}
