/*
 * A single rank icon. Init stores its kind, level and audition and wires its button to the given
 * delegate. IsCleared tests a u_Audition record against this rank, and SetClear and PlayClear
 * drive the icon's Animator.
 */
using UnityEngine;
using System;

/// <summary>
/// 目標ランクのアイコン1つ（スコア／チェイン／チャレンジ × S～C）。達成済みの表示と、押すとその条件を開く
/// </summary>
public class AuditionRankComponent : MonoBehaviour
{
	public enum RankType
	{
		Score,
		Chain,
		Chall,
	}

	public enum RankLevel
	{
		/// <summary>
		/// S is 0 and C is 3; IsCleared turns these into thresholds with (4 - level) * 10.
		/// </summary>
		S,
		A,
		B,
		C,
	}

	private const string CLEAR_BOOL = "Clear_bool";
	private const string NEW_TRG = "New_trg";

	public AnimatorPlayController rankAnimCtrl;
	public UIButton rankButton;

	private RankType rankType;
	private RankLevel rankLevel;
	public bool IsActive { get { return rankAnimCtrl.IsActive; } }

	private m_Audition mAudition;
	private Action<RankType, RankLevel, m_Audition> clickDelegate;

	public void Init(RankType r_type, RankLevel r_level, m_Audition ma, Action<RankType, RankLevel, m_Audition> click_delegate)
	{
		rankType = r_type;
		rankLevel = r_level;
		mAudition = ma;
		clickDelegate = click_delegate;
		EventDelegate.Add(rankButton.onClick, RankClick);
	}

	void RankClick()
	{
		clickDelegate(rankType, rankLevel, mAudition);
	}

	//  u_Audition の記録でそのランクを達成しているか
	public bool IsCleared(u_Audition ua)
	{
		if (ua == null) return false;
		// For example, A is 1, so rank = (4 - 1) * 10 = 30; C gives 10 and S gives 40.
		int rank = (4 - (int)rankLevel) * 10;	// u_Audition.MaxRankParam（C=10～S=40）
		switch (rankType)
		{
		case RankType.Score: return ua.scoreMaxRank >= rank;
		case RankType.Chain: return ua.chainMaxRank >= rank;
		}
		// Only Chall reaches this switch. It reads a separate flag for each level rather than
		// comparing against a maximum.
		switch (rankLevel)
		{
		case RankLevel.S: return ua.challSCleared != 0;
		case RankLevel.A: return ua.challACleared != 0;
		case RankLevel.B: return ua.challBCleared != 0;
		}
		// RankLevel.C falls through to this flag.
		return ua.challCCleared != 0;
	}

	public void SetClear(bool flag)
	{
		rankAnimCtrl.SetBoolNoCheck(CLEAR_BOOL, flag);
	}

	//  今回新しく達成した演出
	public void PlayClear()
	{
		// The trigger plays the new-clear animation, and the bool leaves the icon in its cleared
		// state afterwards.
		rankAnimCtrl.SetTrigger(NEW_TRG);
		rankAnimCtrl.SetBoolNoCheck(CLEAR_BOOL, true);
	}
}
