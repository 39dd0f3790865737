/// <summary>
/// キャラ追加　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_start_GetNewChara : HttpRecvDataBase
{
	public int charaId;
	public u_Chara u_chara;
}
