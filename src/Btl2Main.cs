/*
 * Runs one battle scene as three nested state machines, and Update advances them by at most one
 * step each frame: the battle step (Start, Round, Result, Send, End), the round step, and the
 * rally step. Awake collects the sibling components. Start builds the shared Btl2System from
 * Btl2Rpc's network flags and the current audition, initialises the UI and sound parts, and only
 * then sets isStart. While btl2Gobj reports itself active, SceneActiveCheck blocks both the
 * per-frame progression and the public input handlers. When no further round follows, SendClear
 * posts the result over HTTP, and the completion callback moves the battle to End, which loads the
 * result scene.
 */
using UnityEngine;
using Kotodama;

[RequireComponent(typeof(Btl2UiFade))]
[RequireComponent(typeof(Btl2UiFieldCard))]
[RequireComponent(typeof(Btl2UiTitle))]
[RequireComponent(typeof(Btl2GameObject))]
[RequireComponent(typeof(Btl2UiJudge))]
[RequireComponent(typeof(Btl2Sound))]
[RequireComponent(typeof(Btl2UiFieldState))]
[RequireComponent(typeof(Btl2Rpc))]
public class Btl2Main : MonoBehaviour
{
	/// <summary>
	/// Outer state. Result loops back to Start while Btl2System.NextRoundCheck allows another
	/// round. Send idles until an HTTP callback sets End.
	/// </summary>
	public enum Btl2Step
	{
		Start,
		Round,
		Result,
		Send,
		End
	}
	
	/// <summary>
	/// Set as the last step of Start. Until then, SceneActiveCheck treats the scene as busy.
	/// </summary>
	public bool isStart;
	
	public Btl2Step battleStep;

	public RoundStep roundStep;
	
	public RallyStep rallyStep;
	
	
	
	public enum RoundStep
	{
		Start,
		Rally,		// 1x1ラウンドのやり取り(ラリー)
		RallyEnd,		// ラリー終わり
		Result,		// 勝敗
		End			// ラウンド終了
	}
	
	/// <summary>
	/// Rally steps run in declared order, one per frame. CardJudgeScene jumps back to FieldCheck, a
	/// Change result from SelectCard jumps back to PlayerCheck, and End makes RallyUpdate return
	/// false.
	/// </summary>
	public enum RallyStep
	{
		PlayerCheck,	// プレイヤーチェック(パラメータ初期化、ゲージ位置更新)
		FieldCheck,		// フィールドチェック(フィールドカードとアイコンの結果表示)
		judgeActiveCheck ,// ジャッジ有効かの判定
		FieldReload,		// フィールド切り替え(スライドカット)
		DrawCheck,		// ドローチェック(ドロー演出)
		SelectCard,		// カード選択待ち
		CardScene,		// カード選択演出
		CardJudgeCheck,		// カード選択結果に応答した演出
		CardJudgeScene,
		End				// 終わり
	}
	
	public static m_Audition mAudition
	{
		get{
			return SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
		}
	}

	public static int mAuditionId
	{
		get{
			return SingletonMonoBehaviour<GameMain>.instance.toBattle.mAuditionId;
		}
	}
	
	
	
	/// <summary>
	/// True only when the audition's battleKind equals 5. The tutorial and league flags below test
	/// battleKind the same way, against 4 and 2.
	/// </summary>
	public static bool mAuditionSingle
	{
		get{
			return (mAudition.battleKind == 5 ? true : false);
		}
	}

	public static bool mAuditionTutorial
	{
		get{
			return (mAudition.battleKind == 4 ? true : false);
		}
	}

	public static bool mAuditionBattleMode
	{
		get{
			return (mAudition.showCate == 7 ? true : false);
		}
	}

	public static bool mAuditionLeagueMode
	{
		get{
			return (mAudition.battleKind == 2 ? true : false);
		}
	}

	public static Btl2UiTimming Wait
	{ 
		get { return SingletonMonoBehaviour<Btl2UiTimming>.instance; }
	}
	
	/// <summary>
	/// Clamps the life to at least 1. For example, a life of 0 or -2 gives 1, and a life of 3 gives
	/// 3.
	/// </summary>
	public static int mAuditionRoundLifeParam
	{
		get{ 
			return ((mAudition.life > 0) ? mAudition.life : 1);
		}
	}
	
	public Btl2GameObject btl2Gobj
	{
		get;
		private set;
	}
	
	public Btl2Rpc btl2Rpc
	{
		get;
		private set;
	}
	
	public Btl2UiTitle btl2Title
	{
		get;
		private set;
	}

	public Btl2UiFieldCard btl2FieldCard
	{
		get;
		private set;
	}
	
	public Btl2UiFieldState btl2FieldState
	{
		get;
		private set;
	}

	
	public Btl2UiJudge btl2Judge
	{
		get;
		private set;
	}	
	
	
	public Btl2UiFade btl2Fade
	{
		get;
		private set;
	}
	
	public Btl2UiEffect btl2Effect
	{
		get;
		private set;
	}
	
	
	public Btl2Sound btl2Sound
	{
		get;
		private set;
	}
		
	
	public Btl2System btl2Sys
	{
		get;
		private set;
	}
	
	

	/// <summary>
	/// Player input is accepted only while the rally is waiting in SelectCard.
	/// </summary>
	private bool IsBtlPlay
	{
		get{ 
			return (rallyStep == RallyStep.SelectCard ? true : false);
		}
	}
	
	/// <summary>
	/// True only while waiting for a card, when the local side holds the serve and no rally play is
	/// in progress. It decides whether the turn-change button is shown.
	/// </summary>
	private bool IsMyTurnChangeFlag
	{
		get{
			return(IsBtlPlay && btl2Sys.IsMyServe && !btl2Sys.IsRallPlayNow ? true : false);
		}
	}
	
	void Awake()
	{
		// Without a player status the component removes itself, so Start and Update never run and
		// no components are fetched.
		if(KotodamaCommon.myStatus == null){
			Destroy(this);
			return;
		}
		
		
		
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		
		Debug.Log(seiyu.Name);

		btl2Gobj = GetComponent<Btl2GameObject>();
		btl2Rpc = GetComponent<Btl2Rpc>();
		btl2Title = GetComponent<Btl2UiTitle>();
		btl2FieldCard = GetComponent<Btl2UiFieldCard>();
		btl2FieldState = GetComponent<Btl2UiFieldState>();
		btl2Judge = GetComponent<Btl2UiJudge>();
		btl2Fade = GetComponent<Btl2UiFade>();
		btl2Effect = GetComponent<Btl2UiEffect>();
		btl2Sound = GetComponent<Btl2Sound>();
	}
	
	// Use this for initialization
	void Start () 
	{
		SingletonMonoBehaviour<CardImageList>.instance.ClearWork();
		
		btl2Rpc.RpcInit();
		
		// Btl2Rpc.RpcInit must run first, because the system is built from the netVsmode and
		// isHost values it sets.
		btl2Sys = new Btl2System(btl2Rpc.netVsmode,btl2Rpc.isHost,mAudition);
		
		btl2Sys.GameStart(mAudition);
		
		btl2Gobj.Init();
		
		btl2FieldState.Init(this);
		
		btl2Judge.Init(this);
		btl2Effect.Init(this);
		
		// Single mode passes a fixed BGM to Btl2Sound. That fixed track then overrides its turn
		// and burst track choice.
		if(mAuditionSingle){
			btl2Sound.Init(this,KotodamaSound.BgmList.BGM0018);
		}
		else{
			btl2Sound.Init(this);
		}

		// Setting this last means the progression in Update starts only after every component has
		// been initialised.
		isStart = true;
	}

	void OnDestroy()
	{
		Debug.Log("Btl2Main:OnDestroy");
	}


	/// <summary>
	/// Returns true when the scene should not advance: before Start has finished, or while btl2Gobj
	/// is busy.
	/// </summary>
	bool SceneActiveCheck()
	{
		if(!isStart) return true;
		if(btl2Gobj.IsActive) return true;
		return false;
	}


	// Update is called once per frame
	void Update () 
	{
		// Button visibility is refreshed every frame, before the busy check, so it stays current
		// during animations. Single mode never shows the button, and while the judge limits turn
		// changes the button is hidden.
		if(mAuditionSingle){
			btl2Gobj.SetTurnChangeDispFlag(false);
		}
		else{
			if(!btl2Sys.CheckJudgeTurnChangeLimitation()){
				// ターン交代制限中はターン処理交代ボタンを表示しない！
				btl2Gobj.SetTurnChangeDispFlag(false);
			}
			else{
				btl2Gobj.SetTurnChangeDispFlag(IsMyTurnChangeFlag);
			}
		}

		
		// While busy, no battle, round or rally step advances this frame.
		if(SceneActiveCheck()) return;
		
		debugCheck();
		
		switch(battleStep)
		{
			case Btl2Step.Start:
				battleStep = Btl2Step.Round;
				roundStep = RoundStep.Start;
				break;
			case Btl2Step.Round:
				if(!RoundUpdate())
				{
					battleStep = Btl2Step.Result;
				}
				break;
			case Btl2Step.Result:
				// The next round, if any, restarts at Btl2Step.Start, which resets roundStep.
				// Otherwise the results are sent once and the music stops.
				if(btl2Sys.NextRoundCheck())
				{
					battleStep = Btl2Step.Start;
				}
				else
				{
					battleStep = Btl2Step.Send;
					SendClear();
					btl2Sound.StopBGM();
				}
				break;
			// Waits here until OnFinishaudition_end or OnFinishwork_EndMiniGame sets End.
			case Btl2Step.Send:
				break;
			case Btl2Step.End:
				if(mAuditionSingle){
					SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.minigame_result);
				}
				else{
					SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.battle_result);
				}
				break;
		}

	}
	
	
	/// <summary>
	/// Returns false only on the frame that handles RoundStep.End, which moves the battle on to
	/// Result. Every other step returns true.
	/// </summary>
	bool RoundUpdate()
	{
		bool flag = true;
		switch(roundStep)
		{
			case RoundStep.Start:
				btl2Gobj.RoundStart();
				// Resetting rallyStep here makes every round start from PlayerCheck.
				roundStep = RoundStep.Rally;
				rallyStep = RallyStep.PlayerCheck;
				break;
			case RoundStep.Rally:
				if(!RallyUpdate())
				{
					roundStep = RoundStep.RallyEnd;
				}
				break;
			case RoundStep.RallyEnd:
				roundStep = RoundStep.Result;
				btl2Sys.RoundEnd();
				btl2Gobj.RoundResult();
				break;
			case RoundStep.Result:
				roundStep = RoundStep.End;
				break;
			case RoundStep.End:
				flag = false;
				btl2Gobj.RoundEnd();
				break;
		}
		return flag;
	}
	
	/// <summary>
	/// Returns false when the rally has finished. In single mode this happens immediately from
	/// DrawCheck when the user cannot select a card; otherwise it happens on the End step.
	/// </summary>
	bool RallyUpdate()
	{
		bool flag = true;
		switch(rallyStep)
		{
			case RallyStep.PlayerCheck:
				btl2Gobj.TitleTurnPlayer();
				btl2Sys.TurnChangeRecovery();
				rallyStep = RallyStep.FieldCheck;
				break;
			case RallyStep.FieldCheck:	// フィールドチェック(フィールドカードとアイコンの結果表示)
				// Holds this step, without advancing, until the Btl2Sound fade timer runs out.
				if(btl2Sound.IsActiveFade) return true;
                btl2FieldState.UpdateIcon();
				btl2Gobj.ChainIconSetFieldState();
				rallyStep = RallyStep.judgeActiveCheck;
				btl2Gobj.BurstSceneChangeCheck();
				btl2Sound.ChangePlayBGM();
				break;
			case RallyStep.judgeActiveCheck: // ジャッジ状態の更新
				// In the tutorial, the judge state is refreshed here on every rally pass. Outside
				// the tutorial it is refreshed in DrawCheck instead.
				if(mAuditionTutorial){
					btl2Gobj.JudgeState(btl2Sys.UpdateJudgeState());
				}
				rallyStep = RallyStep.FieldReload;
				break;
			case RallyStep.FieldReload:		// フィールド切り替え(スライドカット)
				btl2Gobj.FieldCardReload();
				rallyStep = RallyStep.DrawCheck;
				break;
			case RallyStep.DrawCheck:		// ドローチェック(ドロー演出)
				btl2Gobj.DrawCard();
				rallyStep = RallyStep.SelectCard;
				// In single mode, the rally ends as soon as the user has no selectable card after
				// the draw.
				if(mAuditionSingle && !btl2Gobj.IsUserCardSelect()){
					rallyStep = RallyStep.End;
					return false;
				}
				// Outside the tutorial, the judge state is updated only when the serving player's
				// PlayLimitNum is above 0.
				if(!mAuditionTutorial && (btl2Sys.PlayerStatus(btl2Sys.ServePlayer).PlayLimitNum > 0)){
					btl2Gobj.JudgeState(btl2Sys.UpdateJudgeState());
				}
				break;
			case RallyStep.SelectCard:		// カード選択待ち
				Btl2System.RallyState next;
				// Polled every frame while waiting. Play starts the card scene, Change restarts
				// from PlayerCheck with the music stopped, End closes the rally, and Wait may let
				// auto or computer play choose a card.
				next = btl2Sys.CheckRallyState();
				if(next == Btl2System.RallyState.Play)
				{
					rallyStep = RallyStep.CardScene;
				}
				else if(next == Btl2System.RallyState.Change)
				{
					rallyStep = RallyStep.PlayerCheck;
					btl2Sound.StopBGM();
				}
				else if(next == Btl2System.RallyState.End)
				{
					rallyStep = RallyStep.End;
				}
				else if(next == Btl2System.RallyState.Wait)
				{
					// On the local serve a card is chosen automatically only when auto play is on.
					// On the opponent's serve, the computer plays only in VsCom mode.
					if(btl2Sys.IsMyServe) PlayAutoCheck();
					else PlayNpcCheck();
				}
				
				break;
			case RallyStep.CardScene:		// カード選択演出
				rallyStep = RallyStep.CardJudgeCheck;
				// The judge outcome is evaluated only while a judge is active, and it is shown
				// before the next step.
				if(btl2Sys.IsJudgeActive){
					if(btl2Sys.CheckJudge()){
						Debug.LogWarning("btl2Sys.CheckJudge() TRUE!");
						btl2Gobj.JudgeResult();
					}
					else{
						Debug.LogWarning("btl2Sys.CheckJudge() FALSE!");
						btl2Gobj.JudgeResultFaield();
					}
				}
				break;
			case RallyStep.CardJudgeCheck:
				rallyStep = RallyStep.CardJudgeScene;
				break;
			case RallyStep.CardJudgeScene:
				// After this step the rally loops back to FieldCheck. The music stops when the
				// serving player's BurstChangeFlag is set, so that ChangePlayBGM can pick a new
				// track on the next pass.
				rallyStep = RallyStep.FieldCheck;	// ここからループ
				if(btl2Sys.PlayerStatus(btl2Sys.ServePlayer).BurstChangeFlag){
					btl2Sound.StopBGM();
				}
				// ワーク書き込み
				btl2FieldState.UpdateWorkJudgeClearCount();
				// 負荷対策
				System.GC.Collect();
				SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear(CacheLevel.Normal);
				break;
			case RallyStep.End:	// 終わり
				flag = false;
				break;
		}

		return flag;
	}
	
	void PlayNpcCheck()
	{
		if(btl2Sys.IsMyServe){
			return;
		}
		if(btl2Sys.btl2Mode != Btl2Mode.VsCom){
			return;
		}
		ComPlay();
	}

	void PlayAutoCheck()
	{
		if(!btl2Sys.IsMyServe){
			return;
		}
		if(!btl2Gobj.AutoPlayOn){
			return;
		}
		ComPlay();
	}
	
	/// <summary>
	/// Asks Btl2System to choose a hand index for the serving player. A result of -1 means no card
	/// is chosen, and the turn is passed instead.
	/// </summary>
	void ComPlay()
	{
		int selIdx = btl2Sys.ComPlay(btl2Sys.ServePlayer);
		if(selIdx == -1){
			TurnChange();
			return;
		}
		PlayCardSelect(btl2Sys.ServePlayer,selIdx);
	}

	/// <summary>
	/// Returns false, and changes nothing, when the scene is busy, when it is not the SelectCard
	/// step, when the judge limits this index, or when Btl2System rejects the play.
	/// </summary>
	public bool PlayCardSelect(Btl2Player player_no,int  idx)
	{
		Debug.Log("CardPlay:"+player_no+" / idx="+idx);

		if(SceneActiveCheck()) return false;

		if((!IsBtlPlay)) return false;
		
		if(!btl2Sys.CheckJudgeCardLimitation(idx)){
			Debug.Log("ジャッジで制限！");
			return false;
		}

		bool flag;
		flag = btl2Sys.CardPlay(player_no,idx);
		
		if(!flag){
			Debug.Log("btl2Sys.CardPlay=false");
			return false;
		}
		
		Debug.Log("CardPlay:"+player_no+" / idx="+idx+"OK");
		// LastRally holds the rally just recorded by CardPlay, so the animation and the sound
		// effect below both reflect this play.
		btl2Gobj.CardPlayStart(btl2Sys.LastRally,idx);
		
		// Only a Win or Lost result plays a sound effect. Any other result plays none.
		if(btl2Sys.LastRally.result == AttrResult.Win){
			KotodamaSound.PlaySE(KotodamaSound.SeList.BtlPlayGood);
		}
		else if(btl2Sys.LastRally.result == AttrResult.Lost){
			KotodamaSound.PlaySE(KotodamaSound.SeList.BtlPlayBad);
		}
		return true;
	}
	
	/// <summary>
	/// Used by ComPlay when no card is chosen, and public for outside callers. It shares
	/// PlayCardSelect's guards and is ignored in single mode.
	/// </summary>
	public void TurnChange()
	{
		Debug.Log("TurnChange");

		if(SceneActiveCheck()) return;

		if((!IsBtlPlay)) return;

		// ジャッジ制限のチェック！
		if(!btl2Sys.CheckJudgeTurnChangeLimitation()){
			Debug.Log("ジャッジで制限！");
			return;
		}

		if(mAuditionSingle){
			Debug.Log("一人用モードならターン終了はない！");
			return;
		}


		// The turn-change reaction starts only when Btl2System.NoPlayCard returns true. Otherwise
		// the call does nothing.
		if(btl2Sys.NoPlayCard())
		{
			Debug.Log("TurnChange OK");
			btl2Gobj.TurnChangeReaction(btl2Sys.ServePlayer,btl2Sys.CheckTurnChangeReactionState());
		}
	}
	
	/// <summary>
	/// Called with true when auto play turns on, which turns off auto sleep. Called with false, it
	/// turns auto sleep back on with an argument of 5.
	/// </summary>
	public void AutoDelegate(bool flag)
	{
		if(flag){
			SingletonMonoBehaviour<Controller>.instance.AutoSleepOff();	// オートがOnならスリープをオフ
		}
		else{
			SingletonMonoBehaviour<Controller>.instance.AutoSleepOn(5);	// 戻す場合はスリープを元に戻す
		}
		Debug.Log("AutoDelegate:"+flag);
	}

	public void ShuffleDelegate()
	{
		// シャッフルボタンが押された！
		Debug.Log("ShuffleDelegate");

		if(SceneActiveCheck()) return;

		if((!IsBtlPlay)) return;

		// シャッフルして手札を生成！
		btl2Sys.UserStatus.ShuffleAndDrawCard();
		// The hand is redrawn from the reshuffled status, and the shuffle button is then disabled.
		btl2Gobj.ReloadCard();
		btl2Gobj.ShuffleBtnDisable();
		Debug.Log("ShuffleDelegate OK");
		
	}
	
	
	public void JudgeInfoDelegate()
	{
		Debug.Log("JudgeInfoDelegate");
		if(SceneActiveCheck()) return;

		if(!IsBtlPlay) return;
		
		if(!btl2Sys.IsJudgeActive) return;

		// ジャッジの内容を表示する！
		btl2Gobj.JudgeInfoDisp();
	}


	public void AuditionGiveUp()
	{
		// シミュレーション中止！
		Debug.Log("AuditionGiveUp");
		// Opens a system window and passes GiveUp as the callback that receives the player's
		// choice.
		btl2Gobj.systemWindowCtrl.SystemWindowOpen(51010100,GiveUp);
	}
	
	/// <summary>
	/// A selection of 0 cancels the give-up. Any other value ends the battle without sending a
	/// result.
	/// </summary>
	void GiveUp(int sel)
	{
		if(sel == 0) return;
		
		// Moving to Send first stops Update from advancing rounds while the cancel request is
		// pending. OnFinishaudition_cancel then leaves the scene.
		battleStep = Btl2Step.Send;
		btl2Gobj.RoundEnd();
		KotodamaHttpAccessor.audition_Cancel(mAudition.id,OnFinishaudition_cancel);
	}
	
	int OnFinishaudition_cancel(HttpRecvData_audition_Cancel recvData)
	{
		Debug.Log("********** OnFinishaudition_cancel **********");
		btl2Sound.StopBGM();
		SingletonMonoBehaviour<GameMain>.instance.toBattle.ReturnScene();
		return 0;
	}
			
	/// <summary>
	/// Posts the battle result once, when no further round remains. Single mode sends the mini-game
	/// result; every other mode sends the audition score, chain, judge and friend-card data.
	/// </summary>
	void SendClear()
	{
		if(mAuditionSingle){
			// 結果作成する！
			HttpSendData_work_EndMiniGame.Result result = btl2Sys.MiniGameResult();
			Debug.Log("ミニゲーム結果："+result);
			KotodamaHttpAccessor.work_EndMiniGame(SingletonMonoBehaviour<GameMain>.instance.toMiniGame.uWork.id,mAuditionId,result,OnFinishwork_EndMiniGame);
		}
		else{
			KotodamaSetting.BattleResult resultNum;
			// A clear counts as Win, and only a win triggers the tutorial step check for battle2.
			if(btl2Sys.CheckAuditionClear){
				resultNum = KotodamaSetting.BattleResult.Win;
				TutorialSystem.TutorialStepUpdateCheck(GameScene.battle2);
			}
			else{
				resultNum = KotodamaSetting.BattleResult.Lose;
			}
			
			// オーディションクリアフラグが立っていたらクリア！
			Card friendCard = UserStatus.GetFriendCard;

			// When there is no friend card, 0 is sent as its id.
			int friendCardId = (friendCard != null) ? friendCard.CardId : 0;

			KotodamaHttpAccessor.audition_End(
				mAuditionId,
				"ho nya ra ra",
				btl2Sys.UserStatus.TotalScore,
				btl2Sys.UserStatus.MaxCardScore,
				btl2Sys.UserStatus.MaxChain,
				(btl2Sys.UserStatus.IsFinishPlay ? 1 : 0),
				btl2Sys.UserStatus.JudgeClearNum,
				UserStatus.GetFriendCardUserId,
				friendCardId,
				btl2Sys.UserStatus.TotalLifeDamage,
				resultNum,
				OnFinishaudition_end
			);			
		}			
		battleStep = Btl2Step.Send;
	}
			
	/// <summary>
	/// Stores the server response for the result scene and sets End, which loads battle_result on
	/// the next frame.
	/// </summary>
	int OnFinishaudition_end(HttpRecvData_audition_End recvData)
	{
		Debug.Log("********** OnFinishaudition_end **********");
		SingletonMonoBehaviour<GameMain>.instance.toBattle.auditionEndResult = recvData;
		battleStep = Btl2Step.End;
		return 0;
	}

	int OnFinishwork_EndMiniGame(HttpRecvData_work_EndMiniGame recvData)
	{
		Debug.Log("********** OnFinishaudition_end **********");
		SingletonMonoBehaviour<GameMain>.instance.toMiniGame.workEndResult = recvData;
		battleStep = Btl2Step.End;
		return 0;
	}
		
	void debugCheck()
	{
	}
	
}
