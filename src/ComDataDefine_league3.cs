using UnityEngine;

/// <summary>
/// リーグ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_league_EnemyList : HttpSendDataBase
{
	#region リクエスト定義

	#endregion
}

/// <summary>
/// リーグ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_league_EnemyList : HttpRecvDataBase
{
	/// <summary>
	/// Candidate opponents for BattleStart.
	/// </summary>
	public System.Collections.Generic.List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;
}
