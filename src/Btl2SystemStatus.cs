/*
 * Keeps one player's match state: the hand slots, the draw pile, round and match totals, life and
 * the burst gauge. The constructor builds the card pool from the current deck plus an optional
 * friend card, then calls RoundStart, which refills the pile from that pool, shuffles it and deals
 * the hand. During a round the caller checks CanPlayCard, takes the card with TakeHandCard and
 * refills empty slots with DrawCard or DrawControll. Gauge gains go through BurstGaugeAdd, which
 * puts the finish card on top of the pile when the gauge reaches its maximum. BurstChangeFlag is
 * only ever set here, so the caller has to clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using Kotodama;

//==============================================
// 試合中のプレイヤー状態（手札・山札・スコア・コスト・バースト・ライフ）
//==============================================
public class Btl2SystemStatus
{
	public const int HAND_CARD_NUM = 5;		// 手札の枠（ジャッジのHandIdx01～05）
	public const int BURST_GAUGE_MAX = 100;

	public Btl2Player PlayerNo { get; private set; }
	public UserStatus playerStatus { get; private set; }
	public AbilityParam playerAbility { get; private set; }
	//タイプ別パラメータ（とどめ札を出すとその決め手分が加わる）
	public CharaTypeParam playerTypeParam { get; private set; }

	public Card[] HandCard = new Card[HAND_CARD_NUM];	// 空き枠はnull
	private List<Card> deckCard;						// 持ち込んだ札
	private List<Card> pileCard = new List<Card>();		// 山札（先頭から引く）
	private Card finishCard;							// とどめ札（バースト突入で山札の一番上へ）
	private m_Audition mAudition;

	//ラウンド内
	public int RoundScore;
	public int RoundCost;		// 使ったコスト（上限 m_Audition.roundCost）
	public int PlayCount;		// 出した札の数（上限 m_Audition.roundSerifNum）
	//試合通算
	public int TotalScore;
	public int MaxCardScore;
	public int MaxChain;
	public int JudgeClearNum;
	public int TotalLifeDamage;	// 受けたライフダメージ
	public int WinNum;
	public int Life;
	public bool IsFinishPlay;	// 最後までプレイした

	public int BurstGauge { get; private set; }
	public bool BurstChangeFlag;	// 直近の処理でバースト状態が変わった
	public bool BurstMaxFlag { get { return BurstGauge >= BURST_GAUGE_MAX; } }

	/// <summary>
	/// Plays left this round; for example, roundSerifNum 6 with PlayCount 4 gives 2.
	/// </summary>
	public int PlayLimitNum { get { return mAudition.roundSerifNum - PlayCount; } }
	public int HandCardNum { get { int n = 0; foreach (Card cd in HandCard) if (cd != null) n++; return n; } }

	public Btl2SystemStatus(Btl2Player player_no, UserStatus user_status, m_Audition ma, Card friend_card)
	{
		PlayerNo = player_no;
		playerStatus = user_status;
		mAudition = ma;
		Seiyu seiyu = user_status.GetSeiyu();
		playerAbility = seiyu.MyDressAbility;
		playerTypeParam = new CharaTypeParam();
		playerTypeParam.TypeParamAdd(user_status.TypesParam);
		deckCard = user_status.MyCardDeckSet.NowDeckCardList();
		if (friend_card != null) deckCard.Add(friend_card);
		// A finish card is kept only when the seiyu has useFinish set; otherwise reaching burst
		// adds nothing to the pile.
		finishCard = (seiyu.useFinish != 0) ? user_status.FinishCard : null;
		// Life is at least 1, even when the audition gives zero or less.
		Life = (ma.life > 0) ? ma.life : 1;
		RoundStart();
	}

	//  ラウンド開始：スコアとコストを戻し、全札を山札にしてシャッフルして配る
	public void RoundStart()
	{
		RoundScore = 0;
		RoundCost = 0;
		PlayCount = 0;
		// The hand is emptied before the shuffle so the new pile holds exactly the cards of
		// deckCard; BurstGauge is not reset here.
		System.Array.Clear(HandCard, 0, HAND_CARD_NUM);
		pileCard.Clear();
		pileCard.AddRange(deckCard);
		ShuffleAndDrawCard();
	}

	public bool CanPlayCard(int idx)
	{
		Card cd = HandCard[idx];
		// A card can be played when it exists, plays remain and its cost fits the round budget:
		// with RoundCost 7 and roundCost 10, Cost 3 passes and Cost 4 fails.
		return cd != null && PlayLimitNum > 0 && RoundCost + cd.Cost <= mAudition.roundCost;
	}

	//  手札から出す（空いた枠は DrawCard で埋める）
	public Card TakeHandCard(int idx)
	{
		Card cd = HandCard[idx];
		HandCard[idx] = null;
		// Only the play count changes here; adding the cost to RoundCost is left to the caller.
		PlayCount++;
		return cd;
	}

	//  空いた枠に山札の上から引く
	public void DrawCard()
	{
		for (int i = 0; i < HAND_CARD_NUM; i++)
		{
			// Empty slots are filled left to right from the front of the pile; once the pile is
			// empty, the remaining slots stay null.
			if (HandCard[i] != null || pileCard.Count == 0) continue;
			HandCard[i] = pileCard[0];
			pileCard.RemoveAt(0);
		}
	}

	//  手札を山札に戻してシャッフルし、配り直す
	public void ShuffleAndDrawCard()
	{
		for (int i = 0; i < HAND_CARD_NUM; i++)
		{
			if (HandCard[i] == null) continue;
			pileCard.Add(HandCard[i]);
			HandCard[i] = null;
		}
		// Fisher–Yates shuffle; the integer Random.Range excludes its upper bound, so i + 1 lets a
		// card stay where it is.
		for (int i = pileCard.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			Card tmp = pileCard[i];
			pileCard[i] = pileCard[j];
			pileCard[j] = tmp;
		}
		DrawCard();
	}

	//  ドロー操作で引ける札（スキルの対象条件に合う山札の札、なければnull）
	public Card DrawControllCheck(CardSkill skill)
	{
		return pileCard.Find(p => skill.SkillPlayCardCheck(p));
	}

	public void DrawControll(CardSkill skill)
	{
		Card cd = DrawControllCheck(skill);
		// The first pile card that passes the skill's check goes into the first empty slot; with
		// no match or no empty slot nothing moves, and DrawCard then fills whatever is still
		// empty.
		int idx = System.Array.IndexOf(HandCard, null);
		if (cd != null && idx >= 0)
		{
			pileCard.Remove(cd);
			HandCard[idx] = cd;
		}
		DrawCard();
	}

	//  札を出した時のゲージ増加：コスト×属性結果(勝3/あいこ・先出し2/負1)＋チェイン数
	public void CardPlayBurstGaugeUpdate(Card card, AttrResult result, int chain)
	{
		if (BurstMaxFlag) return;
		// Example: cost 4 with a win and chain 2 adds 4 × 3 + 2 = 14.
		int rate = (result == AttrResult.Win) ? 3 : (result == AttrResult.Lost) ? 1 : 2;
		BurstGaugeAdd(card.Cost * rate + chain);
	}

	public void BurstGaugeAdd(int add)
	{
		bool before = BurstMaxFlag;
		BurstGauge = Mathf.Clamp(BurstGauge + add, 0, BURST_GAUGE_MAX);
		// BurstChangeFlag is raised only when the gauge crosses the maximum in either direction,
		// not on every change.
		if (before == BurstMaxFlag) return;
		BurstChangeFlag = true;
		// The finish card goes on top of the pile, so the next draw takes it, unless it is already
		// in the pile or the hand.
		if (BurstMaxFlag && finishCard != null && !pileCard.Contains(finishCard) && System.Array.IndexOf(HandCard, finishCard) < 0)
			pileCard.Insert(0, finishCard);
	}

	//  バースト終了（ターンが相手に移った時）
	public void BurstEnd()
	{
		if (!BurstMaxFlag) return;
		// Dropping the gauge to 0 ends burst; a gauge below the maximum is left as it is.
		BurstGauge = 0;
		BurstChangeFlag = true;
	}

	//  とどめ札を出すと決め手のタイプ別得点が加わる
	public void CardPlayFinishTypeScoreUpdate(Card card)
	{
		if (card.IsFinishCard)
			playerTypeParam.TypeParamAdd(card.FinishScoreAddParam);
	}
}
