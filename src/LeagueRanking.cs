/*
 * Runs the league ranking screen, which lists either the player's own ranking view (step 1,
 * myRankFlg true) or the top rankers (step 2, myRankFlg false). StartStep copies the event flag
 * from the shared LeagueMain into eventFlg and into the animator, then opens the player's view.
 * The two buttons wired in Awake switch between the views. Each switch sets the step, records
 * myRankFlg and requests league_Ranking, and OnFinishleague_Ranking builds the scroll list from
 * the response with one item per entry. Init must run with a non-null LeagueMain before StartStep.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class LeagueRanking : MonoBehaviour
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
    public AnimatorPlayController rankingAnimCtrl;
    // スクロールビュー
    public ScrollViewItemControll rankingScrollView;
    // マイランキングの遷移ボタン
    public UIButton myRankButton;
    // ナンバー1ランキングの遷移ボタン
    public UIButton topRankerButton;

    // 通常リーグ時の自分のランキングPT
    public UiLabelTextId rankPtLabel;
    // 通常リーグ時の自分のランキング
    public UiLabelTextId rankLabel;

    // イベントリーグ時の自分のランキング始点
    public UiLabelTextId eventScoreLabel;
    // イベントリーグ時の自分のランキング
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
    // mylRankFlgパラメータ
    private bool myRankFlg = false;
    // eventLRankFlgパラメータ
    private bool eventFlg = false;

    //-------------------------------------------------------------
    //
    //	メンバ関数
    //
    //-------------------------------------------------------------
    void Awake()
    {
        // The buttons use the eventFlg last copied in StartStep; before StartStep has run it is
        // still false.
        EventDelegate.Add(myRankButton.onClick, MyRankStep);
        EventDelegate.Add(topRankerButton.onClick, TopRankerStep);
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
        rankingAnimCtrl.SetBool(END_BOOL, false);
        //リーグ取得フラグをLeagueTopから
        eventFlg = leagueMain.eventFlg;
        // Event_bool is set on both branches, so each start makes the animator match the flag read
        // from LeagueMain.
        if (eventFlg)
        {
            rankingAnimCtrl.SetBool(EVENT_BOOL, true);
        }
        else
        {
            rankingAnimCtrl.SetBool(EVENT_BOOL, false);
        }

        // Every opening starts on the player's own ranking view.
        MyRankStep();
    }

    /// <summary>退場</summary>
    public void EndStep()
    {
        // ステップを変更
        rankingAnimCtrl.SetBool(END_BOOL, true);
    }

    /// <summary>大会終了後のマイランキング演出</summary>
    public void MyRankStep()
    {
        // ステップを変更
        rankingAnimCtrl.SetInteger(STEP_INT, 1);
        // The flag is stored in a field because the callback reads the field, not the value sent
        // with the request, to choose the list prefab.
        myRankFlg = true;
        LeagueHttpAccessor.league_Ranking(eventFlg, myRankFlg, OnFinishleague_Ranking);
    }

    /// <summary>大会終了後のトップランキング演出</summary>
    public void TopRankerStep()
    {
        // ステップを変更
        rankingAnimCtrl.SetInteger(STEP_INT, 2);
        myRankFlg = false;
        LeagueHttpAccessor.league_Ranking(eventFlg, myRankFlg, OnFinishleague_Ranking);
    }


    private int OnFinishleague_Ranking(HttpRecvData_league_Ranking recvData)
    {
        // OutOfPeriod takes no action, so no list is built and only the log line below runs.
        if (recvData.r == HttpRecvDataBase.RCode.OutOfPeriod)
        {
        }
        else
            if (recvData.r == HttpRecvData_league_Ranking.RCode.OK)
        {
            // On OK, a null array also skips building the list.
            if (recvData.u_leagueRankingMinUserDataSetArr != null)
            {
                if (myRankFlg == true)
                {
                       // Both prefab branches size the list to the array length, so item i in the
                       // loop below receives entry i.
                       rankingScrollView.CreateScrollViewItem("LeagueMyRank",recvData.u_leagueRankingMinUserDataSetArr.Count , null);
                }
                else
                {
                    rankingScrollView.CreateScrollViewItem("LeagueTopRanker", recvData.u_leagueRankingMinUserDataSetArr.Count , null);
                }
                // リストの表示 引数は演出イベントさせたい処理
                rankingScrollView.ItemIn();

                // リストのアイテム格納用
                List<GameObject> lItemObg = rankingScrollView.ItemList;

                for (int i = 0; i < lItemObg.Count; i++)
                {
                    GameObject item = lItemObg[i];
                    // No null check is made, so both the LeagueMyRank and LeagueTopRanker prefabs
                    // must carry a LeagueComponent.
                    LeagueComponent script = item.GetComponent<LeagueComponent>();
                    script.SetUserData(recvData.u_leagueRankingMinUserDataSetArr[i]);
                }
            }
        }
        // The response is logged as JSON for every result code.
        UnityEngine.Debug.Log(LitJson.JsonMapper.ToJson(recvData));

        // The value returned is 0 on every path.
        return 0;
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
} // class LeagueRanking : MonoBehaviour
