/*
 * Wraps the league top and ranking requests with a time-based cache held in static fields. Each
 * call stores the caller's callback, then either sends the request through KotodamaHttpAccessor or
 * answers at once from cached data. In both cases the reply handler updates the ranking timestamps
 * and lists, then builds a success response from the cache. Because the callback and flags are
 * static, the most recent call decides which callback runs and which list is returned.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

public static class LeagueHttpAccessor {
	
	/// <summary>
	/// Margin added after each ranking interval before data counts as stale; with rankingTime 1000
	/// and rankingInterval 3600, a fetch happens once now reaches 4900.
	/// </summary>
	private const int rankingCalcSec = 300;
	
	private static System.Func<HttpRecvData_league_Top, int> onFinish_league_TopFunc;
	private static System.Func<HttpRecvData_league_Ranking, int> onFinish_league_RankingFunc;
	private static int rankingTimeNormal = 0;
	private static int rankingTimeEvent = 0;
	private static List<u_LeagueRankingMinUserDataSet> u_leagueRankingNormalTopMinUserDataSetArr;
	private static List<u_LeagueRankingMinUserDataSet> u_leagueRankingNormalMeMinUserDataSetArr;
	private static List<u_LeagueRankingMinUserDataSet> u_leagueRankingEventTopMinUserDataSetArr;
	private static List<u_LeagueRankingMinUserDataSet> u_leagueRankingEventMeMinUserDataSetArr;
	private static bool mForMe = false;
	private static bool mForEvent = false;
	
	public static void league_Top(System.Func<HttpRecvData_league_Top, int> onFinish) {
		onFinish_league_TopFunc = onFinish;
		int now = KotodamaDataManager.nowTime;
		m_League m_league = KotodamaDataManager.getMst<m_League>()[0];
		m_LeagueEvent m_leagueEvent = KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => p.startTime <= now && now < p.closeTime).FirstOrDefault();
		
		// Fetches when the normal ranking is stale, or when an event is running and its ranking is
		// stale; otherwise the answer comes from the cache.
		if( (rankingTimeNormal + m_league.rankingInterval + rankingCalcSec) <= now || 
			(m_leagueEvent != null && (rankingTimeEvent + m_leagueEvent.rankingInterval + rankingCalcSec) <= now )
		) {
			// The reply re-stores this call's callback, so the reply reaches this caller even if
			// another call replaced the static field in the meantime.
			KotodamaHttpAccessor.league_Top(r => { onFinish_league_TopFunc = onFinish; return onFinish_league_Top(r); });
		}
		else {
			returnCacheTop();
		}
	}

	static int onFinish_league_Top (HttpRecvData_league_Top recvData)
	{
		rankingTimeNormal = recvData.rankingTime;
		rankingTimeEvent = recvData.rankingTimeEvent;
		
		returnCacheTop();
		return 0;
	}
	
	/// <summary>
	/// Builds a success reply from the first stored user ranking record; the callback is skipped
	/// when none has been set.
	/// </summary>
	static void returnCacheTop() {
		HttpRecvData_league_Top recvData = new HttpRecvData_league_Top();
		recvData.r = HttpRecvDataBase.RCode.Success;
		recvData.u_leagueMyRanking = KotodamaDataManager.getUser<u_LeagueMyRanking>()[0]; 
		
		if(onFinish_league_TopFunc != null) {
			onFinish_league_TopFunc(recvData);
		}
	}

	/// <summary>
	/// Leagues the ranking.
	/// </summary>
	/// <param name="forEvent">forEvent: 0;ノーマル開催中, 1;イベント開催中</param>
	/// <param name="forMe">if set to <c>true</c> for me.</param>
	/// <param name="onFinish">On finish.</param>
	public static void league_Ranking(bool forEvent, bool forMe, System.Func<HttpRecvData_league_Ranking, int> onFinish) {
		// Kept in static fields because returnCacheRanking reads them later, after any network
		// round trip.
		mForMe = forMe;
		mForEvent = forEvent;
		onFinish_league_RankingFunc = onFinish;
		
		int now = KotodamaDataManager.nowTime;
		m_LeagueEvent m_leagueEvent = KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => p.startTime <= now && now < p.closeTime).FirstOrDefault();
		
		// Asking for event rankings while no event is running answers OutOfPeriod at once, without
		// touching the cache or the timestamps.
		if(mForEvent && m_leagueEvent == null) {
			HttpRecvData_league_Ranking notFoundEvent = new HttpRecvData_league_Ranking();
			notFoundEvent.r = HttpRecvDataBase.RCode.OutOfPeriod;
			notFoundEvent.forEvent = mForEvent;
			notFoundEvent.forMe = mForMe;
			onFinish(notFoundEvent);
			return;
		}
		
		if(!forEvent) {
			// ノーマル
			m_League m_league = KotodamaDataManager.getMst<m_League>()[0];
			// A missing list forces a fetch even when the timestamp is still fresh.
			if( u_leagueRankingNormalTopMinUserDataSetArr == null || (rankingTimeNormal + m_league.rankingInterval + rankingCalcSec) <= KotodamaDataManager.nowTime ) {
				onFinish_league_RankingFunc = onFinish;
				KotodamaHttpAccessor.league_Ranking(forEvent ,onFinish_league_Ranking);
				return ;
			}
		}
		else {
			// イベント
			if( u_leagueRankingEventTopMinUserDataSetArr == null || (rankingTimeEvent + m_leagueEvent.rankingInterval + rankingCalcSec) <= KotodamaDataManager.nowTime ) {
				onFinish_league_RankingFunc = onFinish;
				KotodamaHttpAccessor.league_Ranking(forEvent, onFinish_league_Ranking);
				return ;
			}
		}
		
		returnCacheRanking();
	}
	
	/// <summary>
	/// Both timestamps are overwritten from the reply, but only the lists of the requested kind,
	/// normal or event, are replaced.
	/// </summary>
	static int onFinish_league_Ranking(HttpRecvData_league_Ranking recvData) {
		
		rankingTimeNormal = recvData.rankingTime;
		rankingTimeEvent = recvData.rankingTimeEvent;
		
		if(!recvData.forEvent) {
			// ノーマル
			u_leagueRankingNormalTopMinUserDataSetArr = recvData.u_leagueRankingTopMinUserDataSetArr;
			u_leagueRankingNormalMeMinUserDataSetArr = recvData.u_leagueRankingMeMinUserDataSetArr;
		}
		else {
			u_leagueRankingEventTopMinUserDataSetArr = recvData.u_leagueRankingTopMinUserDataSetArr;
			u_leagueRankingEventMeMinUserDataSetArr = recvData.u_leagueRankingMeMinUserDataSetArr;
		}
		
		returnCacheRanking();
		return 0;
	}
	
	/// <summary>
	/// Picks one of four cached lists using the flags of the latest league_Ranking call: normal or
	/// event, and the Me list or the Top list.
	/// </summary>
	static void returnCacheRanking() {
		HttpRecvData_league_Ranking recvData = new HttpRecvData_league_Ranking();
		recvData.r = HttpRecvDataBase.RCode.Success;
		recvData.forEvent = mForEvent;
		recvData.forMe = mForMe;
		
		recvData.u_leagueMyRanking = KotodamaDataManager.getUser<u_LeagueMyRanking>()[0];
		
		if(!mForEvent) {
			// ノーマル
			if(mForMe == true){
				recvData.u_leagueRankingMinUserDataSetArr = u_leagueRankingNormalMeMinUserDataSetArr;
			}
			else {
				recvData.u_leagueRankingMinUserDataSetArr = u_leagueRankingNormalTopMinUserDataSetArr;
			}
		}
		else {
			// イベント
			if(mForMe == true){
				recvData.u_leagueRankingMinUserDataSetArr = u_leagueRankingEventMeMinUserDataSetArr;
			}
			else {
				recvData.u_leagueRankingMinUserDataSetArr = u_leagueRankingEventTopMinUserDataSetArr;
			}
		}
		
		onFinish_league_RankingFunc(recvData);
	}
	
	
}
