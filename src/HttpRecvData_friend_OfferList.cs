/// <summary>
/// フレンド申請中一覧　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_friend_OfferList : HttpRecvDataBase
{
	public System.Collections.Generic.List<UserDataSet> userDataSetArr;
}
