/*
 * Holds the match rules and state, with no display of its own. GameStart creates both players'
 * Btl2SystemStatus, the judge and the first round log. Each turn is then CardPlay or NoPlayCard,
 * and CheckRallyState consumes the result and may hand the serve to the rival. At the end of a
 * round, RoundEnd settles scores, wins and lives, and NextRoundCheck either prepares the next
 * round or marks the match finished; CheckAuditionClear and MiniGameResult read the final totals.
 * IsRallPlayNow and passState together hold one pending action, and while either is set, further
 * plays and passes are refused.
 */
using UnityEngine;
using Kotodama;

//==============================================
// 試合進行クラス（サーブとターン、ラリー、ラウンド、勝敗）
//==============================================
public class Btl2System
{
	public const int FIELD_CARD_NUM = 5;	// 場に残る札の数
	private const int LIFE_DAMAGE = 1;		// ラウンド負けで減るライフ

	public enum RallyState
	{
		Wait,	// 札もターン交代もまだ
		Play,	// 札が出た
		Change,	// ターン交代
		End,	// ラリー終わり
	}

	public Btl2Mode btl2Mode { get; private set; }
	public CharaTypeParam mAuditionTypeParam { get; private set; }	// 審査員の見る目
	public Btl2Player ServePlayer { get; private set; }
	public bool IsRallPlayNow { get; private set; }	// 出した札をまだ CheckRallyState が受け取っていない

	private m_Audition mAudition;
	private Btl2Player myPlayer;
	private Btl2SystemStatus[] status = new Btl2SystemStatus[2];
	private Btl2SystemJudge judge = new Btl2SystemJudge();
	private Btl2LogRound nowRound;
	private int passCount;								// 続けてターンを渡した回数
	private RallyState passState = RallyState.Wait;		// 受け付けたターン交代（Change / End）

	public Btl2System(bool net_vs_mode, bool is_host, m_Audition ma)
	{
		btl2Mode = net_vs_mode ? Btl2Mode.VsNet : Btl2Mode.VsCom;
		// Only the non-host side of a network match is Player2; otherwise the local player is
		// Player1.
		myPlayer = (net_vs_mode && !is_host) ? Btl2Player.Player2 : Btl2Player.Player1;
		mAudition = ma;
		mAuditionTypeParam = AuditionCalc.AuditionTypeParam(ma);
	}

	public void GameStart(m_Audition ma)
	{
		Btl2LogRally.GameStart(this);
		// ゲスト札はオーディションのみ（ミニゲームには選ぶ画面がない）
		status[(int)myPlayer] = new Btl2SystemStatus(myPlayer, KotodamaCommon.myStatus, ma, IsSingle ? null : Kotodama.UserStatus.GetFriendCard);
		status[(int)Rival(myPlayer)] = new Btl2SystemStatus(Rival(myPlayer), KotodamaCommon.enemyStatus, ma, null);
		judge.InitJudge(ma.judgeId);
		nowRound = new Btl2LogRound(myPlayer);
		ServePlayer = nowRound.firstPlayer;
	}

	private static Btl2Player Rival(Btl2Player player_no)
	{
		return (player_no == Btl2Player.Player1) ? Btl2Player.Player2 : Btl2Player.Player1;
	}

	/// <summary>
	/// The Work battle kind is single play: there is no guest card, and the user serves every
	/// round.
	/// </summary>
	private bool IsSingle { get { return mAudition.battleKind == (int)m_Audition.BattleKind.Work; } }

	public bool IsMyServe { get { return ServePlayer == myPlayer; } }
	public Btl2SystemStatus UserStatus { get { return status[(int)myPlayer]; } }
	public Btl2SystemStatus GetStatus(Btl2Player player_no) { return status[(int)player_no]; }
	/// <summary>
	/// This returns the same thing as GetStatus.
	/// </summary>
	public Btl2SystemStatus PlayerStatus(Btl2Player player_no) { return status[(int)player_no]; }
	public Btl2SystemStatus GetEnemyStatus(Btl2Player player_no) { return status[(int)Rival(player_no)]; }
	public Btl2LogRally LastRally { get { return nowRound.lastRallyLog; } }
	public Btl2SystemJudge Judge { get { return judge; } }	// 表示用の文言

	//==============================================
	// ジャッジ（自分のターンのみ）
	//==============================================
	public bool IsJudgeActive { get { return judge.IsActive && IsMyServe; } }

	//  これから出す札がこのラウンド何回目のラリーかでジャッジを更新
	public Btl2SystemJudge.JudgeState UpdateJudgeState()
	{
		// Counts this round's rally logs; for example, two logged rallies update the judge for
		// rally 3.
		int round_rally = nowRound.rallyLog.FindAll(p => p.playRoundNum == nowRound.roundCount).Count;
		return judge.UpdateJudgeRound(round_rally + 1);
	}

	public bool CheckJudge()
	{
		if (!judge.CheckJudge(LastRally)) return false;
		// The judge's effect is applied to the user's status only when the check passes.
		judge.SetJudgeEffectParam(UserStatus);
		return true;
	}

	//  手札の枠指定があればその枠だけ、ターン交代指定なら札は出せない（TurnChange=9は枠番号と一致しない）
	public bool CheckJudgeCardLimitation(int idx)
	{
		if (!IsJudgeActive) return true;
		Btl2SystemJudge.JudgePlayLimit limit = judge.cardLimitation();
		// Slot limits are 1-based: idx 2 is allowed only when the limit's value is 3.
		return limit == Btl2SystemJudge.JudgePlayLimit.None || (int)limit == idx + 1;
	}

	//  手札の枠指定がある間はターン交代できない
	public bool CheckJudgeTurnChangeLimitation()
	{
		if (!IsJudgeActive) return true;
		Btl2SystemJudge.JudgePlayLimit limit = judge.cardLimitation();
		return limit == Btl2SystemJudge.JudgePlayLimit.None || limit == Btl2SystemJudge.JudgePlayLimit.TurnChange;
	}

	//==============================================
	// 札を出す・ターンを渡す
	//==============================================
	private bool CanPlay(Btl2Player player_no, int idx)
	{
		// Judge limits only bind the user's own player.
		return GetStatus(player_no).CanPlayCard(idx) && (player_no != myPlayer || CheckJudgeCardLimitation(idx));
	}

	private bool CanPlayAny(Btl2Player player_no)
	{
		for (int i = 0; i < Btl2SystemStatus.HAND_CARD_NUM; i++)
		{
			if (CanPlay(player_no, i)) return true;
		}
		return false;
	}

	public bool CardPlay(Btl2Player player_no, int idx)
	{
		// A card is refused when the player is not serving, when an earlier play or pass has not
		// been consumed, or when the card cannot be played.
		if (player_no != ServePlayer || IsRallPlayNow || passState != RallyState.Wait || !CanPlay(player_no, idx)) return false;

		foreach (Btl2SystemStatus st in status) st.BurstChangeFlag = false;
		Btl2SystemStatus owner = GetStatus(player_no);
		// The card is taken out of the hand and then logged, and its score and skill are applied
		// from that log.
		Btl2LogRally log = nowRound.PlayCard(player_no, owner.TakeHandCard(idx));
		log.UpdateStatusScore();
		log.UpdateStatusSkill();
		owner.MaxChain = Mathf.Max(owner.MaxChain, log.nowChain);

		// A play breaks any run of passes, so the next pass counts from 1.
		passCount = 0;
		IsRallPlayNow = true;
		return true;
	}

	//  CPU（とオート）の選択：出せる札のうち今出した時の札スコアが最も高いもの。なければ-1
	public int ComPlay(Btl2Player player_no)
	{
		int sel = -1;
		// Starting at int.MinValue lets even a negative score be chosen. Because the comparison is
		// strict, a tie keeps the lower slot.
		int best = int.MinValue;
		for (int i = 0; i < Btl2SystemStatus.HAND_CARD_NUM; i++)
		{
			if (!CanPlay(player_no, i)) continue;
			// Each card is rated by ResultScore on the log that TestPlayCard returns for it.
			int score = nowRound.TestPlayCard(player_no, GetStatus(player_no).HandCard[i]).ResultScore();
			if (score > best)
			{
				best = score;
				sel = i;
			}
		}
		return sel;
	}

	//  ターンを渡す。二人続けて渡したか相手も出せなければラリー終わり
	public bool NoPlayCard()
	{
		if (IsRallPlayNow || passState != RallyState.Wait) return false;
		passCount++;
		// For example, the first pass while the rival can still play gives Change; the rival
		// passing next makes passCount 2 and gives End.
		passState = (passCount >= 2 || !CanPlayAny(Rival(ServePlayer))) ? RallyState.End : RallyState.Change;
		return true;
	}

	public RallyState CheckTurnChangeReactionState()
	{
		return passState;
	}

	public RallyState CheckRallyState()
	{
		if (IsRallPlayNow)
		{
			// A play is reported once and then cleared.
			IsRallPlayNow = false;
			return RallyState.Play;
		}
		//  出せる札がなければ自動で渡す（一人用はラリー終わり）
		if (passState == RallyState.Wait && !CanPlayAny(ServePlayer))
		{
			// Single play ends the rally; otherwise the stuck player passes as if by NoPlayCard.
			if (IsSingle) return RallyState.End;
			NoPlayCard();
		}
		RallyState ret = passState;
		// Cleared so the next play or pass can be accepted.
		passState = RallyState.Wait;
		// Only Change moves the serve to the rival; End leaves the server unchanged.
		if (ret == RallyState.Change) ServePlayer = Rival(ServePlayer);
		return ret;
	}

	//  ターンが来た時：渡した側のバーストが解ける
	public void TurnChangeRecovery()
	{
		foreach (Btl2SystemStatus st in status) st.BurstChangeFlag = false;
		// The rival of the new server is the player who just passed.
		GetEnemyStatus(ServePlayer).BurstEnd();
	}

	//==============================================
	// ラウンド・試合の終わり
	//==============================================
	//  ラウンドスコアの高い方が勝ち、負けた側のライフが減る（同点は勝者なし）
	public void RoundEnd()
	{
		Btl2SystemStatus me = UserStatus;
		Btl2SystemStatus enemy = GetEnemyStatus(myPlayer);
		if (me.RoundScore > enemy.RoundScore) nowRound.roundWinner = me.PlayerNo;
		else if (enemy.RoundScore > me.RoundScore) nowRound.roundWinner = enemy.PlayerNo;
		else nowRound.roundWinner = Btl2Player.Other;

		foreach (Btl2SystemStatus st in status)
		{
			// The total grows even on a tie, but a tie changes no wins or lives.
			st.TotalScore += st.RoundScore;
			if (nowRound.roundWinner == Btl2Player.Other) continue;
			if (st.PlayerNo == nowRound.roundWinner)
			{
				st.WinNum++;
			}
			else
			{
				st.Life -= LIFE_DAMAGE;
				st.TotalLifeDamage += LIFE_DAMAGE;
			}
		}
	}

	//  どちらかのライフが尽きるか(ライフ×2-1)ラウンドを終えたら試合終了。続くなら次のラウンドを用意する
	public bool NextRoundCheck()
	{
		// A life of 0 or less counts as 1, which allows only one round; a life of 2 allows up to 3
		// rounds.
		int life = (mAudition.life > 0) ? mAudition.life : 1;
		if (status[0].Life <= 0 || status[1].Life <= 0 || nowRound.roundCount >= life * 2 - 1)
		{
			UserStatus.IsFinishPlay = true;
			return false;
		}
		// The next round log is built from the previous one, and its firstPlayer decides the
		// serve.
		nowRound = new Btl2LogRound(nowRound);
		ServePlayer = IsSingle ? myPlayer : nowRound.firstPlayer;
		passCount = 0;
		foreach (Btl2SystemStatus st in status) st.RoundStart();
		return true;
	}

	public bool CheckAuditionClear
	{
		get
		{
			Btl2SystemStatus me = UserStatus;
			Btl2SystemStatus enemy = GetEnemyStatus(myPlayer);
			switch ((m_Audition.JudgeKind)mAudition.judgeKind)
			{
			case m_Audition.JudgeKind.WinSetNum:
				return me.WinNum >= mAudition.judgePrm;
			case m_Audition.JudgeKind.WinTotalScore:
				// A tie on total score is not a clear.
				return me.TotalScore > enemy.TotalScore;
			case m_Audition.JudgeKind.ReacheTotalScore:
				return me.TotalScore >= mAudition.judgePrm;
			case m_Audition.JudgeKind.JudgeClearNum:
				return me.JudgeClearNum >= mAudition.judgePrm;
			}
			// Any other judge kind is cleared once the enemy's life reaches 0.
			return enemy.Life <= 0;
		}
	}

	//  ミニゲーム（一人用）：クリアしなければ失敗、合計スコアが scoreS 以上で Perfect、scoreA 以上で Good
	public HttpSendData_work_EndMiniGame.Result MiniGameResult()
	{
		// A failed clear returns Failure before any score is checked.
		if (!CheckAuditionClear) return HttpSendData_work_EndMiniGame.Result.Failure;
		int score = UserStatus.TotalScore;
		if (score >= mAudition.scoreS) return HttpSendData_work_EndMiniGame.Result.Perfect;
		if (score >= mAudition.scoreA) return HttpSendData_work_EndMiniGame.Result.Good;
		return HttpSendData_work_EndMiniGame.Result.Normal;
	}
}
