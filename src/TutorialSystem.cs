/*
 * Drives a step-based tutorial from server master data. The user's saved progress (tutoProgress)
 * is compared with the master end step, and within a step a static sub-step counter advances as
 * tutorial buttons are pressed. Scene code asks SceneStepOpen for a guide window, which picks the
 * row matching scene step, progress and sub-step, fills a paged banner from the text table, and
 * keeps the close button locked until the last page is reached. Closing runs the caller's action
 * and, for the home screen, can advance progress; TutorialStepUpdateCheck holds the per-scene
 * progress transitions. At the step equal to the end step, shown windows are recorded in a local
 * encrypted file so each opens once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// チュートリアルシステム
/// </summary>
public class TutorialSystem : MonoBehaviour {

	//チュートリアルの継続Stepは伸ばさず、サブステップを実装
	private const string CSF_VER = "1";
	/// <summary>
	/// Static, so it is shared by every instance and by the static lookups; SubStepClear resets it
	/// to 0 whenever Update sees the user's progress change.
	/// </summary>
	private static int _subStep;

	/// <summary>
	/// Loaded in Awake and saved on window close and on destroy; it lists the scene steps whose
	/// windows were already shown at the help step.
	/// </summary>
	private TutorialHelp tutoHelp;


	/// <summary>
	/// チュートリアル時のウィンドウのオブジェクト
	/// </summary>
	public GameObject windowObj;

	/// <summary>
	/// システムウィンドウのスクリプト
	/// </summary>
	public SystemWindowController systemWindowCtrl;

	/// <summary>
	/// 閉じた時に実行するアクション
	/// </summary>
	private System.Action userCloseAction;


	/// <summary>
	/// メインウィンドウのスクリプト
	/// </summary>
	public WindowController windowCtrl;

	/// <summary>
	/// OK押して下に出てくるインフォメーション
	/// </summary>
	public ScrollBanner scrBanner;

	/// <summary>
	/// タイトルのラベル
	/// </summary>
	public UiLabelTextId titleLabel;

	/// <summary>
	/// 現在のチュートリアル
	/// </summary>
	private int now_tutorial_step;
	/// <summary>
	/// 開いたウィンドウのターゲット
	/// </summary>
	private GameSceneStep open_tutorial_window_step;



	/// <summary>
	/// チュートリアル番号を返す
	/// </summary>
	public static int TutorialLessonId
	{
		get {
			if( !InitializeMain.IsInit ) return 0;
			return KotodamaDataManager.m_general.tutoLessonId;
		}
	}

	/// <summary>
	/// チュートリアルの区切りとなる場所
	/// </summary>
	private static int endTutorialStep
	{
		get {
			if( !InitializeMain.IsInit ) return 0;
			return KotodamaDataManager.m_general.tutoEndProgNo;
		}
	}

	/// <summary>
	/// ユーザー情報のチュートリアル進行
	/// </summary>
	private static int _tutorialStep
	{
		get {
			if( !InitializeMain.IsInit ) return 0;
			if (KotodamaDataManager.u_user != null) return KotodamaDataManager.u_user.tutoProgress;
			return 0;
		}
	}

	/// <summary>
	/// チュートリアルフラグ
	/// true:チュートリアル中
	/// false:通常振る舞い
	/// </summary>
	public static bool TutorialFlag {
		get {
			// True while the user's progress is below the master end step; before initialization
			// both sides read 0, so it is false.
			return ( _tutorialStep < endTutorialStep );
		}
	}

	/// <summary>
	/// チュートリアル進行
	/// </summary>
	public static int TutorialStep {
		get {
			return _tutorialStep;
		}
	}

	/// <summary>
	/// サブステップ
	/// </summary>
	public static int SubStep {
		get {
			return _subStep;
		}
	}

	/// <summary>
	/// ヘルプウィンドウ表示するステップかどうか
	/// </summary>
	public static bool IsHelpWindowStep
	{
		get {
			// True only when progress equals the end step exactly; before initialization both
			// sides read 0, so this reads true then.
			if( TutorialStep == endTutorialStep ) return true;
			return false;
		}
	}


	/// <summary>
	/// ボタンコントロールデータリスト取得
	/// </summary>
	public static List<m_TutorialButtonControl> mTutorialButtonControl { get { return KotodamaDataManager.getMst<m_TutorialButtonControl>(); } }
	/// <summary>
	/// ウィンドウコントロールデータリスト取得
	/// </summary>
	public static List<m_TutorialWindowControl> mTutorialWindowControl { get { return KotodamaDataManager.getMst<m_TutorialWindowControl>(); } }

	/// <summary>
	/// ボタン方向データ取得
	/// btn_name,sys_nameのチュートリアルデータを取得
	/// </summary>
	public static m_TutorialButtonControl ButtonControl(string btn_name) {

		Debug.Log ("btn_name" + btn_name );

		// Rows must match both the button name and the current progress. Among them, the first in
		// list order whose subStep equals the current sub-step, or is 9999 (which matches at any
		// sub-step), is returned, else null.
		var list = mTutorialButtonControl.Where(p=>p.btnName.CompareTo(btn_name)==0 && p.tutorialStep==TutorialStep).ToList();
		foreach (var mtb in list) {
			Debug.LogWarning (btn_name+ "mtb.subStep=" + mtb.subStep );
			if (mtb.subStep == SubStep || mtb.subStep==9999 ) {
				return mtb;
			}
		}
		return null;
	}

	/// <summary>
	/// ゲームステップとウィンドウコントループロパティの紐付け
	/// </summary>
	/// <returns>The dic.</returns>
	/// <param name="scene_step">Scene step.</param>
	public static m_TutorialWindowControl WindowControl(GameSceneStep scene_step )
	{
		// Requires an exact match on scene step, progress and sub-step; null means no row exists,
		// and SceneStepOpen then opens nothing.
		return mTutorialWindowControl.Where(p=>p.sceneStep == (int)scene_step && p.tutorialStep == TutorialStep && p.subStep == SubStep).FirstOrDefault();
	}


	/// <summary>
	/// ログインボナスが出てもいいかどうか
	/// それが次のチュートリアルの条件
	/// </summary>
	/// <value><c>true</c> if this instance is login bonus; otherwise, <c>false</c>.</value>
	public static bool LoginBonusCheck {
		get {
			// TutorialFlag already means progress is below the end step, so the next line then
			// always yields false; the result is true exactly when the tutorial is over.
			if (!TutorialFlag) return true;
			return TutorialStep < endTutorialStep ? false : true;
		}
	}


	//-----------------------------------------//
	//サブステップの制御
	private static string _last_touch_name = string.Empty;	//釣りの連打対策
	/// <summary>
	/// サブステップを進める
	/// </summary>
	public static void SubStepAdd(string btn_name) {

		//連打を止める
		if (btn_name.CompareTo(_last_touch_name) == 0) {
			// The same button name twice in a row is ignored, so repeated taps advance the
			// sub-step only once; a different name, or SubStepClear, must come in between.
			Debug.LogWarning(btn_name+"連打！戻し");
			return;
		}
		_last_touch_name = btn_name;


		_subStep++;
	}


	/// <summary>
	/// サブステップをクリア
	/// </summary>
	public static void SubStepClear() {
		// Clearing the last name too lets the first button of the next step count even if it
		// shares a name with the last one pressed.
		_subStep = 0;
		_last_touch_name = string.Empty;
	}
	//-----------------------------------------//



	//-----------------------------------------//
	//TutorialHelpのローカル制御
	private void LoadTutorialLocal()
	{
		// When the read returns null, a fresh empty record is used; either way StartSystem clears
		// the dirty flag, so only windows shown in this session cause a write.
		tutoHelp = KotodamaFileManager.readEncFile<TutorialHelp> ("data", "tutorialHelp1");
		if (tutoHelp == null) {
			tutoHelp = new TutorialHelp ();
		} else {
			tutoHelp.DumpLog ();
		}
		tutoHelp.StartSystem ();
	}

	/// <summary>
	/// TutorialHelpのローカル保存
	/// </summary>
	private void SaveTutorialLocal()
	{
		// Writes only when UpdateContains added a scene step since loading.
		if (tutoHelp.isUpdate) {
			KotodamaFileManager.writeEncFile (tutoHelp, "data", "tutorialHelp1");
		}
	}
	//-----------------------------------------//

	/// <summary>
	/// ウィンドウオープンフラグ
	/// </summary>
	public static bool IsWindowOpen{ get; private set; }



	void Awake()
	{
		LoadTutorialLocal ();
	}

	void Start()
	{
	}

	private void OnDestroy()
	{
		SaveTutorialLocal ();
		Debug.Log ("Destroy");
	}

	/// <summary>
	/// 初期化がオオオオオオオオオオオ
	/// 指図！サーバ初期化が終わるまでタップがきつそうなのです！
	/// </summary>
	void Update () {


		//初期化完了してない＞＞＞帰れ！
		if( !InitializeMain.IsInit ) return;
		// Nothing runs until initialization is done and the registration file exists.
		if( !KotodamaFileManager.fileExists( "data", "registerdiddata") ) return;

		//情報が古いなら、サブスッテプクリアもやる
		if( now_tutorial_step != TutorialStep ) {
			// Any change of saved progress, including the first frame where it differs from the
			// initial 0, starts the new step at sub-step 0.
			now_tutorial_step = TutorialStep;
			SubStepClear();
		}

		// Runs every frame so the close button unlocks as soon as the banner reaches its last
		// page.
		BannerCheck();
	}



	/// <summary>
	/// シーン・ステップによるウィンドウ遷移
	/// </summary>
	/// <param name="scene_step">Scene step.</param>
	public void SceneStepOpen( GameSceneStep scene_step, System.Action close_action=null )
	{
		// Calls made while a window is open are dropped, not queued; at the help step, scene steps
		// already in tutoHelp are skipped.
		Debug.Log("TutorialSystem.SceneStepOpen:"+scene_step);

		//すでにウィンドウが開いているか
		if( IsWindowOpen ) return;
		//初回のHELPStepで呼び出したGameSceneStepが既出か
		if( IsHelpWindowStep && tutoHelp.CheckContains( scene_step ) ){
			Debug.Log("TutorialSystemHelp.既出:");
			return;
		}


		var window_data = WindowControl( scene_step );	//指定下のStepのウィンドウデータを抜き出し
		if (window_data != null) {
			//開いたら処理を追加
			open_tutorial_window_step = scene_step;
			WindowOpen( window_data.textId,close_action );
			// Recorded only after a window actually opened, so scene steps with no window row are
			// never marked as shown; the record is written on close or destroy.
			if (IsHelpWindowStep) {
				tutoHelp.UpdateContains( scene_step );
			}
		}
	}

	/// <summary>
	/// ウィンドウにバナーデータ適切に渡す
	/// </summary>
	public static void WindowBannerSet(ScrollBanner banner,int text_id)
	{
		// Text rows start at index 2 because row 1 is the window title (see WindowOpen). Rows are
		// read up to, but not including, text_max and stop at the first empty one; e.g. text_max 5
		// with rows 2–4 filled gives three pages.
		List<string> text_list = new List<string>();
		var text_max = SingletonMonoBehaviour<AllCsvList>.instance.GetTextNoMax ( text_id );
		for (var i = 2; i < text_max; i++) {
			var text = SingletonMonoBehaviour<AllCsvList>.instance.GetText (text_id, i);
			if (text.Length == 0)
				break;

			text_list.Add (text);
		}

		if (text_list.Count == 0){
			text_list.Add("TODO:テキストがありませんでしたでござる　の巻");
		}

		// The banner is sized to the text count first, so the item list read back lines up with
		// text_list by index; each item also gets its row number i+2.
		banner.SetBannerList (text_list.Count);
		var obj_list = banner.GetBannerItemObjects ();
		for (var i = 0; i < obj_list.Count; i++) {
			TutorialBannerItem tut_ban = obj_list [i].GetComponent<TutorialBannerItem>();
			tut_ban.SetItem ( text_list[i],text_id,(i+2) );
		}

	}

	/// <summary>
	/// 定型ウィンドウ開け
	/// </summary>
	public void WindowOpen( int text_id, System.Action close_action )
	{
		Debug.Log ("WindowOpen2( int text_id, Action<int> closeAction )");
		windowObj.SetActive (true);

		//タイトル表示
		titleLabel.SetText ( text_id, 1 );

		//アクションを紐付け
		userCloseAction = close_action;

		windowCtrl.OpenSE = KotodamaSound.SeList.None;
		windowCtrl.Open ();				//メインウィンドウ開け
		// Each open reassigns this callback, so the close of this window is handled by
		// WindowStateChange.
		windowCtrl.WindowStateChange = (System.Action<WindowController.WindowState>)((WindowController.WindowState state) => WindowStateChange (state));

		//バナー登録
		WindowBannerSet( scrBanner,text_id );
		// With more than one page the close button starts disabled; BannerCheck re-enables it once
		// the last page is shown.
		if(scrBanner.GetBannerItemObjects().Count > 1 ) {
			windowCtrl.closeButton.isEnabled=false;
		}

		scrBanner.ResetPage ();	//スクロールバーをデフォにセット
		// Set last, after the banner is built; SceneStepOpen refuses new windows until
		// WindowStateChange clears it.
		IsWindowOpen = true;	//ウィンドウ開けフラグは今開けたぜ！
	}

	/// <summary>
	/// ウィンドウステータス切り替え
	/// </summary>
	private void WindowStateChange( WindowController.WindowState state )
	{
		Debug.Log ("WindowStateChange=" + state);
		// Only the Close state, reached after its animation, tears the window down; other states
		// are just logged.
		if (state == WindowController.WindowState.Close) {
			//CLOSEアニメーション終了！
			scrBanner.ClearBannerList ();
			// The caller's action runs before IsWindowOpen is cleared, so a SceneStepOpen call
			// from inside it is still refused. The home progress check follows only a window
			// opened for HomeTop.
			windowObj.SetActive (false);
			//アクションを発火
			if (userCloseAction != null) userCloseAction ();
			//チュートリアルステップを更新比較して次のステップに進める
			if(open_tutorial_window_step==GameSceneStep.HomeTop) TutorialStepUpdateCheck (GameScene.home);
			//ウィンドウフラグ開けた権限を剥奪
			SaveTutorialLocal ();//Save
			IsWindowOpen = false;
		}
	}

	/// <summary>
	/// 次のバナーが出っぱならCLOSE押せる
	/// </summary>
	private void BannerCheck()
	{
		if (!windowObj.activeSelf) return;
		if (windowCtrl.closeButton.isEnabled) return;
		// The last page index is count − 1; e.g. with three pages, reaching page 2 unlocks close.
		if (scrBanner.NowBannerIdx == scrBanner.GetBannerItemObjects ().Count - 1) {
			Debug.Log ("BannerCheck!true");
			windowCtrl.closeButton.isEnabled = true;
		}
	}

	/// <summary>
	/// システムアラートウィンドウ表示
	/// </summary>
	/// <param name="end_action">Action.</param>
	/// <param name="text_id">Text Identifier.</param>
	public void SystemWindowOpen( int text_id, System.Action<int> end_action )
	{
		windowObj.SetActive (true);
		// The tutorial root object is activated so the system window can show even with no guide
		// window open; its close callback hands off to sysWinClose.
		systemWindowCtrl.SystemWindowOpen ( text_id, (int prm) => { StartCoroutine( sysWinClose(prm,end_action)); } );
	}


	/// <summary>
	/// システムウィンドウを閉じる
	/// </summary>
	/// <returns>The window close.</returns>
	private IEnumerator sysWinClose( int prm, System.Action<int> end_action )
	{
		// Waits frame by frame until the system window reports inactive, so end_action runs only
		// after it has fully closed.
		while (systemWindowCtrl.IsActive) {
			yield return 0;
		}

		// Sets the root's visibility by whether a guide window is still open, then passes the
		// pressed-button value on.
		windowObj.SetActive (IsWindowOpen);
		if( end_action != null ) end_action( prm );	//完了アクションの実行

	}

	/// <summary>
	/// システムウィンドウを閉じる
	/// </summary>
	/// <param name="prm">Prm.</param>
	public void SystemWindowBackKey( System.Action<int> end_action )
	{
		// Same flow as SystemWindowOpen, but the four texts come from rows 1–4 of text id 601 in
		// the HTTP text table.
		windowObj.SetActive (true);
		systemWindowCtrl.SystemWindowOpen ( Kotodama.KotodamaCommon.uiHttpAccess.GetText ( 601,1 ),
			Kotodama.KotodamaCommon.uiHttpAccess.GetText ( 601,2 ),
			Kotodama.KotodamaCommon.uiHttpAccess.GetText ( 601,3 ),
			Kotodama.KotodamaCommon.uiHttpAccess.GetText ( 601,4 ),
			(int prm) => { StartCoroutine( sysWinClose(prm,end_action)); } );
	}


	//-----------------------------------------//
	/// <summary>
	/// チュートリアルステップ更新確認　定位置指定で呼び出し
	/// </summary>
	public static void TutorialStepUpdateCheck ( GameScene scene ) {

		// Outside the tutorial nothing changes. Progress moves as scenes finish: adv 0→30, battle2
		// 30→40, gacha 40→50, card_general 50→60, battle2 60→70, adv 70→80, oshigoto 80→90, and
		// home at 90 jumps to the end step. Unlisted scenes, or a scene reached at another step,
		// leave tgt_step at -1.
		if (!TutorialFlag)
			return;

		//常に新しいチュートリアルステップを見れる
		int tgt_step = -1;
		switch (scene) {
		case GameScene.home:
			//次のチュートリアル処理は、カードゲット確認から
			if (TutorialStep == 90) {
				//新ステップ登録
				KotodamaHttpAccessor.setTutoProgress (endTutorialStep); 
				// Only this final step is sent to the server at once, and its callback opens the
				// login bonus scene; the other transitions only stage the value with
				// setTutoProgress.
				KotodamaHttpAccessor.data_UpdateTutoProgress (OnFinishddata_SendTutorialProgress);
			}
			break;
		case GameScene.room:
			break;
		case GameScene.card_general:
			if (TutorialStep == 50)
				tgt_step = 60;
			break;
		case GameScene.shop:
			break;
		case GameScene.oshigoto:
			//次のチュートリアル処理は、カードゲット確認から
			if (TutorialStep == 80)
				tgt_step = 90;
			break;
		case GameScene.gacha:
			//ガチャで引いて、チームにセット後
			if (TutorialStep == 40)
				tgt_step = 50;
			break;
		case GameScene.option:
			break;
		case GameScene.story:
			break;
		case GameScene.adv:
			//チュートリアル１前にADVを見る
			if (TutorialStep == 0)
				tgt_step = 30;
			//最後の挨拶が終わったら、ガチャでなくオシゴトに飛んでもらえないかい？
			if (TutorialStep == 70)
				tgt_step = 80;
			break;
		case GameScene.audition:
			break;
		case GameScene.battle_title:
			break;
		case GameScene.battle2:
			//初回のオーディションが終わったら
			if (TutorialStep == 30)
				tgt_step = 40;
			//最後のオーディションで勝利したら
			if (TutorialStep == 60)
				tgt_step = 70;
			break;

		case GameScene.create_user:
			break;
		}

		Debug.Log ("TutorialStepUpdateCheck:" + tgt_step);

		//新しいチュートリアルがあれば、追記
		if (tgt_step != -1) {
		//事前に sendProgにステップを登録
		KotodamaHttpAccessor.setTutoProgress (tgt_step); 
		//あとは勝手に保存で更新される
		}
	}

	/// <summary>
	/// 最終チュートリアルで呼び出されたとき
	/// </summary>
	/// <returns>The finishddata_ send tutorial progress.</returns>
	/// <param name="recvData">Receive data.</param>
	private static int OnFinishddata_SendTutorialProgress(HttpRecvData_data_UpdateTutoProgress recvData)
	{
		// Runs after the final progress upload completes.
		SingletonMonoBehaviour<GameMain> .instance.CallSceneLoginBonus();
		return 0;
	}
	//-----------------------------------------//


	//-----------------------------------------//
	//チュートリアルヘルプ
	//-----------------------------------------//
	public class TutorialHelp 
	{
		public bool ShowHelpFlag;
		/// <summary>
		/// Dirty flag: set by UpdateContains, cleared by StartSystem, checked by SaveTutorialLocal.
		/// </summary>
		public bool isUpdate;

		/// <summary>
		/// Holds each recorded scene step once, because UpdateContains checks before adding.
		/// </summary>
		public List<GameSceneStepWork> sceneStepList = new List<GameSceneStepWork>();

		public TutorialHelp()
		{
		}

		public void StartSystem()
		{
			isUpdate = false;
		}
		//既出チェック
		public bool CheckContains( GameSceneStep scene_step )
		{

			// Linear scan; the list grows by at most one entry per distinct scene step.
			foreach( var gss in sceneStepList ) {
				if (gss.IsSceneStep (scene_step))
					return true;
			}
			return false;
		}
		//既出登録
		public void UpdateContains( GameSceneStep scene_step )
		{
			if (!CheckContains (scene_step)) {
				sceneStepList.Add (new GameSceneStepWork (scene_step));
				isUpdate = true;
			}
		}

		public void DumpLog () 
		{
			foreach( var gss in sceneStepList ) {
				Debug.Log("DumpLog:gss="+gss.sceneStep);
			}
		}
		public class GameSceneStepWork
		{
			/// <summary>
			/// Stored as an int and compared against the enum's int value by IsSceneStep.
			/// </summary>
			public int sceneStep;

			public GameSceneStepWork () 
			{
			}
			public GameSceneStepWork(GameSceneStep tgt_step) {
				sceneStep = (int)tgt_step; 
			}
			public bool IsSceneStep( GameSceneStep tgt_step ) {
				return ( sceneStep == (int)tgt_step );
			}
		}
	}
}
