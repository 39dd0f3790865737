/// <summary>
/// レポート　HTTP通信　送信データ
/// </summary>
public class HttpSendData_report_Delete : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// A u_Prize.Cate value naming the category to delete.
	/// </summary>
	public int cate;

	#endregion
}

/// <summary>
/// レポート　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_report_Delete : HttpRecvDataBase
{
	/// <summary>
	/// Remaining prizes after deletion.
	/// </summary>
	public System.Collections.Generic.List<u_Prize> u_prizeShowArr;
	public bool reportNew;
}
