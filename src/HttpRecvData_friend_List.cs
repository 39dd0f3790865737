/// <summary>
/// フレンド一覧　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_List : HttpRecvDataBase
{
	public System.Collections.Generic.List<UserDataSet> userDataSetArr;
}
