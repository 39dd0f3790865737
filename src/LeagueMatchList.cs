/*
 * Shows the league opponent list. StartStep reads the cached enemy records, builds one scroll item
 * per record, and gives each item its record plus ChangeStep as a selection callback. When an item
 * reports a choice, ChangeStep tells the shared LeagueMain to move to the match-check step. It
 * then stores the picked record and its user id on LeagueMain. Init must have run with a
 * LeagueMain before any item callback fires, and EndStep only raises the animator's end flag.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class LeagueMatchList : MonoBehaviour
{
	//-------------------------------------------------------------
	//
	//	定数
	//
	//-------------------------------------------------------------

	// ステップ
	private const string STEP_INT = "Step_int";
	// ステップ（リストが引っ張られている状態）
	private const string END_BOOL = "End_bool";



	//-------------------------------------------------------------
	//
	//	Inspector
	//
	//-------------------------------------------------------------

	// アニメーション
	public AnimatorPlayController listAnimCtrl;
	// スクロールビュー
	public ScrollViewItemControll listScrollView;


	//-------------------------------------------------------------
	//
	//	メンバ変数
	//
	//-------------------------------------------------------------

	// この背景モジュールを初期化が完了してるか？
	private bool isInit;
	// リーグメイン
	private LeagueMain leagueMain;



	//-------------------------------------------------------------
	//
	//	メンバ関数
	//
	//-------------------------------------------------------------

	/// <summary>初期化処理</summary>
	/// <param name="">リーグメイン</param>
	public void Init(LeagueMain l_main)
	{
		// Only the first call takes effect, so a later call with a different LeagueMain is
		// ignored.
		if (isInit == true) { return; }
		isInit = true;

		// 不具合防止でnullでも渡してもらってよい
		leagueMain = l_main;
	}

	/// <summary>出動開始</summary>
	public void StartStep()
	{
		// ステップを変更
		listAnimCtrl.SetBool(END_BOOL, false);

		// The list is read from the local user data cache rather than requested here, and its
		// order decides which record each scroll item receives.
		List<u_LeagueEnemyMinUserDataSet> u_league_enemy_list = KotodamaDataManager.getUser<u_LeagueEnemyMinUserDataSet>();

		// リストの設定
		listScrollView.CreateScrollViewItem("LeagueList", u_league_enemy_list.Count, null);
		// リストの表示 引数は演出イベントさせたい処理
		listScrollView.ItemIn();

		// リストのアイテム格納用
		List<GameObject> lItemObg = listScrollView.ItemList;

		// The items were created with the enemy list's count, so item i pairs with record i; for
		// example, 3 enemies give 3 items holding records 0, 1 and 2.
		for (int i = 0; i < lItemObg.Count; i++)
		{
			GameObject item = lItemObg[i];
			LeagueComponent script = item.GetComponent<LeagueComponent>();

			script.SetUserData(u_league_enemy_list[i]);
			// Passing ChangeStep lets each item report its own record back to this class when it
			// is chosen.
			script.Init(ChangeStep);
		}
	}

	/// <summary>退場</summary>
	public void EndStep()
	{
		// ステップを変更
		listAnimCtrl.SetBool(END_BOOL, true);
	}

	/// <summary>
	/// Selection callback handed to every list item; it dereferences leagueMain, so Init must have
	/// stored a non-null LeagueMain before any item is chosen.
	/// </summary>
	void ChangeStep(u_LeagueEnemyMinUserDataSet _enemyData)
	{
		// A null selection leaves leagueMain untouched, with no step change and no stored enemy.
		if (_enemyData == null)
		{
			return;
		}

		// リーグメインの対戦ステップに飛ばす
		leagueMain.ChangeMatchCheck();

		// アイテムの中身のユーザデータの全てを引数に持たせている
		leagueMain.enemyData = _enemyData;

		// 敵のid どうやって対戦確認画面まで引数として持たせているかを確認する用
		leagueMain.selectEnemyId = _enemyData.u_user.id;
	}


	//-------------------------------------------------------------
	//
	//	Unity描画イベント関数
	//
	//-------------------------------------------------------------

	/// <summary>Start</summary>
	void Start()
	{

	}

	/// <summary>Update</summary>
	void Update()
	{

	}
} // class LeagueMatchList : MonoBehaviour
