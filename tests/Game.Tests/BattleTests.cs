/*
 * These tests drive the game from a freshly registered user through its screens: the audition
 * steps, the battle title, the card battle, the result panels, the league and giving up. They do
 * this by tapping named objects and waiting on scene names or game state. A second group builds a
 * Btl2System directly. It uses extra master rows (m_Serif cards of character 2, m_Skill effects)
 * and a copy of audition 2 from Ma, then plays cards into hand slot 0 to check attribute results,
 * chains, burst, skills, judges and round ends. RulesUser has to run before Sys so that the cards
 * built by Cd exist in the rebuilt tables. The static guest flag and the GameMain singleton read
 * by Main are shared by every test in the process.
 */
using System;
using System.Linq;
using Kotodama;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>Auditions, the card battle, its results and the league, from the start; then the battle's rules on Btl2System.</summary>
public class BattleTests
{
	/// <summary>
	/// Once the first User call has registered the extra user, this stays true for the rest of the
	/// process, so each later call registers only the one new user it returns.
	/// </summary>
	static bool guest;
	static GameMain Main { get { return SingletonMonoBehaviour<GameMain>.instance; } }

	/// <summary>a new user at home; another user registered before (the guest list and the league opponents)</summary>
	static string User()
	{
		if (!guest) { NewUser(NewDir(), Office()); guest = true; }
		string dir = NewDir();
		NewUser(dir, Office());
		return dir;
	}

	static AuditionMain ToAudition()
	{
		Do("tap open");
		Until(() => Scene == "audition", "tap audition");
		AuditionMain am = null;
		// Assigning am inside the lambda carries the found AuditionMain out of the wait, and the
		// wait lasts until it has also left the None step.
		Until(() => (am = One<AuditionMain>()) != null && am.nowStep != AuditionMain.AuditionStep.None);
		return am;
	}

	/// <summary>
	/// Returns only when both nowStep equals step and aGameObj.IsActive is false; the tap target is
	/// handed to Until with a "tap " prefix.
	/// </summary>
	static void Step(AuditionMain am, AuditionMain.AuditionStep step, string tap) { Until(() => am.nowStep == step && !am.aGameObj.IsActive, "tap " + tap); }

	/// <summary>audition 2 (one round) through its steps up to the battle scene</summary>
	static Btl2Main ToBattle()
	{
		User();
		// Sets life to 1 on the shared master row, so the battle ends after one round, as
		// RoundAndBattleEnd shows with Ma(1).
		AuditionCalc.mAudition2Id(2).life = 1;
		AuditionMain am = ToAudition();
		Step(am, AuditionMain.AuditionStep.Step2Normal, "normalTabButton");
		Step(am, AuditionMain.AuditionStep.Step3Normal, "ことだまオーディション");
		Step(am, AuditionMain.AuditionStep.GuestList, "かんたん");
		Step(am, AuditionMain.AuditionStep.Step4, "guestScrollView/itemPrefab(Clone)");
		Until(() => Scene == "battle2", "tap step4StartButton");
		Btl2Main bm = null;
		Until(() => (bm = One<Btl2Main>()) != null && bm.isStart);
		return bm;
	}

	/// <summary>
	/// A turn counts as the user's only when the rally waits for a card, the user serves and
	/// btl2Gobj is not active; Tap and the give-up test start from here.
	/// </summary>
	static void MyTurn(Btl2Main bm) { Until(() => bm.rallyStep == Btl2Main.RallyStep.SelectCard && bm.btl2Sys.IsMyServe && !bm.btl2Gobj.IsActive); }

	/// <summary>taps the first playable hand card that pick accepts</summary>
	static Card Tap(Btl2Main bm, Func<Card, bool> pick)
	{
		MyTurn(bm);
		Btl2SystemStatus me = bm.btl2Sys.UserStatus;
		// Takes every slot 0 to 4 whose card can be played and passes pick, then the cheapest of
		// them. If none qualifies, First throws and the test fails. The tap name is built from the
		// slot, so slot 0 becomes "userHand01".
		int idx = Enumerable.Range(0, 5).Where(i => me.CanPlayCard(i) && pick(me.HandCard[i])).OrderBy(i => me.HandCard[i].Cost).First();
		Card cd = me.HandCard[idx];
		// The tap has landed once the last rally holds the chosen card.
		Until(() => bm.btl2Sys.LastRally != null && bm.btl2Sys.LastRally.card == cd, "tap userHand0" + (idx + 1));
		return cd;
	}

	static void ToResult(Btl2Main bm)
	{
		// Passes null instead of the tap when auto play is already on, so that autoButton is not
		// pressed again.
		Until(() => Scene == "battle_result", bm.btl2Gobj.AutoPlayOn ? null : "tap autoButton");
	}

	#region jobs
	[Fact]
	public void AuditionTabsCostGuestReadinessAndStart()
	{
		User();
		AuditionMain am = ToAudition();
		ScrollViewItemControll list = am.aUiStep2.listScrollView;
		Step(am, AuditionMain.AuditionStep.Step2Battle, "battleTabButton");
		// The battle tab lists one item per entry of aProgress.BattleList, and the normal tab
		// below lists one per SingleList entry.
		Assert.Equal(am.aProgress.BattleList().Count, list.ItemList.Count);
		Step(am, AuditionMain.AuditionStep.Step2Tutprial, "tutorialTabButton");
		Assert.Equal("はじめてのオーディション", list.ItemList[0].transform.FindChild("Title").GetComponent<UILabel>().text);
		Step(am, AuditionMain.AuditionStep.Step2Normal, "normalTabButton");
		Assert.Equal(am.aProgress.SingleList().Count, list.ItemList.Count);
		Step(am, AuditionMain.AuditionStep.Step3Normal, "ことだまオーディション");
		// Difficulties of audition 1 come back in descending order, 2 then 1.
		Assert.Equal(new[] { 2, 1 }, am.aProgress.AuditionDifficultListDesc(1).Select(p => p.difficulty));
		// ふつう は クリスタル20 (新規は10): 窓が開いて先へ進まない
		Do("tap ふつう");
		Until(() => am.aGameObj.itemCheckWindow.windowState == WindowController.WindowState.Open);
		Assert.Contains("クリスタル", Label("itemCheckLabel"));
		Do("tap itemCheckWindow/closeButton");
		Step(am, AuditionMain.AuditionStep.GuestList, "かんたん");
		// The guest list shows one item per friend card.
		Assert.Equal(UserStatus.FriendCardList.Count, am.aUiGuestList.guestScrollView.ItemList.Count);
		Step(am, AuditionMain.AuditionStep.Step4, "guestScrollView/itemPrefab(Clone)");
		Assert.NotNull(UserStatus.GetFriendCard);
		Assert.Equal("デッキ1", Label("step4DeckLabel"));
		// The new user's first deck holds 6 cards out of DECK_CARD_MAX.
		Assert.Equal("カード 6/" + Deck.DECK_CARD_MAX, Label("cardNumLabel"));
		// デッキ編成・衣装 (ルーム) へ行って戻ると、同じオーディションの準備画面
		Until(() => Scene == "card_general", "tap step4EditDeckButton");
		Until(() => Scene == "audition", "tap backButton");
		Until(() => (am = One<AuditionMain>()) != null && am.nowStep == AuditionMain.AuditionStep.Step4);
		Until(() => Scene == "room", "tap step4EditDressButton");
		Until(() => Scene == "audition", "tap backBtn");
		Until(() => (am = One<AuditionMain>()) != null && am.nowStep == AuditionMain.AuditionStep.Step4);
		Assert.Equal("かんたん", Label("step4Obi2Label"));
		// Read before the start tap, so the wait below sees the start's effect on staminaMaxTime.
		int stamina = KotodamaDataManager.u_chara.staminaMaxTime;
		Until(() => Scene == "battle_title", "tap step4StartButton");
		// The audition picked in the list reaches the battle set-up as id 2, the same row ToBattle
		// and Ma use.
		Assert.Equal(2, Main.toBattle.mAuditionId);
		Until(() => KotodamaDataManager.u_chara.staminaMaxTime > stamina);
	}

	[Fact]
	public void BattleTitleLoadsIdolsAndStageThenBattle()
	{
		User();
		AuditionMain am = ToAudition();
		Step(am, AuditionMain.AuditionStep.Step2Tutprial, "tutorialTabButton");
		Until(() => Scene == "battle_title", "tap はじめてのオーディション");
		BattleTitleMain bt = One<BattleTitleMain>();
		// Taken before loading begins, so the check after battle2 appears covers the whole time
		// the title was shown.
		float start = Time.time;
		Until(() => Label("voiceLabel") == "互角");	// 講習の相手は同じデッキ
		// The second half of the condition lets the wait end even if the scene has already moved
		// on while the step was still NetAccess or Loading.
		Until(() => bt.sceneStep != BattleTitleMain.SceneStep.NetAccess && bt.sceneStep != BattleTitleMain.SceneStep.Loading || Scene != "battle_title");
		// battle2 は読み終えても、最低表示時間とフェードが済むまで出ない
		Until(() => Scene == "battle2");
		Assert.True(Time.time - start >= bt.MinimumDispTime);
		Assert.NotNull(bt.cdModelView1.activeChara);
		Assert.NotNull(bt.cdModelView2.activeChara);
		// bt turns null through the stub's == operator once the title object is dead after the
		// scene change.
		Until(() => bt == null);
	}

	[Fact]
	public void BattlePlayJudgeBurstShuffleTurnChangeAutoAndEnd()
	{
		Btl2Main bm = ToBattle();
		Btl2System sys = bm.btl2Sys;
		Btl2SystemStatus me = sys.UserStatus;
		Until(() => sys.Judge.IsActive);
		// ジャッジ「ボイスの札」: 違う札は失敗、ボイスでクリアしてバーストゲージが満タン
		Card first = Tap(bm, c => c.Attr != CardBase.Attribute.Red);
		MyTurn(bm);
		Assert.Equal(0, me.JudgeClearNum);
		Card red = Tap(bm, c => c.Attr == CardBase.Attribute.Red);
		// RoundCost sums the costs of both cards played this round.
		Assert.Equal(first.Cost + red.Cost, me.RoundCost);
		Until(() => me.JudgeClearNum == 1);
		Assert.True(me.BurstMaxFlag);
		MyTurn(bm);
		Assert.True(bm.btl2Gobj.uiStatusUser.IsBurst);
		// Shuffling during burst disables the button and leaves the number of hand cards
		// unchanged.
		int held = me.HandCardNum;
		Do("tap shuffleButton");
		Assert.False(bm.btl2Gobj.shuffleButton.isEnabled);
		Assert.Equal(held, me.HandCardNum);
		// ターンを渡すと相手 (ComPlay) が出し、自分のバーストは終わる
		Until(() => !sys.IsMyServe, "tap turnChangeButton");
		// The opponent's reply is seen as a last rally from another player number, and it ends the
		// user's burst.
		Until(() => sys.LastRally.CardPlayerNo != me.PlayerNo);
		Assert.False(me.BurstMaxFlag);
		ToResult(bm);
		HttpRecvData_audition_End end = Main.toBattle.auditionEndResult;
		Assert.Equal(me.TotalScore, end.totalScore);
		// The server's result is Win exactly when the system's own CheckAuditionClear holds.
		Assert.Equal(sys.CheckAuditionClear ? KotodamaSetting.BattleResult.Win : KotodamaSetting.BattleResult.Lose, end.result);
		Assert.True(me.IsFinishPlay);
	}

	[Fact]
	public void ResultAuditionAndTutorialPanels()
	{
		Btl2Main bm = ToBattle();
		// The sum of vol over the user's u_Point rows of kind 2, compared after the rewards are
		// taken.
		int money = KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == 2).Sum(p => p.vol);
		ToResult(bm);
		BattleResultAudition ra = One<BattleResultAudition>();
		HttpRecvData_audition_End end = Main.toBattle.auditionEndResult;
		// A new user's first play of audition 2 is always a new best score.
		Assert.True(end.newMaxScore);
		Until(() => ra.uiRootAnimCtrl.GetBool("HiScore_trg"));	// 数え上げの後に最高記録の印
		Assert.Equal(end.totalScore.ToString(), Label("totalScoreLabel"));
		// 目標 (スコアC 300 ほか) の報酬を RewardWindowController2 で受け取り、ゲストにフレンド申請して戻る
		Until(() => ra.rewardCtrl2.IsOpen, "tap resultAudition/nextButton");
		Assert.True(ra.targetBanner.GetBannerItemObjects()[0].GetComponent<AuditionTargetComponent>().IsStart);
		Until(() => ra.friendWin.IsOpen, "tap closeItemButton");
		// Taking the target rewards raises the kind 2 point total above the value read before the
		// battle.
		Assert.True(KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == 2).Sum(p => p.vol) > money);
		Until(() => Scene == "audition", "tap requestButton");
		// The friend request on the result sets offerNum on the user's first u_Friend row.
		Assert.Equal(1, KotodamaDataManager.getUser<u_Friend>()[0].offerNum);
		Assert.Equal(end.totalScore, KotodamaDataManager.getUser<u_Audition>().Find(p => p.auditionId == 2).maxScore);
		// 講習は講習のパネル
		AuditionCalc.mAudition2Id(1).life = 1;
		AuditionMain am = null;
		Until(() => (am = One<AuditionMain>()) != null && am.nowStep != AuditionMain.AuditionStep.None);
		Step(am, AuditionMain.AuditionStep.Step2Tutprial, "tutorialTabButton");
		Until(() => Scene == "battle2", "tap はじめてのオーディション");
		// The tutorial battle is a new Btl2Main, so bm is looked up again before waiting for the
		// result.
		ToResult(bm = One<Btl2Main>());
		Until(() => One<BattleResultMain>().nowStep == BattleResultMain.BresultStep.rTutorial);
		Assert.Equal("まずは練習。合計スコア300を目指そう", Label("infomationLabel"));
		Until(() => Scene == "audition", "tap resultTutorial/endButton");
	}

	[Fact]
	public void LeagueTopListCheckBattlePrizeRankingAndShop()
	{
		User();
		AuditionCalc.mAudition2Id(106000011).life = 1;
		Do("tap open");
		Until(() => Scene == "league", "tap league");
		LeagueMain lm = null;
		const string rank = "LeagueMain/rankingLabel";
		// The test treats a rank label containing "@" as not yet filled in and waits for the
		// ranking data as well.
		Until(() => (lm = One<LeagueMain>()) != null && !Label(rank).Contains("@") && lm.leagueGameObject.rankingData != null);
		// The label is the rank number followed by "位".
		Assert.Equal(KotodamaDataManager.getUser<u_LeagueMyRanking>()[0].showRankingNormal + "位", Label(rank));
		Until(() => lm.lRanking.rankingScrollView.ItemList.Count > 0, "tap rankingButton");
		Until(() => Label("subTitleLabel") == "ランキング");
		Until(() => !lm.leagueGameObject.IsActive, "tap backButton");
		Until(() => lm.lPrize.prizeScrollView.ItemList.Count == 5, "tap prizeButton");
		// トップの順位はその間隔が過ぎるまで取り直さない (店から戻っても)
		KotodamaDataManager.getUser<u_LeagueMyRanking>()[0].showRankingNormal = 99;
		Until(() => Scene == "shop", "tap eventShopButton");
		Until(() => Scene == "league", "tap backButton");
		Until(() => (lm = One<LeagueMain>()) != null && Label(rank) == "99位");
		Until(() => lm.lPrize.prizeScrollView.ItemList.Count == 5, "tap prizeButton");
		// Moves the game clock past one rankingInterval, so the next visit to the top fetches the
		// rank and replaces the 99.
		KotodamaDataManager.nowTime += KotodamaDataManager.getMst<m_League>()[0].rankingInterval + 300;
		Until(() => Label(rank) != "99位", "tap backButton");
		Until(() => lm.lMatchList.listScrollView.ItemList.Count > 0, "tap battleButton");
		// The match list has one item per opponent data set the user holds.
		Assert.Equal(KotodamaDataManager.getUser<u_LeagueEnemyMinUserDataSet>().Count, lm.lMatchList.listScrollView.ItemList.Count);
		Until(() => lm.enemyData != null, "tap LeagueList(Clone)");
		// Kept, so that after the deck editor round trip the same opponent is required both on
		// screen and in the battle.
		int enemy = lm.selectEnemyId;
		// デッキ編成から戻っても相手は同じ
		Until(() => Scene == "card_general", "tap editDeckButton");
		Until(() => Scene == "league", "tap backButton");
		Until(() => (lm = One<LeagueMain>()) != null && lm.enemyData != null);
		Assert.Equal(enemy, lm.enemyData.u_user.id);
		Until(() => !lm.leagueGameObject.IsActive);
		Do("tap battleStartButton");
		Until(() => Scene == "battle2");
		Assert.Equal(enemy, KotodamaDataManager.getEnemy<u_User>()[0].id);
		Assert.Equal(106000011, Main.toBattle.mAuditionId);
		Btl2Main bm = null;
		Until(() => (bm = One<Btl2Main>()) != null && bm.isStart);
		Assert.Equal(KotodamaDataManager.getEnemy<u_User>()[0].name, Text(bm.btl2Gobj.uiStatusEnemy.nameLabel));
		ToResult(bm);
		// The league result shows the battle's total score as the rank points.
		Until(() => Label("rankPointLabel") == Main.toBattle.auditionEndResult.totalScore.ToString());
		Until(() => Scene == "league", "tap resultLeague/endButton");
	}
	#endregion

	#region rules
	/// <summary>a user at home whose master tables also hold these cards and skills (AllCsvList built again from them)</summary>
	static void RulesUser(params object[] rows)
	{
		User();
		// A row that is an m_Skill goes to the skill table, and every other row is cast to
		// m_Serif, so any other type throws InvalidCastException.
		foreach (object r in rows) {
			if (r is m_Skill s) KotodamaDataManager.getMst<m_Skill>().Add(s);
			else KotodamaDataManager.getMst<m_Serif>().Add((m_Serif)r);
		}
		// Destroying the AllCsvList object marks it dead. The assert requires the next read of
		// instance to give a list initialised from the tables just extended.
		UnityEngine.Object.DestroyImmediate(AllCsvList.instance.gameObject);
		Assert.True(AllCsvList.instance.IsInit);
	}

	/// <summary>id, 属性, コスト, タイプ, スキル (キャラ2の札)</summary>
	static m_Serif Serif(int id, CardBase.Attribute attr, int cost, int skill = 1, int type = 1)
	{
		// Every card is of character 2 with base score 100, and its attribute is stored as the int
		// kind.
		return new m_Serif { id = id, charaId = 2, kind = (int)attr, type = type, rarity = 1, cost = cost, skillId = skill, serifGrowType = 1, baseScore = 100 };
	}

	static m_Skill Skill(int id, CardSkill.EftType kind, int vol, int timing = 1, int prm = 1, int user = 1, int check_user = 0, int range = 0, int rate = 1, int special = 0, int special_prm = 0)
	{
		return new m_Skill { id = id, timing = timing, timingPrm = prm, checkUser = check_user, checkRange = range, special = special, specialPrm = special_prm,
			EffectUser = user, EffectPowerType = rate, EffectKind = (int)kind, EffectVol = vol };
	}

	static m_Audition Ma(int life = 3)
	{
		// The LitJson round trip gives a separate copy of audition row 2, so the changes below
		// leave the shared master row alone.
		m_Audition ma = LitJson.JsonMapper.ToObject<m_Audition>(LitJson.JsonMapper.ToJson(AuditionCalc.mAudition2Id(2)));
		ma.life = life;
		// With judgeId 0 the rule tests play without a judge; JudgeMissionClearedAndFailed sets 1
		// to get one.
		ma.judgeId = 0;
		// Both round limits are raised to 99, so these tests can play many cards in one round.
		ma.roundSerifNum = ma.roundCost = 99;
		return ma;
	}

	static Btl2System Sys(m_Audition ma)
	{
		// The enemy status is replaced, and its cards and deck are set up, before the system is
		// built and started with the same audition row.
		KotodamaCommon.enemyStatus = new UserStatus(3);
		KotodamaCommon.enemyStatus.InitCardAndDeck();
		Btl2System sys = new Btl2System(false, false, ma);
		sys.GameStart(ma);
		return sys;
	}

	/// <summary>
	/// Character 2 matches the charaId that Serif gives every card.
	/// </summary>
	static Card Cd(int id) { return new Card(2, id, 1); }

	/// <summary>the serving player plays this card (put in hand slot 1)</summary>
	static Btl2LogRally Play(Btl2System sys, Card cd)
	{
		// Overwrites whatever was in the serving player's first slot, and the asserts require the
		// play to be accepted and the rally to stay in Play.
		sys.PlayerStatus(sys.ServePlayer).HandCard[0] = cd;
		Assert.True(sys.CardPlay(sys.ServePlayer, 0));
		Assert.Equal(Btl2System.RallyState.Play, sys.CheckRallyState());
		return sys.LastRally;
	}

	/// <summary>the serving player passes the turn</summary>
	static void Pass(Btl2System sys)
	{
		// Passing has to move the rally to Change before TurnChangeRecovery hands the serve over.
		Assert.True(sys.NoPlayCard());
		Assert.Equal(Btl2System.RallyState.Change, sys.CheckRallyState());
		sys.TurnChangeRecovery();
	}

	const CardBase.Attribute R = CardBase.Attribute.Red, G = CardBase.Attribute.Green, B = CardBase.Attribute.Blue;

	[Fact]
	public void AttributeTriangleAndReverse()
	{
		// Consecutive Plays without a Pass are made by the same player, and each Pass switches
		// ServePlayer.
		RulesUser(Serif(9001, R, 1), Serif(9002, G, 1), Serif(9003, B, 1));
		Btl2System sys = Sys(Ma());
		Card red = Cd(9001), green = Cd(9002), blue = Cd(9003);
		Btl2LogRally lg = Play(sys, red);
		Assert.Equal(AttrResult.First, lg.result);
		Assert.Equal(red.Score, lg.GetCardScore());
		Pass(sys);
		lg = Play(sys, blue);		// 青は赤に勝つ: chainPlusRate
		Assert.Equal(AttrResult.Win, lg.result);
		// A win scales the card score by 1100/1000 and a loss by 900/1000; a Score of 100 gives
		// 110 and 90.
		Assert.Equal(blue.Score * 1100 / 1000, lg.GetCardScore());
		Pass(sys);
		// Green answers the blue just played, and the next green meets that green, which is a
		// draw.
		Assert.Equal(AttrResult.Win, Play(sys, green).result);	// 緑は青に勝つ
		lg = Play(sys, green);
		Assert.Equal(AttrResult.Draw, lg.result);
		Assert.Equal(green.Score, lg.GetCardScore());
		lg = Play(sys, blue);		// 赤は緑に勝つ → 緑に出した青は負け: chainMinusRate
		Assert.Equal(AttrResult.Lost, lg.result);
		Assert.Equal(blue.Score * 900 / 1000, lg.GetCardScore());
		Assert.Equal(AttrResult.Win, red.CheckAttrResult(green, false));
		// With the reverse flag the triangle flips, so red against green loses, while equal
		// attributes stay a draw.
		Assert.Equal(AttrResult.Lost, red.CheckAttrResult(green, true));
		Assert.Equal(AttrResult.Draw, red.CheckAttrResult(red, true));
	}

	[Fact]
	public void ChainAndBurstScoring()
	{
		RulesUser(Serif(9011, R, 1), Serif(9012, G, 1), Serif(9013, B, 1), new m_Serif { id = 9014, charaId = 1, kind = 1, type = 1, rarity = 1, cost = 1, skillId = 1, serifGrowType = 1, baseScore = 100 });
		Btl2System sys = Sys(Ma());
		Btl2SystemStatus me = sys.UserStatus;
		// The opening card of a round has no chain. Blue on red wins, making chain 1, worth 10.
		Assert.Equal(0, Play(sys, Cd(9011)).nowChain);
		Btl2LogRally lg = Play(sys, Cd(9013));
		Assert.Equal(1, lg.nowChain);
		Assert.Equal(10, lg.GetCardChainScore());
		Assert.Equal(lg.GetCardScore() + 10 + lg.GetCardCompatibilityScore() + 50, lg.ResultScore());
		Pass(sys);
		// The other player's blue on blue is a draw. After the next Pass, green on that blue wins,
		// and the user's chain rises to 2.
		Play(sys, Cd(9013));		// 相手の札を挟んでも自分のチェインは続く
		Pass(sys);
		Assert.Equal(2, Play(sys, Cd(9012)).nowChain);
		Assert.Equal(2, Play(sys, Cd(9012)).nowChain);	// あいこは保つ
		// Blue on green loses, and the chain drops to 0. The highest chain reached, 2, stays in
		// MaxChain.
		Assert.Equal(0, Play(sys, Cd(9013)).nowChain);	// 負けで切れる
		lg.nowChain = 25;
		// Chain 25 is capped at 10 links of 10 points each.
		Assert.Equal(100, lg.GetCardChainScore());		// chainBonusCountLimit 10
		Assert.Equal(2, me.MaxChain);
		// バースト: ゲージ満タンで札スコア×(1500 + 同じキャラ 500)/1000、とどめ札が山札の一番上へ
		Btl2LogRally before = sys.LastRally;
		// Both reference scores are taken before the gauge fills, one for a character 2 card and
		// one for the character 1 card 9014.
		int plain = new Btl2LogRally(1, me.PlayerNo, Cd(9011), before, true).ResultScore();
		int other = new Btl2LogRally(1, me.PlayerNo, new Card(2, 9014, 1), before, true).ResultScore();
		me.BurstGaugeAdd(Btl2SystemStatus.BURST_GAUGE_MAX);
		Assert.True(me.BurstMaxFlag && me.BurstChangeFlag);
		// In burst, the same character multiplies by (1500 + 500)/1000 = 2 and another by
		// 1500/1000; a plain 200 becomes 400, and an other 200 becomes 300.
		Assert.Equal(plain * 2, new Btl2LogRally(1, me.PlayerNo, Cd(9011), before, true).ResultScore());
		Assert.Equal(other * 3 / 2, new Btl2LogRally(1, me.PlayerNo, new Card(2, 9014, 1), before, true).ResultScore());
		Play(sys, Cd(9011));
		// The play in burst puts a finish card into the hand.
		Assert.Contains(me.HandCard, c => c != null && c.IsFinishCard);
		Pass(sys);
		Assert.False(me.BurstMaxFlag);		// 相手にターンが移ると終わる
		Assert.Equal(0, me.BurstGauge);
	}

	[Fact]
	public void SkillOfEachEffectKind()
	{
		RulesUser(Serif(9020, R, 1), Serif(9021, B, 1, 921), Serif(9022, B, 1, 922), Serif(9023, B, 1, 923), Serif(9024, B, 1, 924), Serif(9025, B, 1, 925),
			Serif(9026, B, 1, 926), Serif(9027, B, 1, 927), Serif(9028, R, 1, 928), Serif(9029, R, 1, 929), Serif(9030, R, 1, 930), Serif(9031, G, 1),
			Skill(921, CardSkill.EftType.ScoreAdd, 100), Skill(922, CardSkill.EftType.ScoreSub, 40, user: 2),
			Skill(923, CardSkill.EftType.ScoreAbsorb, 30, check_user: 2, range: 2, rate: 2), Skill(924, CardSkill.EftType.CostRecovery, 2),
			Skill(925, CardSkill.EftType.CostDamage, 3, user: 2), Skill(926, CardSkill.EftType.HandChange, 0), Skill(927, CardSkill.EftType.DrawControll, 0),
			Skill(928, CardSkill.EftType.StateAttrReverse, 0, timing: 2, prm: 2, user: 0),
			Skill(929, CardSkill.EftType.StateChainBoost, 500, timing: 2, prm: 3, user: 0), Skill(930, CardSkill.EftType.StateReset, 0, user: 0));
		Btl2System sys = Sys(Ma());
		Btl2SystemStatus me = sys.UserStatus, en = sys.GetEnemyStatus(me.PlayerNo);
		// The user serves first, so 9027 is the user's card.
		Btl2LogRally lg = Play(sys, Cd(9027));		// ドロー操作: 山札から引く
		Assert.True(lg.skillActive && lg.skillParam.drawControll);
		Pass(sys);
		// The opponent plays two red cards. These are the two enemy cards on the field that the
		// absorb skill 923 (range 2) counts below.
		Play(sys, Cd(9020));
		Play(sys, Cd(9020));
		Pass(sys);
		// Baselines taken before the skill cards, with the user serving again after the Pass.
		int mine = me.RoundScore, theirs = en.RoundScore, cost = en.RoundCost;
		lg = Play(sys, Cd(9021));					// スコア加算
		Assert.Equal(mine + lg.ResultScore(), me.RoundScore);
		Assert.Equal(100, lg.GetCardSkillScore());
		mine = me.RoundScore;
		lg = Play(sys, Cd(9022));					// 相手のスコア減算
		Assert.Equal(theirs - 40, en.RoundScore);
		Assert.Equal(mine + lg.ResultScore(), me.RoundScore);
		mine = me.RoundScore;
		lg = Play(sys, Cd(9023));					// 場の相手の札2枚 × 30 を吸収
		Assert.Equal(2, lg.skillParam.effectiveNum);
		// Absorbing 30 from each of the 2 counted enemy cards takes 60 more from the opponent, on
		// top of the earlier 40.
		Assert.Equal(theirs - 40 - 60, en.RoundScore);
		Assert.Equal(mine + lg.ResultScore(), me.RoundScore);
		int spent = me.RoundCost;
		Play(sys, Cd(9024));						// コスト回復
		// The card's own cost of 1 is spent, and the skill gives back 2.
		Assert.Equal(spent + 1 - 2, me.RoundCost);
		Play(sys, Cd(9025));						// 相手のコストを減らす
		Assert.Equal(cost + 3, en.RoundCost);
		int held = me.HandCardNum - 1;
		lg = Play(sys, Cd(9026));					// 手札の入れ替え
		Assert.True(lg.skillActive && lg.skillParam.handChange);
		// One card leaves the hand, so the exchange must keep at least the rest.
		Assert.True(me.HandCardNum >= held);
		Assert.True(Play(sys, Cd(9028)).skillActive);	// 場の状態: 属性の逆転 (次の2枚)
		Assert.Equal(AttrResult.Win, Play(sys, Cd(9031)).result);	// 赤に緑は本来負け
		Assert.True(Play(sys, Cd(9029)).skillActive);	// 場の状態: チェインボーナス強化 (次の3枚)
		Assert.Single(sys.LastRally.fieldState.GetDispFieldParamList());
		Assert.Equal(500, Play(sys, Cd(9031)).fieldParam.chainBoost);
		Assert.True(Play(sys, Cd(9030)).skillActive);	// 場の状態を消す
		Assert.Empty(sys.LastRally.fieldState.GetDispFieldParamList());
		// With no field state left to clear, the reset skill does not fire.
		Assert.False(Play(sys, Cd(9030)).skillActive);	// 消すものがなければ不発
	}

	[Fact]
	public void JudgeMissionClearedAndFailed()
	{
		RulesUser(Serif(9041, R, 1), Serif(9042, B, 1));
		m_Audition ma = Ma();
		ma.judgeId = 1;	// 1～2枚目: ボイス (赤) の札でバーストゲージ +100
		Btl2System sys = Sys(ma);
		Btl2SystemStatus me = sys.UserStatus;
		// The judge moves from Start through Active to End as the plays below miss it and then
		// clear it.
		Assert.Equal(Btl2SystemJudge.JudgeState.Start, sys.UpdateJudgeState());
		Assert.True(sys.IsJudgeActive);
		Play(sys, Cd(9042));
		Assert.False(sys.CheckJudge());
		Assert.Equal(0, me.JudgeClearNum);
		Assert.Equal(Btl2SystemJudge.JudgeState.Active, sys.UpdateJudgeState());
		// 手札の枠の指定: その枠だけ出せて、ターン交代できない
		sys.Judge.NowJudge.cardLimitation = (int)Btl2SystemJudge.JudgePlayLimit.HandIdx02;
		// HandIdx02 allows only slot index 1 and forbids passing the turn. TurnChange forbids
		// every card but allows passing, and 0 lifts the limit.
		Assert.True(sys.CheckJudgeCardLimitation(1) && !sys.CheckJudgeCardLimitation(0) && !sys.CheckJudgeTurnChangeLimitation());
		sys.Judge.NowJudge.cardLimitation = (int)Btl2SystemJudge.JudgePlayLimit.TurnChange;
		Assert.True(!sys.CheckJudgeCardLimitation(0) && sys.CheckJudgeTurnChangeLimitation());
		sys.Judge.NowJudge.cardLimitation = 0;
		Play(sys, Cd(9041));
		Assert.True(sys.CheckJudge());
		Assert.Equal(1, me.JudgeClearNum);
		Assert.True(me.BurstMaxFlag);
		Assert.Equal(Btl2SystemJudge.JudgeState.End, sys.UpdateJudgeState());
		Assert.False(sys.IsJudgeActive);
	}

	[Fact]
	public void RoundAndBattleEnd()
	{
		RulesUser(Serif(9051, R, 1));
		m_Audition ma = Ma(2);
		Btl2System sys = Sys(ma);
		Btl2SystemStatus me = sys.UserStatus, en = sys.GetEnemyStatus(me.PlayerNo);
		Play(sys, Cd(9051));
		int score = me.RoundScore;
		sys.RoundEnd();		// 勝ち: 相手のライフ -1
		// Winning the round gives the user one win and takes one life from the opponent; the user
		// keeps 2.
		Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { me.WinNum, me.Life, en.Life, en.TotalLifeDamage });
		Assert.True(sys.NextRoundCheck());
		Assert.True(sys.IsMyServe);
		// A new round clears score and cost, and refills the hand to 5.
		Assert.Equal(new[] { 0, 0, 5 }, new[] { me.RoundScore, me.RoundCost, me.HandCardNum });
		// No card is played, so both scores are 0 and neither life changes.
		sys.RoundEnd();		// 同点: 勝者なし
		Assert.Equal(new[] { 2, 1 }, new[] { me.Life, en.Life });
		Assert.True(sys.NextRoundCheck());
		Assert.True(sys.IsMyServe);
		// After the Pass the opponent serves, so the opponent's card takes this round and costs
		// the user a life.
		Pass(sys);
		Play(sys, Cd(9051));
		sys.RoundEnd();		// 負け
		Assert.Equal(1, me.Life);
		Assert.False(sys.NextRoundCheck());	// ライフ2 は3ラウンドまで
		Assert.True(me.IsFinishPlay);
		// Only the first round scored for the user, so its score is the whole total.
		Assert.Equal(score, me.TotalScore);
		// ma is the row the system was built with. Changing judgeKind and judgePrm here changes
		// what CheckAuditionClear tests: one win reaches 1, the total never exceeds score, and
		// without a judge no clear is counted.
		foreach (var k in new[] { (m_Audition.JudgeKind.WinSetNum, 1, true), (m_Audition.JudgeKind.WinTotalScore, 0, me.TotalScore > en.TotalScore),
			(m_Audition.JudgeKind.ReacheTotalScore, score + 1, false), (m_Audition.JudgeKind.JudgeClearNum, 1, false) }) {
			ma.judgeKind = (int)k.Item1;
			ma.judgePrm = k.Item2;
			Assert.Equal(k.Item3, sys.CheckAuditionClear);
		}
		// With life 1 the battle ends after a single round, even with no card played.
		sys = Sys(Ma(1));	// ライフ1: 1ラウンドで終わる
		sys.RoundEnd();
		Assert.False(sys.NextRoundCheck());
	}

	[Fact]
	public void GiveUpCancelsWithoutRecord()
	{
		Btl2Main bm = ToBattle();
		MyTurn(bm);
		Until(() => bm.btl2Gobj.systemWindowCtrl.IsActive, "tap giveUpButton");
		// Declining keeps the battle in its Round step.
		Do("tap いいえ");
		Until(() => !bm.btl2Gobj.IsActive);
		Assert.Equal(Btl2Main.Btl2Step.Round, bm.battleStep);
		Until(() => bm.btl2Gobj.systemWindowCtrl.IsActive, "tap giveUpButton");
		Until(() => Scene == "audition", "tap はい");
		// Giving up leaves no u_Audition record for audition 2.
		Assert.Null(KotodamaDataManager.getUser<u_Audition>().Find(p => p.auditionId == 2));
	}
	#endregion
}
