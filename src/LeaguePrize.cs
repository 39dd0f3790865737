/*
 * Drives the league prize screen, which switches its scroll list between three reward listings.
 * These are rank rewards (Step_int 1), ranking rewards (Step_int 2) and event score rewards (also
 * Step_int 1). Each listing sets the animator step, rebuilds the scroll view with five items of a
 * named prefab, plays the item-in effect and tells every item which reward block to show. Awake
 * wires the ranking and score buttons to two of these listings. StartStep clears the end flag and
 * opens the rank listing by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaguePrize : MonoBehaviour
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
   // イベント開始
	private const string EVENT_BOOL = "Event_bool";

	//-------------------------------------------------------------
	//
	//	Inspector
	//
	//-------------------------------------------------------------

	// アニメーション
	public AnimatorPlayController prizeAnimCtrl;
	// スクロールビュー
	public ScrollViewItemControll prizeScrollView;
    // ランキング報酬遷移ボタン
    public UIButton rankingButton;
    // ランク報酬遷移ボタン
    public UIButton scoreButton;

	// 自分のランキングPT報酬のPT
	public UiLabelTextId rankPtLabel;
	// 自分のランキングPT報酬のランク
	public UiLabelTextId rankLabel;

    // 自分のランキング始点報酬のポイント
    public UiLabelTextId eventScoreLabel;
    // 自分のランキング始点報酬のランク
    public UiLabelTextId eventRankLabel;

	//----------リーグ段位---------
	//アイアン
	public GameObject objClass01;

	//ブロンズ
	public GameObject objClass02;

	//シルバー
	public GameObject objClass03;


	//-------------------------------------------------------------
	//
	//	メンバ変数
	//
	//-------------------------------------------------------------
	
	// 初期化が完了しているか？
	private bool isInit;
	// リーグメイン
	private LeagueMain leagueMain;



	//-------------------------------------------------------------
	//
	//	メンバ関数
	//
	//-------------------------------------------------------------
    void Awake()
    {
        // Handlers are registered in Awake, before Init, so the buttons respond whether or not
        // Init has run; each Awake adds one more delegate per button.
        EventDelegate.Add(rankingButton.onClick, RankingPrizeStep);
        EventDelegate.Add(scoreButton.onClick, ScorePrizeStep);
    }

    /// <summary>初期化処理</summary>
	/// <param name="">リーグメイン</param>
	public void Init(LeagueMain l_main)
	{
		// Only the first call takes effect; later calls keep the LeagueMain stored first.
		if (isInit == true) { return; }
		isInit = true;

		// 不具合防止でnullでも渡してもらってよい
		leagueMain = l_main;
	}

	/// <summary>出動開始</summary>
	public void StartStep()
	{
		// ステップを変更
		prizeAnimCtrl.SetBool(END_BOOL, false);
        //　ランク報酬の演出
        ScorePrizeStep();
	}

	/// <summary>退場</summary>
	public void EndStep()
	{
		// ステップを変更
		prizeAnimCtrl.SetBool(END_BOOL, true);
	}

    /// <summary>ランキング報酬の演出</summary>
    public void RankingPrizeStep()
    {
        // ステップを変更
        prizeAnimCtrl.SetInteger(STEP_INT, 2);

        // リストの設定
        prizeScrollView.CreateScrollViewItem("LeagueRunkingPrize",5, null);
        // リストの表示 引数は演出イベントさせたい処理
        prizeScrollView.ItemIn();

        // リストのアイテム格納用
        List<GameObject> lItemObg = prizeScrollView.ItemList;

        // The item count is the fixed five passed to CreateScrollViewItem above, not a count taken
        // from any data.
        for (int i = 0; i < lItemObg.Count; i++)
        {
            GameObject item = lItemObg[i];
            LeaguePrizeList script = item.GetComponent<LeaguePrizeList>();
            // A missing LeaguePrizeList ends the whole method at that item, so items after it keep
            // whatever block they showed before.
            if (script == null) { return; }
            script.SetRanking();
        }
    }

    /// <summary>ランク報酬の演出</summary>
    public void ScorePrizeStep()
    {
        // ステップを変更
        prizeAnimCtrl.SetInteger(STEP_INT, 1);

        // リストの設定
        prizeScrollView.CreateScrollViewItem("LeagueRunkPrize",5, null);
        // リストの表示 引数は演出イベントさせたい処理
        prizeScrollView.ItemIn();

        // リストのアイテム格納用
        List<GameObject> lItemObg = prizeScrollView.ItemList;

        // Same walk as the ranking listing, but SetRank also shows the first class badge on every
        // item it reaches.
        for (int i = 0; i < lItemObg.Count; i++)
        {
            GameObject item = lItemObg[i];
            LeaguePrizeList script = item.GetComponent<LeaguePrizeList>();
            // As above, an item without LeaguePrizeList stops the loop, and the remaining items
            // are not switched.
            if (script == null) { return; }
            script.SetRank();
        }
    }

    /// <summary>イベント始点報酬の演出</summary>
    public void EventScorePrizeStep()
    {
        // ステップを変更
        prizeAnimCtrl.SetInteger(STEP_INT, 1);

        // リストの設定
        prizeScrollView.CreateScrollViewItem("LeagueEventScorePrize",5, null);
        // リストの表示 引数は演出イベントさせたい処理
        prizeScrollView.ItemIn();

        // リストのアイテム格納用
        List<GameObject> lItemObg = prizeScrollView.ItemList;

        // This listing reuses Step_int 1 from the rank listing, so the animator step is the same
        // for both; only the prefab name and the block each item shows differ.
        for (int i = 0; i < lItemObg.Count; i++)
        {
            GameObject item = lItemObg[i];
            LeaguePrizeList script = item.GetComponent<LeaguePrizeList>();
            if (script == null) { return; }
            script.SetEventScore();
        }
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
} // class LeaguePrize : MonoBehaviour
