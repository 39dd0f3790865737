/*
 * Builds a grid of rank icons for one audition: three rows, one per RankType, and four columns. It
 * marks the icons that the player's u_Audition record already meets. When created with is_play,
 * PlayStart takes flags in the grid's order, resets the newly earned icons to uncleared and then
 * animates them one at a time. IsStart becomes true once that sequence finishes, or at Init when
 * is_play is false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 1オーディションの目標ランク一覧（スコア・チェイン・チャレンジの3行 × C～S）。
/// PlayStart で今回達成した分を順に達成表示にし、終わると IsStart が true
/// </summary>
public class AuditionTargetComponent : MonoBehaviour
{
	/// <summary>
	/// Columns are 80 apart to the right, and each RankType row is 60 further down.
	/// </summary>
	private const float RANK_SPACE_X = 80f;
	private const float RANK_SPACE_Y = -60f;

	/// <summary>
	/// Filled type by type, C to S, giving 12 entries; the index in this list is the index into
	/// new_prize_list.
	/// </summary>
	private List<AuditionRankComponent> rankList = new List<AuditionRankComponent>();
	private bool isPlay;

	public bool IsStart { get; private set; }

	//  is_play: 結果画面用。PlayStart まで今回の達成分を未達成で見せる
	public void Init(m_Audition ma, Action<AuditionRankComponent.RankType, AuditionRankComponent.RankLevel, m_Audition> click_delegate, GameObject rank_prefab, bool is_play)
	{
		isPlay = is_play;
		IsStart = !is_play;
		// If there is no record, ua is null and IsCleared reports every icon as uncleared.
		u_Audition ua = KotodamaDataManager.getUser<u_Audition>().Find(p => p.auditionId == ma.id);
		//  並びは達成フラグ（BattleResultAudition の newPrizeList）と同じ：種類ごとに C, B, A, S
		foreach (AuditionRankComponent.RankType r_type in Enum.GetValues(typeof(AuditionRankComponent.RankType)))
		{
			for (int i = 0; i < 4; i++)
			{
				GameObject obj = Instantiate(rank_prefab) as GameObject;
				obj.SetParent(transform);
				// For example, Chain (1) in column 2 is placed at (160, -60).
				obj.transform.localPosition = new Vector3(RANK_SPACE_X * i, RANK_SPACE_Y * (int)r_type, 0f);
				AuditionRankComponent rank = obj.GetComponent<AuditionRankComponent>();
				// Column i gets level 3 - i, so the columns run C, B, A, S from left to right.
				rank.Init(r_type, (AuditionRankComponent.RankLevel)(3 - i), ma, click_delegate);
				rank.SetClear(rank.IsCleared(ua));
				rankList.Add(rank);
			}
		}
	}

	public void PlayStart(List<bool> new_prize_list)
	{
		// Without is_play there is nothing to animate, and IsStart was already set true in Init.
		if (!isPlay) return;
		// Each icon's position in rankList selects its flag, so new_prize_list needs at least 12
		// entries.
		List<AuditionRankComponent> play_list = rankList.FindAll(p => new_prize_list[rankList.IndexOf(p)]);
		// Resetting these icons first lets PlayClear show them turning from uncleared to cleared.
		foreach (AuditionRankComponent rank in play_list) rank.SetClear(false);
		StartCoroutine(PlayRank(play_list));
	}

	IEnumerator PlayRank(List<AuditionRankComponent> play_list)
	{
		foreach (AuditionRankComponent rank in play_list)
		{
			rank.PlayClear();
			// One frame is skipped so the trigger has taken effect before IsActive is polled.
			yield return 0;
			while (rank.IsActive) yield return 0;
			// Adds a 0.2 second gap between consecutive icons.
			yield return new WaitForSeconds(0.2f);
		}
		IsStart = true;
	}
}
