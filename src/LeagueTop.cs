/*
 * Runs the league top screen, which shows either a normal-league panel or an event-league panel.
 * Init stores the shared LeagueMain and wires the buttons. The change buttons switch panels here,
 * while the others call LeagueMain's screen changes or open the rule page. StartStep requests
 * league_Top, and on an OK response the callback fills the normal rank and points. It then looks
 * for a master event whose time window contains now and, if there is one, fills the event rank,
 * score and ticket count. Only the first OK response picks the panel from whether an event is
 * live; after that, leagueMain.eventFlg keeps the last choice and CheckEvent reapplies it.
 */
using System.Linq;
using UnityEngine;
using Kotodama;

public class LeagueTop : MonoBehaviour
{
    //-------------------------------------------------------------
    //
    //	定数
    //
    //-------------------------------------------------------------

    // ステップ（リストが引っ張られている状態）
    private const string END_BOOL = "End_bool";
    // イベント開始時のtrue
    private const string EVENT_INT = "Event_int";
    // イベント開始時のtrue
    private const string EVENT_BOOL = "Event_bool";

    //-------------------------------------------------------------
    //
    //	メンバ変数
    //
    //-------------------------------------------------------------

    // 初期化が完了しているか？
    private bool isInit;
    // リーグメイン
    private LeagueMain leagueMain;
    // 初回の表示が済んでいるか？
    private bool selFlg;

    //-------------------------------------------------------------
    //
    //	Inspector
    //
    //-------------------------------------------------------------

    // アニメーション
    public AnimatorPlayController topAnimCtrl;

    // Web表示
	public KotodamaWebViewer webViewer;

    // 自分の今の総合順位
    public UiLabelTextId rankingLabel;
    // 自分の今の総合ポイント
    public UiLabelTextId rankPtLabel;

    // 通常リーグだった時の変更時のボタン
    public UIButton normalChangeButton;
    // 通常リーグ対戦遷移
    public UIButton battleButton;
    // 通常リーグ報酬遷移ボタン
    public UIButton prizeButton;
    // ランキング遷移ボタン
    public UIButton rankingButton;

    // 今のイ自分のイベントリーグ順位
    public UiLabelTextId eventRankingLabel;
    // 今の自分のイベントリーグ始点
    public UiLabelTextId eventScoreLabel;
    // 対象チケット名
    public UiLabelTextId eventPtNameLabel;
    // 対象チケット枚数
    public UiLabelTextId eventPtLabel;

    // ボタンのオン・オフ切り替え
    public UIButtonOnOff changeButtonOnOff;
    // 通常リーグだった時の変更時のボタン
    public UIButton eventChangeButton;
    // 期間リーグ対戦遷移
    public UIButton eventBattleButton;
    // 期間リーグ報酬遷移ボタン
    public UIButton eventRankingButton;
    // 期間リーグ終点報酬遷移ボタン
    public UIButton eventPrizeButton;
    // 期間リーグショップ遷移ボタン
    public UIButton eventShopButton;
    // 期間リーグルール遷移ボタン
    public UIButton eventRuleButton;




    //-------------------------------------------------------------
    //
    //	Unity描画イベント関数
    //
    //-------------------------------------------------------------

    /// <summary>初期化処理</summary>
    /// <param name="">リーグメイン</param>
    public void Init(LeagueMain l_main)
    {
        // Only the first call registers handlers, so buttons never receive duplicate delegates.
        if (isInit == true) { return; }
        isInit = true;

        // 不具合防止でnullでも渡してもらってよい
        leagueMain = l_main;

        // イベントフラグの初期化
        leagueMain.eventFlg = true;

        // Method groups on leagueMain are bound here, so l_main must be non-null; both panels send
        // battle, prize and ranking to the same LeagueMain methods.
        EventDelegate.Add(normalChangeButton.onClick, NormalOpen);
        EventDelegate.Add(battleButton.onClick, leagueMain.ChangeMatchList);
        EventDelegate.Add(prizeButton.onClick, leagueMain.ChangePrize);
        EventDelegate.Add(rankingButton.onClick, leagueMain.ChangeRanking);

        EventDelegate.Add(eventChangeButton.onClick, EventOpen);
        EventDelegate.Add(eventBattleButton.onClick, leagueMain.ChangeMatchList);
        EventDelegate.Add(eventPrizeButton.onClick, leagueMain.ChangePrize);
        EventDelegate.Add(eventRankingButton.onClick, leagueMain.ChangeRanking);
        EventDelegate.Add(eventShopButton.onClick, leagueMain.ChangeEventShop);
        EventDelegate.Add(eventRuleButton.onClick, EventRule);
    }

    /// <summary>出動開始</summary>
    public void StartStep()
    {
        // ステップを変更
        topAnimCtrl.SetBool(END_BOOL, false);
        // The panel is chosen only inside the response callback, not here.
        LeagueHttpAccessor.league_Top(OnFinishleague_Top);
    }

    /// <summary>退場</summary>
    public void EndStep()
    {
        topAnimCtrl.SetBool(END_BOOL, true);
    }

    private int OnFinishleague_Top(HttpRecvData_league_Top recvData)
    {

        // Any other code skips the labels and the panel choice, and selFlg stays false, so the
        // next OK response is still treated as the first.
        if (recvData.r == HttpRecvData_league_Top.RCode.OK)
        {
            // リーグの情報を取得
            u_League u_league = KotodamaDataManager.getUser<u_League>().FirstOrDefault();

            //　通常リーグの情報表示
            rankingLabel.LabelReplaceP1ReWrite(recvData.u_leagueMyRanking.showRankingNormal);
            // FirstOrDefault is used without a null check, so an OK response assumes a cached
            // u_League record exists.
            rankPtLabel.LabelReplaceP1ReWrite(u_league.pointTotal);

            // Events with startTime 0 are skipped; among the rest, the first whose start-to-end
            // window contains the current time is used.
            var mEvent = KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => p.startTime != 0 && KotodamaDataManager.CheckNowTime(p.startTime, p.endTime)).FirstOrDefault();
            //イベント時のみ処理する
            if (mEvent != null)
            {
                // 最初のみ
                if (!selFlg)
                {
                    // イベントスイッチ
                    leagueMain.eventFlg = true;
                }

                //　イベントリーグの情報表示
                eventRankingLabel.LabelReplaceP1ReWrite(recvData.u_leagueMyRanking.showRankingEvent);
                eventScoreLabel.LabelReplaceP1ReWrite(u_league.pointEvent);

                //使用チケットの表示
                u_Point Ticket = KotodamaDataManager.getUser<u_Point>().Where(P => P.kind == mEvent.prizePointKind).FirstOrDefault();
                // The ticket is the u_Point whose kind equals the event's prizePointKind; with no
                // such record the label shows 0.
                if (Ticket != null)
                {
                    eventPtLabel.LabelReplaceP1ReWrite(Ticket.vol);
                }
                else
                {
                    eventPtLabel.LabelReplaceP1ReWrite(0);
                }

            }
            else
            {
                // On the first OK response with no live event, the normal panel is chosen.
                if (!selFlg)
                {
                    // イベントスイッチ
                    leagueMain.eventFlg = false;
                }
            }

            // This runs on every OK response, so a later refresh reapplies the panel currently
            // held in eventFlg.
            CheckEvent();
            // Once set, later responses no longer override the panel chosen by the user through
            // the change buttons.
            selFlg = true;
        }
        // The cached u_LeagueMyRanking records are logged whatever the result code.
        UnityEngine.Debug.Log(LitJson.JsonMapper.ToJson(KotodamaDataManager.getUser<u_LeagueMyRanking>()));

        return 0;
    }

    /// <summary>一番最初にイベントの有無を確認する</summary>
    public void CheckEvent()
    {
        // Open whichever panel eventFlg names, so the display and the shared flag agree.
        if (leagueMain.eventFlg)
        {
            EventOpen();
        }
        else
        {
            NormalOpen();
        }
    }

    /// <summary>チケット演出</summary>
    public void EventOpen()
    {
        // アニメーションの変更
        topAnimCtrl.SetBool(EVENT_BOOL, true);
        // NormalOpen resets only Event_int, so once an event panel has been shown, Event_bool
        // stays true.
        topAnimCtrl.SetInteger(EVENT_INT, 1);
        changeButtonOnOff.SwitchOnActive();
        // Writing the choice back to LeagueMain is what LeagueRanking reads at its StartStep.
        leagueMain.eventFlg = true;
    }

    /// <summary>通常演出</summary>
    public void NormalOpen()
    {
        topAnimCtrl.SetInteger(EVENT_INT, 0);
        changeButtonOnOff.SwitchOffActive();
        leagueMain.eventFlg = false;
    }

    /// <summary>イベントリーグルールの表示</summary>
    public void EventRule()
    {
		// The rule page opens in the in-app web viewer using the Others browser URL id.
		webViewer.OpenWindow(m_BrowserUrl.Id.Others);
    }
	
    void Start()
    {

    }

    void Update()
    {

    }
} // class LeagueTop : MonoBehaviour
