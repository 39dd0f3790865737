/// <summary>
/// フレンド検索　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_Search : HttpRecvDataBase
{
	public System.Collections.Generic.List<UserDataSet> userDataSetArr;
}
