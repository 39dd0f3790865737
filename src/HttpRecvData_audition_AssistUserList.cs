/// <summary>
/// アシストユーザ一覧　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_audition_AssistUserList : HttpRecvDataBase
{
	public System.Collections.Generic.List<u_AssistMinUserDataSet> u_assistMinUserDataSetArr;
}
