using System.Collections.Generic;

/// <summary>
/// リーグ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_league_Ranking : HttpSendDataBase {
    #region リクエスト定義
    
    /// <summary>
    /// イベントファイルを使用するか
    /// </summary>
    public bool forEvent;

    #endregion
}

/// <summary>
/// リーグ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_league_Ranking : HttpRecvDataBase
{
	/// <summary>
	/// イベントファイルを使用したか
	/// </summary>
	public bool forEvent;

	/// <summary>
	/// ランキング取得対象から自分を除外しているか
	/// </summary>
	public bool forMe;

	/// <summary>
	/// General, top and own-neighbourhood ranking lists, in that order.
	/// </summary>
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingMinUserDataSetArr;
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingTopMinUserDataSetArr;
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingMeMinUserDataSetArr;

	/// <summary>
	/// ランキング記録基準時刻
	/// </summary>
	public int rankingTime;

	/// <summary>
	/// ランキング記録基準時刻(イベント)
	/// </summary>
	public int rankingTimeEvent;
	/// <summary>
	/// Player's displayed rank, normal and event.
	/// </summary>
	public u_LeagueMyRanking u_leagueMyRanking;
}

/// <summary>
/// リーグ　HTTP通信　送信データ
/// </summary>
public class HttpSendData_league_Top : HttpSendDataBase
{
	#region リクエスト定義

	#endregion
}

/// <summary>
/// リーグ　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_league_Top : HttpRecvDataBase
{
	/// <summary>
	/// Player's displayed rank, normal and event.
	/// </summary>
	public u_LeagueMyRanking u_leagueMyRanking;

	/// <summary>
	/// ランキング記録基準時刻(ノーマル)
	/// </summary>
	public int rankingTime;

	/// <summary>
	/// ランキング記録基準時刻(イベント)
	/// </summary>
	public int rankingTimeEvent;
}
