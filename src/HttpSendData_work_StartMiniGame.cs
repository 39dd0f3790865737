using System.Collections.Generic;

/// <summary>
/// 仕事→ミニゲーム　HTTP通信　送信データ
/// </summary>
public class HttpSendData_work_StartMiniGame : HttpSendDataBase
{

	#region リクエスト定義

	public int u_workId;
	public int gameId;

	#endregion
}

/// <summary>
/// 仕事→ミニゲーム　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_work_StartMiniGame : HttpRecvDataBase
{
	/// <summary>
	/// Echo of the request's work and game ids.
	/// </summary>
	public int u_workId;
	public int gameId;
	public u_User u_user;

	/// <summary>
	/// ミニゲーム開始時の使用ポイント種別
	/// </summary>
	public int pointKind;
	public u_Chara u_chara;

	/// <summary>
	/// ミニゲーム開始で変化したポイント
	/// </summary>
	public System.Collections.Generic.List<u_Point> u_pointArr;
}
