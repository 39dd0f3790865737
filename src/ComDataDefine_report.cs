/// <summary>
/// レポート　HTTP通信　送信データ
/// </summary>
public class HttpSendData_report_List : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// A u_Prize.Cate value selecting reports or presents.
	/// </summary>
	public int cate;

	#endregion
}

/// <summary>
/// レポート　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_report_List : HttpRecvDataBase
{
	/// <summary>
	/// Prizes to show for the requested category.
	/// </summary>
	public System.Collections.Generic.List<u_Prize> u_prizeShowArr;
	public bool reportNew;
	public int reportNum;
	public int presentNum;
}
