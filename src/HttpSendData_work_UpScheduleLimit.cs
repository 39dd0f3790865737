/// <summary>
/// 仕事終了時間短縮　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_UpScheduleLimit : HttpSendDataBase
{

	#region リクエスト定義

	#endregion
}

/// <summary>
/// 仕事終了時間短縮　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_UpScheduleLimit : HttpRecvDataBase
{
	/// <summary>
	/// New schedule limit after the raise; u_user carries the updated player record.
	/// </summary>
	public int newLimit;
	public u_User u_user;
}
