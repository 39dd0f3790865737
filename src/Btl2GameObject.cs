/*
 * The presentation side of a battle. Btl2Main calls its public methods at each point in the match;
 * they read state from Btl2System and drive the root Animator's Step_int, the title banners, hand
 * yards, field cards, effects and status panels. Longer presentations run as coroutines that raise
 * sceneCount on entry and lower it at the end, so IsActive stays true while any of them, or any
 * busy title, field, effect, status panel or window, is running. Init must run first: it finds
 * Btl2Main on the same GameObject, builds the five-slot hand arrays and wires every button.
 */
using UnityEngine;
using System.Collections;
using Kotodama;

/// <summary>
/// バトル画面の演出まとめ役。Btl2Main の進行に合わせて手札・場・タイトル・ステータス・ジャッジ・バーストの各UIを動かす。
/// 演出中は IsActive が true で、Btl2Main は進行も入力も止める
/// </summary>
public class Btl2GameObject : MonoBehaviour
{
	public Btl2UiStatus uiStatusUser;
	public Btl2UiStatus uiStatusEnemy;
	public SystemWindowController systemWindowCtrl;

	//  手札（枠番号＝Btl2SystemStatus.HandCard の添字）
	public CardYard userHand01, userHand02, userHand03, userHand04, userHand05;
	public CardYard enemyHand01, enemyHand02, enemyHand03, enemyHand04, enemyHand05;

	public UIButton turnChangeButton;
	public UIButton shuffleButton;
	public UIButton autoButton;
	public UIButton giveUpButton;

	public WindowController judgeInfoWindow;
	public UiLabelTextId judgeInfoLabel;

	private Btl2Main btl2Main;
	private CardYard[] userHand;
	private CardYard[] enemyHand;
	/// <summary>
	/// Counts RoundStart calls, so the first round is 1.
	/// </summary>
	private int roundCount;
	/// <summary>
	/// Each presentation coroutine raises this at its start and lowers it at its end, so the two
	/// must stay paired.
	/// </summary>
	private int sceneCount;		// 動いている演出コルーチンの数

	/// <summary>
	/// These accessors read through btl2Main every time, so they are only usable after Init.
	/// </summary>
	private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
	private Btl2UiTitle btl2Title { get { return btl2Main.btl2Title; } }
	private AnimatorPlayController uiRootAnimCtrl { get { return btl2Title.uiRootAnimCtrl; } }
	private Btl2Player userNo { get { return btl2Sys.UserStatus.PlayerNo; } }
	private Btl2SystemStatus enemyStatus { get { return btl2Sys.GetEnemyStatus(userNo); } }

	public bool AutoPlayOn { get; private set; }

	public bool IsActive
	{
		get
		{
			// Checks the cheapest state first; any busy part is enough to return true.
			if (sceneCount > 0) return true;
			if (btl2Title.IsActive) return true;
			if (btl2Main.btl2FieldCard.IsActive || btl2Main.btl2Effect.IsActive) return true;
			if (uiStatusUser.IsActive || uiStatusEnemy.IsActive) return true;
			if (systemWindowCtrl.IsActive) return true;
			return judgeInfoWindow.windowState != WindowController.WindowState.None;
		}
	}

	public void Init()
	{
		btl2Main = GetComponent<Btl2Main>();
		userHand = new CardYard[] { userHand01, userHand02, userHand03, userHand04, userHand05 };
		enemyHand = new CardYard[] { enemyHand01, enemyHand02, enemyHand03, enemyHand04, enemyHand05 };
		for (int i = 0; i < userHand.Length; i++)
		{
			// A for loop shares a single i across its iterations, so without this copy every
			// handler would pass 5.
			int idx = i;
			EventDelegate.Add(userHand[i].GetComponent<UIButton>().onClick, () => btl2Main.PlayCardSelect(userNo, idx));
		}
		EventDelegate.Add(turnChangeButton.onClick, btl2Main.TurnChange);
		EventDelegate.Add(shuffleButton.onClick, btl2Main.ShuffleDelegate);
		EventDelegate.Add(autoButton.onClick, AutoClick);
		EventDelegate.Add(giveUpButton.onClick, btl2Main.AuditionGiveUp);

		// Passes btl2Sys's player statuses, which are only filled by Btl2System.GameStart.
		uiStatusUser.Init(btl2Sys.UserStatus, btl2Main.btl2Sound);
		uiStatusEnemy.Init(enemyStatus, btl2Main.btl2Sound);
		btl2Main.btl2FieldCard.Init();
		btl2Title.SetHonban(Btl2Main.mAudition.honban != 0);
		uiRootAnimCtrl.SetBoolNoCheck(Btl2UiRoot.SinglePlay_bool, Btl2Main.mAuditionSingle);
		if (Btl2Main.mAuditionSingle) btl2Main.btl2Fade.SetSingleMode();
		// 一人用は相手の手札を出さない
		foreach (CardYard yard in enemyHand) yard.gameObject.SetActive(!Btl2Main.mAuditionSingle);
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, Btl2UiRoot.STEP_INT_INITIALIZE);
	}

	void AutoClick()
	{
		// Flips auto play and tells Btl2Main about the new state.
		AutoPlayOn = !AutoPlayOn;
		btl2Main.AutoDelegate(AutoPlayOn);
	}

	public void SetTurnChangeDispFlag(bool flag)
	{
		turnChangeButton.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Any number other than the user's, including Other, is treated as the enemy.
	/// </summary>
	private bool IsEnemy(Btl2Player player_no) { return player_no != userNo; }
	private Btl2UiStatus UiStatus(Btl2Player player_no) { return IsEnemy(player_no) ? uiStatusEnemy : uiStatusUser; }

	private void UpdateStatus()
	{
		uiStatusUser.UpdateStatus();
		uiStatusEnemy.UpdateStatus();
	}

	private IEnumerator WaitTitle()
	{
		// One frame is skipped so a title just started counts as active before the loop polls it.
		yield return 0;
		while (btl2Title.IsActive) yield return 0;
	}

	//==============================================
	// ラウンド
	//==============================================
	public void RoundStart()
	{
		roundCount++;
		// Shuffle is enabled again at the start of each round; ShuffleBtnDisable turns it off.
		shuffleButton.isEnabled = true;
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.BattleCount_int, roundCount);
		ReloadCard();
		UpdateStatus();
		StartCoroutine(RoundStartScene());
	}

	private IEnumerator RoundStartScene()
	{
		sceneCount++;
		// The first round shows the audition start banner before the round banner.
		if (roundCount == 1)
		{
			btl2Title.StartTitle(Btl2UiTitle.KindParam.AuditionStart, false);
			yield return StartCoroutine(WaitTitle());
		}
		Btl2UiTitle.KindParam kind = Btl2UiTitle.KindParam.SecondRound;
		// This is the last possible round or both lives are at 1. For example, with a life
		// parameter of 2, round 3 is final; with 1, round 1 is already final.
		if (roundCount >= Btl2Main.mAuditionRoundLifeParam * 2 - 1 || (btl2Sys.UserStatus.Life == 1 && enemyStatus.Life == 1))
			kind = Btl2UiTitle.KindParam.FinalRound;
		else if (roundCount == 1)
			kind = Btl2UiTitle.KindParam.FirstRound;
		btl2Title.StartTitle(kind, false);
		yield return StartCoroutine(WaitTitle());
		sceneCount--;
	}

	//  ラウンドの勝敗（Btl2System.RoundEnd の後）。試合が終わるなら結果のタイトル
	public void RoundResult()
	{
		UpdateStatus();
		Btl2SystemStatus me = btl2Sys.UserStatus;
		// A tie leaves Step_int unchanged.
		if (me.RoundScore != enemyStatus.RoundScore)
			uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, me.RoundScore > enemyStatus.RoundScore ? Btl2UiRoot.STEP_INT_ROUND_USER_WIN : Btl2UiRoot.STEP_INT_ROUND_ENEMY_WIN);
		// Returns here unless a life has reached 0 or the round limit has been reached; only the
		// match's last round shows a result title.
		if (me.Life > 0 && enemyStatus.Life > 0 && roundCount < Btl2Main.mAuditionRoundLifeParam * 2 - 1) return;

		bool clear = btl2Sys.CheckAuditionClear;
		m_Audition.JudgeKind kind = (m_Audition.JudgeKind)Btl2Main.mAudition.judgeKind;
		// Versus kinds use Winner or Loser; every other kind uses Clear or Failure.
		if (kind == m_Audition.JudgeKind.WinSetNum || kind == m_Audition.JudgeKind.WinTotalScore)
			btl2Title.StartTitle(clear ? Btl2UiTitle.KindParam.Winner : Btl2UiTitle.KindParam.Loser, false);
		else
			btl2Title.StartTitle(clear ? Btl2UiTitle.KindParam.Clear : Btl2UiTitle.KindParam.Failure, false);
		uiRootAnimCtrl.SetBoolNoCheck(Btl2UiRoot.End_bool, true);
	}

	public void RoundEnd()
	{
		// Cuts off any effect, fade, line of dialogue or judge display that is still running, then
		// resets the step to NONE.
		btl2Main.btl2Effect.EffectBreak();
		btl2Main.btl2Fade.FadeStop();
		btl2Title.EndSerif();
		btl2Main.btl2Judge.EndJudge();
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, Btl2UiRoot.STEP_INT_NONE);
	}

	public void TitleTurnPlayer()
	{
		// Whoever is not serving is shown as waiting, and the banner names the serving side.
		bool is_enemy = !btl2Sys.IsMyServe;
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, is_enemy ? Btl2UiRoot.STEP_INT_ENEMY_WAIT : Btl2UiRoot.STEP_INT_USER_WAIT);
		btl2Title.StartTitle(is_enemy ? Btl2UiTitle.KindParam.EnemyTurn : Btl2UiTitle.KindParam.UserTurn, is_enemy);
	}

	//  ターンを渡した側は待ちへ（交代なら次の PlayerCheck で相手のターン表示、End ならラリー終わり）
	public void TurnChangeReaction(Btl2Player player_no, Btl2System.RallyState state)
	{
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, IsEnemy(player_no) ? Btl2UiRoot.STEP_INT_ENEMY_WAIT : Btl2UiRoot.STEP_INT_USER_WAIT);
		// The rally-ending pass gets the FixOk sound, and a plain hand-over gets Ok.
		KotodamaSound.PlaySE(state == Btl2System.RallyState.End ? KotodamaSound.SeList.FixOk : KotodamaSound.SeList.Ok);
	}

	//==============================================
	// 場
	//==============================================
	//  場に残っている札のチェインマークと、次に出す札が相手にする属性の色
	public void ChainIconSetFieldState()
	{
		Btl2LogRally log = btl2Sys.LastRally;
		// Before any card has been played in the round there is no rally log, so nothing is
		// changed.
		if (log == null) return;
		// The field colour follows the attribute of the most recently played card.
		uiRootAnimCtrl.SetIntegerNoCheck(Btl2UiRoot.FieldColor_int, (int)log.card.Attr);
		Btl2UiFieldCard field = btl2Main.btl2FieldCard;
		// Walks back through beforeRally, so slot i shows the i-th newest card. The loop stops at
		// putCount or when the chain of logs ends.
		for (int i = 0; i < field.putCount && log != null; i++, log = log.beforeRally)
			field.GetOldYard(i).cardPrefab2.DispChainIcon(log.nowChain > 0);
	}

	//  バースト状態が変わった側の演出（IsBurst はすぐ切り替え、BGMの選曲に使う）
	public void BurstSceneChangeCheck()
	{
		foreach (Btl2UiStatus st in new Btl2UiStatus[] { uiStatusUser, uiStatusEnemy })
		{
			bool burst = btl2Sys.PlayerStatus(st.PlayerNo).BurstMaxFlag;
			// Compares against the panel's cached flag, so only a change in state starts a scene.
			if (st.IsBurst == burst) continue;
			// The flag is set before the coroutine starts, so a second check during the scene does
			// not start it again.
			st.SetBurst(burst);
			StartCoroutine(BurstScene(st.PlayerNo, burst));
		}
	}

	private IEnumerator BurstScene(Btl2Player player_no, bool burst)
	{
		sceneCount++;
		bool is_enemy = IsEnemy(player_no);
		Btl2UiFade fade = btl2Main.btl2Fade;
		// Starting a burst waits for its title between fade out and fade in; ending a burst uses a
		// fixed 0.5 second gap.
		if (burst)
		{
			uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, is_enemy ? Btl2UiRoot.STEP_INT_ENEMY_BURST : Btl2UiRoot.STEP_INT_USER_BURST);
			btl2Title.StartTitle(Btl2UiTitle.KindParam.Burst, is_enemy);
			fade.BurstStartOut();
			yield return StartCoroutine(WaitTitle());
			fade.BurstStartIn();
		}
		else
		{
			fade.BurstStopOut();
			yield return new WaitForSeconds(0.5f);
			fade.BurstStopIn();
		}
		sceneCount--;
	}

	public void FieldCardReload()
	{
		btl2Main.btl2FieldCard.FieldCardReload();
	}

	//==============================================
	// 手札
	//==============================================
	//  ドロー：システムの手札を表示へ
	public void DrawCard()
	{
		ReloadCard();
		UpdateStatus();
		// Step_int moves to the serving side's select state.
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, btl2Sys.IsMyServe ? Btl2UiRoot.STEP_INT_USER_SELECT : Btl2UiRoot.STEP_INT_ENEMY_SELECT);
	}

	public void ReloadCard()
	{
		SetHand(userHand, btl2Sys.UserStatus, true);
		if (!Btl2Main.mAuditionSingle) SetHand(enemyHand, enemyStatus, false);
	}

	private void SetHand(CardYard[] hand, Btl2SystemStatus st, bool is_user)
	{
		for (int i = 0; i < hand.Length; i++)
		{
			// Each slot i matches HandCard[i]; an empty slot hides its yard.
			Card cd = st.HandCard[i];
			hand[i].gameObject.SetActive(cd != null);
			if (cd == null) continue;
			hand[i].InitBattle(cd, null);
			hand[i].cardPrefab2.AddScore(0, 0);
			// The user's cards face up and the enemy's face down.
			if (is_user) hand[i].cardPrefab2.Front(); else hand[i].cardPrefab2.Back();
			// A card the status cannot play is shown as short on cost.
			hand[i].YardSetCostShortage(!st.CanPlayCard(i));
			// Judge slot limits are only marked on the user's hand, since Btl2System applies them
			// only to the user.
			if (is_user) hand[i].YardSetNotSel(!btl2Sys.CheckJudgeCardLimitation(i));
		}
	}

	//  自分に出せる札が残っているか
	public bool IsUserCardSelect()
	{
		for (int i = 0; i < Btl2SystemStatus.HAND_CARD_NUM; i++)
		{
			// This is the same test Btl2System uses for the user's playable cards: cost and judge
			// limit together.
			if (btl2Sys.UserStatus.CanPlayCard(i) && btl2Sys.CheckJudgeCardLimitation(i)) return true;
		}
		return false;
	}

	public void ShuffleBtnDisable()
	{
		shuffleButton.isEnabled = false;
	}

	//  出した札が場へ飛び、チェイン・スキルの演出の後にステータスを更新
	public void CardPlayStart(Btl2LogRally log, int idx)
	{
		StartCoroutine(CardPlayScene(log, idx));
	}

	private IEnumerator CardPlayScene(Btl2LogRally log, int idx)
	{
		sceneCount++;
		bool is_enemy = IsEnemy(log.CardPlayerNo);
		uiRootAnimCtrl.SetInteger(Btl2UiRoot.Step_int, is_enemy ? Btl2UiRoot.STEP_INT_ENEMY_PLAY : Btl2UiRoot.STEP_INT_USER_PLAY);
		// Reuses the hand slot the card left; the card itself is taken from the log, because the
		// system has already removed it from the hand.
		CardYard yard = (is_enemy ? enemyHand : userHand)[idx];
		yard.InitBattle(log.card, null);
		yard.cardPrefab2.Front();
		yard.cardPrefab2.AddScore(log.ResultAddScore(), log.ResultBaseAddScore());
		btl2Main.btl2FieldCard.Hand2FieldCard(log.CardPlayerNo, yard, null, null);
		// One frame is skipped so the field move counts as active before the loop waits on it.
		yield return 0;
		while (btl2Main.btl2FieldCard.IsActive) yield return 0;

		// The chain banner only appears for a chain greater than 0.
		if (log.nowChain > 0)
		{
			btl2Title.StartChain(log.nowChain, is_enemy);
			yield return StartCoroutine(WaitTitle());
		}
		// A skill plays its banner, then the trigger effect, then the play effect, and each one is
		// awaited before the next.
		if (log.skillActive)
		{
			btl2Title.StartSkill(log.card.SkillName, log.card.CardSkillInfo.EftTypeText(), is_enemy);
			yield return StartCoroutine(WaitTitle());
			btl2Main.btl2Effect.EffectStandBy();
			btl2Main.btl2Effect.SkillTriggerEffect(log);
			while (btl2Main.btl2Effect.IsActive) yield return 0;
			btl2Main.btl2Effect.SkillPlayEffect(log);
			while (btl2Main.btl2Effect.IsActive) yield return 0;
		}
		// The status numbers are only refreshed after every animation for this card has finished.
		UpdateStatus();
		sceneCount--;
	}

	//==============================================
	// ジャッジ
	//==============================================
	public void JudgeState(Btl2SystemJudge.JudgeState state)
	{
		// The Start and End states change the judge display; every state reloads the hand.
		switch (state)
		{
		case Btl2SystemJudge.JudgeState.Start:
			btl2Title.JudegeStart(btl2Sys.Judge.StartText(), false);
			btl2Main.btl2Judge.StartJudge();
			break;
		case Btl2SystemJudge.JudgeState.End:
			btl2Main.btl2Judge.EndJudge();
			break;
		}
		// The judge state changes which slots are selectable, so the hand markings are refreshed.
		ReloadCard();
	}

	public void JudgeResult()
	{
		btl2Title.JudegeClear(btl2Sys.Judge.ClearText(), btl2Sys.Judge.EffectText(), false);
		UpdateStatus();
	}

	public void JudgeResultFaield()
	{
		string text = btl2Sys.Judge.FaieldText();
		// An empty failure text shows no line of dialogue.
		if (text.Length > 0) StartCoroutine(SerifScene(text));
	}

	private IEnumerator SerifScene(string text)
	{
		sceneCount++;
		btl2Title.StartSerif(text);
		// The dialogue line stays up for 1.5 seconds and keeps IsActive true for that time.
		yield return new WaitForSeconds(1.5f);
		btl2Title.EndSerif();
		sceneCount--;
	}

	public void JudgeInfoDisp()
	{
		m_Judge mj = btl2Sys.Judge.NowJudge;
		string text = AllCsvList.instance.GetText(btl2Sys.Judge.InfoTextId(), 1);
		// The info text's placeholders are filled from the current judge's parameters.
		judgeInfoLabel.SetLabelText(CardSkill.SkillTextReplace(text, mj.eftParam, (CardSkill.TgtExtra)mj.tgtExtra, mj.trgExtraParam));
		judgeInfoWindow.Open();
	}
}
