/// <summary>
/// リーグ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_league_BattleStart : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// Opponent user and character chosen from the enemy list.
	/// </summary>
	public int enemyUserId;
	public int enemyCharaId;

	#endregion
}

/// <summary>
/// リーグ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_league_BattleStart : HttpRecvDataBase
{
	/// <summary>
	/// Character state at battle start.
	/// </summary>
	public u_Chara u_chara;
}
