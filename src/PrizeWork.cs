/*
 * Returns the prize ids of the m_PrizeSet rows with the given set number, in master order; the
 * list is empty when no row matches.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 報酬セット(m_PrizeSet)の扱い
/// </summary>
public static class PrizeWork
{
	/// <summary>報酬セット番号に含まれる報酬IDの一覧</summary>
	public static List<int> GetPrizeSetIdList(int prize_set_no)
	{
		return KotodamaDataManager.getMst<m_PrizeSet>().Where(p => p.no == prize_set_no).Select(p => p.prizeId).ToList();
	}
}
