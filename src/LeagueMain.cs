/*
 * Runs the league scene as a step machine. RequestStep records the wanted step, ends the UI of the
 * current step and plays a sound; UpdateStep, called each frame from Update, starts the new step
 * once LeagueGameObject is no longer busy. Screen steps go through LeagueGameObject, while the
 * SceneChange steps hand the selected audition, enemy id and enemy data to GameMain's transition
 * helpers. Start resumes at MatchCheck when the scene is entered back from the card or room flow
 * and restores that selection; otherwise it begins at Top.
 */
using UnityEngine;
using Kotodama;
using UniLinq;

[RequireComponent(typeof(LeagueGameObject))]
public class LeagueMain : MonoBehaviour
{
	
	/// <summary>
	/// Steps after Ranking leave the screen or the scene; None is what both step fields hold before
	/// the first request.
	/// </summary>
	public enum LeagueStep {
		None,
		Top,
		MatchList,
		MatchCheck,
		Prize,
		Ranking,
		
		SceneChangeEventShop,
		SceneChangeManager,
		SceneChangeCard,
		SceneChangeDeck,
		SceneChangeDress,
		SceneChangeBattle,
		SendHttp,
		
		ScencEnd,
	}

	[HideInInspector]
	public LeagueGameObject leagueGameObject;
	[HideInInspector]public LeagueTop lTop { get; private set; }
	[HideInInspector]public LeagueMatchList lMatchList { get; private set; }
	[HideInInspector]public LeagueMatchCheck lMatchCheck { get; private set; }
	[HideInInspector]public LeaguePrize lPrize { get; private set; }
	[HideInInspector]public LeagueRanking lRanking { get; private set; }

	// 自身のステップ
	private LeagueStep nowStep;
	// リクエストしたステップ
	private LeagueStep requestStep;
	//次のシーン
	private GameScene nextScene;
	//バナー情報
	public m_Audition selectAudition = new m_Audition();
	public int selectEnemyId = 0;
	public bool eventFlg = false;
	public u_LeagueEnemyMinUserDataSet enemyData = null;
	
	/// <summary>
	/// With no player status the component destroys itself before any step component is
	/// initialized, so no step ever runs.
	/// </summary>
	void Awake() {
		// カードが持ってなかったら怪しいユーザーで初期化してないから初期化コードに戻す
		if (Kotodama.KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}else{
			// 声優取得して選択中のカードセットのカードリストをステータスに反映
			Seiyu seiyu = Kotodama.KotodamaCommon.myStatus.GetSeiyu();
		}
		// コンポーネント
		leagueGameObject = GetComponent<LeagueGameObject>();
		lTop = GetComponent<LeagueTop>();
		lMatchList = GetComponent<LeagueMatchList>();
		lMatchCheck = GetComponent<LeagueMatchCheck>();
		lPrize = GetComponent<LeaguePrize>();
		lRanking = GetComponent<LeagueRanking>();
		// Init
		lTop.Init(this);
		lMatchList.Init(this);
		lMatchCheck.Init(this);
		lPrize.Init(this);
		lRanking.Init(this);
	}

	void OnDestroy() {
		Debug.Log("Destroy");
	}
	
	void Start() {
		m_Audition m_audition = null;
		// ボリューム系情報更新
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		// 遷移側情報がセットされているか否か Cardから
		if(SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition) {
			selectAudition = SingletonMonoBehaviour<GameMain>.instance.toCard.mAudition;
			selectEnemyId = SingletonMonoBehaviour<GameMain>.instance.toCard.EnemyId;
			enemyData = SingletonMonoBehaviour<GameMain>.instance.toCard.EnemyData;
			// Clears the transfer data so the next visit starts at Top.
			SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
			// The request only takes effect on a later Update, where UpdateStep calls
			// SetInfomation again when it starts MatchCheck.
			ChangeMatchCheck();
			lMatchCheck.SetInfomation(selectAudition);
		}else if(SingletonMonoBehaviour<GameMain>.instance.toRoom.FromAudition) {
			// Roomから
			selectAudition = SingletonMonoBehaviour<GameMain>.instance.toRoom.mAudition;
			selectEnemyId = SingletonMonoBehaviour<GameMain>.instance.toRoom.EnemyId;
			enemyData = SingletonMonoBehaviour<GameMain>.instance.toRoom.EnemyData;
			SingletonMonoBehaviour<GameMain>.instance.toRoom.Clear();
			ChangeMatchCheck();
			lMatchCheck.SetInfomation(selectAudition);
		}
		else {
			RequestStep(LeagueStep.Top);
		}
	}

	/// <summary>
	/// Step changes wait while the root animator or the system window is active.
	/// </summary>
	void Update() {
		if(leagueGameObject.IsActive == true)
		{
			return;
		}
		UpdateStep();
	}
	
	/// <summary>
	/// ステップ更新
	/// </summary>
	public void UpdateStep() {
		// Applies at most one change per call, and only when the request differs from the current
		// step.
		if(requestStep == nowStep) {
			return;
		}
		nowStep = requestStep;
		switch(nowStep) {
		case LeagueStep.Top:
			// トップ画面を表示
			leagueGameObject.TopStepStart();
			break;
		case LeagueStep.MatchList:
			// マッチリスト
			leagueGameObject.ListStepStart();
			break;
		case LeagueStep.MatchCheck:
			// マッチチェック
			lMatchCheck.SetInfomation(selectAudition);
			// マッチチェック画面を表示
			leagueGameObject.CheckStepStart();
			break;
		case LeagueStep.Prize:
			// 報酬確認
			leagueGameObject.PrizeStepStart();
			break;
		case LeagueStep.Ranking:
			// 順位確認
			leagueGameObject.RankingStepStart();
			break;
		case LeagueStep.SceneChangeEventShop:
			SingletonMonoBehaviour<GameMain>.instance.toShop.League2Shop();
			break;
		case LeagueStep.SceneChangeManager:
			break;
		case LeagueStep.SceneChangeCard:
			break;
		case LeagueStep.SceneChangeDeck:
			// カードオーディション　デッキ編成
			SingletonMonoBehaviour<GameMain>.instance.toCard.League2Card(selectAudition, selectEnemyId, enemyData);
			break;
		case LeagueStep.SceneChangeDress:
			// カードオーディション ドレス編成
			SingletonMonoBehaviour<GameMain>.instance.toRoom.LeagueRoom(selectAudition, selectEnemyId, enemyData);
			break;
		case LeagueStep.SceneChangeBattle:
			// カードオーディション　バトルー直前
			SingletonMonoBehaviour<GameMain>.instance.GetEnemyData(selectEnemyId, () => SingletonMonoBehaviour<GameMain>.instance.toBattle.League2Battle(selectAudition));
			break;
		case LeagueStep.ScencEnd:
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
		}
	}
	
	/// <summary>
	/// ステップ要求
	/// </summary>
	/// <param name="change_step">Change_step.</param>
	public void RequestStep(LeagueStep change_step) {
		// Repeated requests for the same pending step are ignored, so the end call and the sound
		// happen only once.
		if(requestStep == change_step) {
			// 変更の必要なし
			return;
		}
		// Ends the step still on screen, because its replacement only starts on a later Update;
		// steps without a screen have nothing to end.
		requestStep = change_step;
		// 処理中か(ループか)
		// 処理中ならリクエストに値だけいれて変更
		switch(nowStep) {
		case LeagueStep.Top:
			// トップ画面を終了
			leagueGameObject.TopStepEnd();
			break;
		case LeagueStep.MatchList:
			// マッチリスト
			leagueGameObject.ListStepEnd();
			break;
		case LeagueStep.MatchCheck:
			// マッチチェック
			leagueGameObject.CheckStepEnd();
			break;
		case LeagueStep.Prize:
			// 報酬確認
			leagueGameObject.PrizeStepEnd();
			break;
		case LeagueStep.Ranking:
			// 順位確認
			leagueGameObject.RankingStepEnd();
			break;
		}
		//実際にはScencEnd用だけ
		if(requestStep == LeagueStep.ScencEnd){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}else{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}
	
	public void ChangeMatchList() {
		RequestStep(LeagueStep.MatchList);
	}
	public void ChangeMatchCheck(){
		RequestStep(LeagueStep.MatchCheck);
	}
	public void ChangePrize() {
		RequestStep(LeagueStep.Prize);
	}
	public void ChangeRanking() {
		RequestStep(LeagueStep.Ranking);
	}
	public void ChangeEventShop() {
		RequestStep(LeagueStep.SceneChangeEventShop);
	}
	// デッキ編成への遷移
	public void ChangeEditDeck() {
		RequestStep(LeagueStep.SceneChangeDeck);
	}
	// ドレス編成への遷移
	public void ChangeEditDress() {
		RequestStep(LeagueStep.SceneChangeDress);
	}
	// リーグスタート
	public void ChangeBattleStart(){
		SendLeagueStart();
	}

	/// <summary>
	/// Uses the enemy stored by the match list or restored in Start, so enemyData must be set
	/// before the battle starts.
	/// </summary>
	private void SendLeagueStart(){
		Debug.Log("SendAuditionStart:deck_no=" + KotodamaCommon.myCardDeck.NowDeckNo);
		KotodamaHttpAccessor.league_BattleStart(enemyData.u_user.id,
		                                        enemyData.u_user.charaId,OnFinishLeague_start);
	}

	private int OnFinishLeague_start (HttpRecvData_league_BattleStart recvData)
	{
		Debug.Log("********** AFTER **********");
		// On failure no step is requested and the screen stays at MatchCheck.
		if(recvData.r == HttpRecvDataBase.RCode.Success) {
			// シーン遷移開始
			RequestStep(LeagueStep.SceneChangeBattle);
		}
		
		return 0;
	}
	
	// おわり
	void EndWork(GameScene next) {
		// Ignored while busy; otherwise plays the end animation, stores the scene and requests
		// ScencEnd, whose UpdateStep case calls that scene.
		if(leagueGameObject.IsActive == true)
		{
			return;
		}
		leagueGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
		nextScene = next;
		RequestStep(LeagueStep.ScencEnd);
	}
	
	// 「もどる」ボタンがクリックされた .objName 、buttonName：BackButton
	public void BackButtonClick () {	// ボタンにダイレクトにきた
		if(leagueGameObject.IsActive == true)
		{
			return;
		}
		// Top leaves for home, MatchCheck goes back to MatchList, and every other step returns to
		// Top.
		if(nowStep == LeagueStep.Top) {
			// ホーム画面に戻ります。
			EndWork(GameScene.home);
		}
		else if(nowStep == LeagueStep.MatchCheck) {
			RequestStep(LeagueStep.MatchList);
		}else{
			RequestStep(LeagueStep.Top);
		}
	}
	
	// 「ホーム」ボタンがクリックされた .objName 　：Btn_Bar_Home
	public void HomeButtonClick () {
		if(leagueGameObject.IsActive == true)
		{
			return;
		}
		// ホーム画面に戻ります。
		EndWork(GameScene.home);
	}
}
