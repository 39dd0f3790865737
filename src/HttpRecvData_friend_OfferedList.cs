/// <summary>
/// フレンド被申請一覧　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_OfferedList : HttpRecvDataBase
{
	public System.Collections.Generic.List<UserDataSet> userDataSetArr;
}
