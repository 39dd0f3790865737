/*
 * Decides when auditions are visible and when they end, and finds auditions newly unlocked since a
 * snapshot. checkNewAuditionSetBefore records every audition whose unlock conditions are met or
 * that has a serial code registered; getNewAutidionIdList must be called after it and returns
 * auditions now unlocked but absent from that record. isShowable sends serial-code auditions to a
 * check against their stacked play window, and others through unlock conditions, a date range and
 * a weekday and time window; getEndTime gives the matching end time.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Kotodama;


public static class AuditionUtil {

	/// <summary>
	/// Only keys matter; every value stored is false.
	/// </summary>
	private static Dictionary <int, bool> befEnableAuditionIdList;


	/// <summary>
	/// オーディション解放前に見れて見れなくなっているのに
	/// アーチーブにはあると言う現象が発生するため対応するように <para/>
	/// シリアルコードが入力された場合解放するための回避クラス
	/// </summary>
	public static void checkNewAuditionSetBefore()
	{
		// Each call starts a fresh snapshot, dropping the previous one.
		befEnableAuditionIdList = new Dictionary <int, bool>();

		foreach (var ma in KotodamaDataManager.getMst <m_Audition>()) {
			if (AuditionUtil.isShowableForNewMsg(ma)) {
				befEnableAuditionIdList.Add (ma.id, false);
				continue;
			}

			u_Audition ua =KotodamaDataManager.getUser<u_Audition>()
				.Where(p=>p.auditionId == ma.id).FirstOrDefault();
			
			if (ua == null) continue;
			
			//シリアルコードの解放対象以外
			if (ua.serialCodeRegTime <= 0) continue;

			// An audition unlocked by a registered serial code counts as already known even when
			// its conditions are unmet.
			befEnableAuditionIdList.Add (ma.id, false);
		}
	}

	public static List<int> getNewAutidionIdList(){
		List<int> idList = new List<int> ();
		foreach (var ma in KotodamaDataManager.getMst <m_Audition>()) {
			if (befEnableAuditionIdList.ContainsKey (ma.id)) continue;
			if (AuditionUtil.isShowableForNewMsg(ma)) {
					idList.Add (ma.id);
			}

		}

		// Returns null, not an empty list, when nothing is new.
		if (idList.Count > 0) return idList;
		return null;
	}

	/// <summary>
	/// オーディション開催中かをチェック
	/// </summary>
	/// <returns><c>true</c>, 開催期間内, <c>false</c> otherwise.</returns>
	/// <param name="ma">マスターデータ</param>
	public static bool isShowable(m_Audition ma)
	{
		// A serial category skips all unlock and schedule checks.
		if (ma.serialCateId > 0 )
			return isShowableBySerialCode(ma);
		
		if (isShowableForNewMsg(ma) == false) return false;

		//不定期お知らせ時刻判定
		if (KotodamaDataManager.CheckNowTime(ma.startTime, ma.endTime) == false) return false;
		
		//定期お知らせ時刻判定（曜日、時間帯）
		if (KotodamaDataManager.CheckToDaySecAndDayOfWeek(ma.dayOfWeek, ma.fromHms, ma.toHms)== false) return false;
		
		return true;
	}

	private static bool isShowableBySerialCode(m_Audition ma){

		if (KotodamaDataManager.nowTime <= AuditionUtil.getEndTimeBySerialCode (ma)) {
			return true;
		}
		return false;
	}


	public static bool isShowableForNewMsg(m_Audition ma){

		if (ma.enable == 0) return false;

		if (ma.needStoryId != 0 &&
		    KotodamaDataManager.getUser <u_Story>().Any(p=>p.storyId == ma.needStoryId && p.clearedTime != 0) == false)
			return false;
		
		if (ma.needAuditionId != 0 &&
		    KotodamaDataManager.getUser <u_Audition>().Any(p=>p.auditionId == ma.needAuditionId && p.clearedTime != 0) == false)
			return false;
		
		if (ma.needConditionFlagNo != 0 &&
		    KotodamaDataManager.getUser <u_ConditionFlag>().Any (p => p.no == ma.needConditionFlagNo) == false)
			return false;

		return true;

	}
	
	
	/// <summary>
	/// Codes are walked by registration time: one registered after the current end starts a new
	/// window, otherwise the window grows by playHours. With playHours 2, codes at 1000 and 3000
	/// give 8200, then 15400. With no codes it returns 0.
	/// </summary>
	private static int getEndTimeBySerialCode(m_Audition ma) {
		m_SerialCate msc = KotodamaDataManager.getMst <m_SerialCate>()
			.Where (p => p.id == ma.serialCateId)
				.FirstOrDefault ();
		
		List<u_SerialCode> uscList = KotodamaDataManager.getUser <u_SerialCode>()
			.Where (p => p.serialCateId == ma.serialCateId)
				.OrderBy (p=>p.regTime)
				.ToList ();
		
		int endTime = 0;
		foreach (u_SerialCode usc in uscList) {
			if (endTime < usc.regTime)
			{
				endTime = usc.regTime + msc.playHours * 60 * 60;
			}else{
				endTime += msc.playHours * 60 * 60;
			}

		}
		Debug.Log ("auditionIsShowable endTime " + endTime);
		return endTime;
		
	}

	public static int getEndTime(m_Audition ma)
	{
		if (ma.serialCateId > 0)
			return getEndTimeBySerialCode(ma);

		
		
		// 不定期
		int endTime = ma.endTime;
		
		// 定期
		int dayEndTime = KotodamaDataManager.GetTodaySecAndDayOfWeekEndTime(ma.dayOfWeek, ma.fromHms, ma.toHms);
		// The daily end replaces the fixed end only when it is positive and earlier.
		if (0 < dayEndTime && dayEndTime < endTime)
		{
			endTime = dayEndTime;
		}
		return endTime;
	}
	
}
