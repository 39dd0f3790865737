/*
 * Builds the audition lists for the selection screens from the m_Audition master table, keeping
 * only entries that AuditionUtil.isShowable accepts. Every call re-queries the table, so each list
 * reflects the state at the moment it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// オーディション画面の一覧：今受けられる m_Audition（AuditionUtil.isShowable）を表示カテゴリ別に。
/// 一覧は no ごとに1件（難易度の一番低いもの）、no 順
/// </summary>
public class AuditionProgress : MonoBehaviour
{
	private IEnumerable<m_Audition> ShowableList
	{
		get { return KotodamaDataManager.getMst<m_Audition>().Where(p => AuditionUtil.isShowable(p)); }
	}

	/// <summary>
	/// Groups entries by no and keeps the lowest difficulty of each group. For example, (no 3, diff
	/// 2), (no 3, diff 1) and (no 1, diff 0) give [no 1 diff 0, no 3 diff 1].
	/// </summary>
	private List<m_Audition> TopList(m_Audition.ShowCate cate)
	{
		return ShowableList.Where(p => p.showCate == (int)cate)
			.GroupBy(p => p.no)
			.Select(g => g.OrderBy(p => p.difficulty).First())
			.OrderBy(p => p.no).ToList();
	}

	public List<m_Audition> SingleList() { return TopList(m_Audition.ShowCate.Solo); }
	public List<m_Audition> SingleEventList() { return TopList(m_Audition.ShowCate.SoloEvent); }
	public List<m_Audition> BattleList() { return TopList(m_Audition.ShowCate.SoloBattle); }
	public List<m_Audition> TutorialList() { return TopList(m_Audition.ShowCate.Tutorial); }

	//  同じ no の難易度違い（難しい順）
	public List<m_Audition> AuditionDifficultListDesc(int no)
	{
		// The hardest variant comes first.
		return ShowableList.Where(p => p.no == no).OrderByDescending(p => p.difficulty).ToList();
	}

	//  同じ no の一騎打ち（id の大きい順）
	public List<m_Audition> AuditionIdListDesc(int no)
	{
		// The result is ordered by id, largest first, not by difficulty.
		return ShowableList.Where(p => p.no == no).OrderByDescending(p => p.id).ToList();
	}
}
