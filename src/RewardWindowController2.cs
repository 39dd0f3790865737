/*
 * Runs a reward window that shows received rewards one at a time. SetPrizeList expands each
 * ShowPrize bundle into WorkShowPrize entries through CheckPrize, merges duplicates in
 * CollateWorkPrizeList, sorts them by showNum and shows the first entry through OpenReward.
 * OpenReward sets animator parameters and hands the entry's data to the matching Reward*
 * component. Every close button calls Reload, which either finishes a running gauge, moves to the
 * next queued entry or closes the window. Update polls animator tags to drive the experience and
 * relationship gauges, to show the next entry once the Close state is reached, and to run
 * windowCloseDelegate once BaseWait is reached after Close.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using Kotodama;

/// <summary>
/// 報酬を受け取ったときのコントローラ
/// </summary>
public class RewardWindowController2 : AnimatorPlayController
{
    /// <summary>
    /// Display components, one per reward kind; OpenReward picks one by the entry's rewardKindI and
    /// passes it that entry's data.
    /// </summary>
    public RewardItem rItem;
    public RewardCard rCard;
    public RewardDress rDress;
    public RewardDressUp rDressUp;
    public RewardCardUp rCardUp;
    public RewardCardBreak rCardBreak;
    public RewardExpUp rExpUp;
    public RewardLevelup rLevelUp;
    public RewardScenario rScenario;
    public RewardType rType;
    public RewardRelaship rRelaship;
    /// <summary>
    /// Awake wires every close button to Reload, so pressing any of them moves to the next reward
    /// rather than closing the window directly.
    /// </summary>
    public UIButton closeItemButton;       //明細閉じるボタン
    public UIButton closeCardButton;        //カード閉じるボタン
    public UIButton closeDressButton;       //報酬閉じるボタン
    public UIButton closeDressUpButton;     //コスチュームアップ閉じるボタン
    public UIButton closeCardUpButton;      //スキルアップ閉じるボタン    
    public UIButton closeCardBreakButton;   //限界突破閉じるボタン
    public UIButton closeExpUpButton;       //報酬閉じるボタン
    public UIButton closeLevelUpButton;     //レベルアップ閉じるボタン
    public UIButton closeScenarioButton;     //台本達成報酬閉じるボタン
    public UIButton closeTypeButton;     //タイプ変更閉じるボタン
    public UIButton closeRelashipButton;     //親密度閉じるボタン
    public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;
    /// <summary>
    /// CloseSE is played only when Close is called with true, which happens when Reload finds the
    /// queue empty.
    /// </summary>
    public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Select;
    SystemWindowController systemWindow;

    /// <summary>
    /// ウインドウが破棄された際に確実に行うデリゲート
    /// </summary>
    private System.Action windowCloseDelegate;

    /// <summary>
    /// Queue of pending entries. SetPrizeList appends to it, CheckWorkPrizeList takes from the
    /// front, and Open and CleanUpWork empty it.
    /// </summary>
    private List<WorkShowPrize> workShowPrizeList = new List<WorkShowPrize>();
    /// <summary>
    /// The entry being shown, or the next one once Reload has taken it from the queue; Update
    /// passes it to OpenReward while setTrgFlg is set.
    /// </summary>
    WorkShowPrize now_wsprize;
    /// <summary>
    /// Set by SetTrger when an entry is waiting to be shown and cleared at the end of OpenReward;
    /// while it is set, Update calls OpenReward once the Close-tagged state is reached.
    /// </summary>
    bool setTrgFlg = false;
    /// <summary>
    /// Set by CheckPrize when a bundle carries a dress or card array, so Close knows to refresh the
    /// dress set or the card deck.
    /// </summary>
    bool dressGetFlg = false;
    bool cardGetFlg = false;

    /// <summary>
    /// Running sum of the eight emotion values across all bundles from one SetPrizeList call;
    /// SetPrizeList replaces it with a new instance each time.
    /// </summary>
    u_Chara typeParam = new u_Chara();
    /// <summary>
    /// True once any bundle has a nonzero emotion value; SetPrizeList then queues a single Type
    /// entry built from typeParam.
    /// </summary>
    bool StatusDisp = false;
    /// <summary>
    /// While either flag is true, a gauge animation is running: Reload finishes it instead of
    /// advancing, and Update drives it each frame.
    /// </summary>
    public bool relashipFlg;
    public bool expFlg= false;
    //アニメーションチェック用ハッシュ値
    int TagClose = Animator.StringToHash("Close");
    int TagGauge = Animator.StringToHash("Gauge");
    int TagOpen = Animator.StringToHash("Open");
    int TagWait = Animator.StringToHash("Wait");
    int TagBaseWait = Animator.StringToHash("BaseWait");
    //アウト用bool値
    const string OPEN_BOOL = "Open_bool";
    //報酬数用int値
    const string REWARD_NUM = "RewardCount_int";
    //状態フラグ用bool値
    const string STATUS_BOOL = "Window2_bool";
    //報酬種別用int値
    const string ITEMKIND_INT = "ItemKind_int";
    //リロード用トリガー
    const string REROAD_TRG = "Reload_trg";
    //リロード用bool
    const string REROAD_BOOL = "Reload_bool";

    /// <summary>
    /// CHARA_INT receives the current character id in OpenReward; LEVELUP_INT receives the number
    /// of codes in upList for a level-up entry.
    /// </summary>
    const string CHARA_INT = "Chara_int";
    const string LEVELUP_INT = "LevelUpList_int";



    /// <summary>
    /// Values compared with WorkShowPrize.rewardKindI. OpenReward writes them to ITEMKIND_INT,
    /// except RelashipLevelUp, which is sent as 97. A negative value marks the upgrade form of a
    /// kind, e.g. PlayerLevelUp is -12 against PlayerExpUp 12. The Find in CollateWorkPrizeList
    /// uses CardLimitBreak (-25) being below CardLevelUp (-15).
    /// </summary>
    public enum RewardKind
    {
        General = 1,
        Card = 5,
        Dress = 6,
        DressUp = -6,
        PlayerExpUp = 12,
        PlayerLevelUp = -12,
        CardLevelUp = -15,
        CardLimitBreak = -25,
        RelashipUp = 97,
        RelashipLevelUp = 98,
        Scenario = 99,
        Type = 0,
        Relaship = 100,


    }
    /// <summary>
    /// Display order. SetPrizeList sorts entries ascending by this value, so relationship entries
    /// (0) come first, then points (1), items (2) and so on, with End (99) last.
    /// </summary>
    public enum ShowNumber
    {
        Relaship = 0,
        Point = 1,
        Item = 2,
        Card = 3,
        Dress = 4,
        DressUp = 5,
        CardLevelUp = 6,
        CardLimitBreak = 7,
        PlayerExpUp = 8,
        PlayerLevelUp = 9,
        Type = 10,
        Audition = 11,
        Story = 12,
        StoryRead = 13,
        WorkTime = 14,
        End = 99,
    }
    /// <summary>
    /// ウインドウ表示中かどうか。表示完全完了ではなく、指示前～ほとんど消える直前までを意味するので、挙動には注意すること。
    /// </summary>
    public bool IsOpen { get; private set; }

    /// <summary>
    /// トランジション遷移の指示を出しているかどうか。アニメーション完了を知るには「NextController == null」が真になっているかもチェックすること。
    /// </summary>
    public bool IssueClose { get; private set; }

    /// <summary>
    /// The animator controller must be initialized before Update calls
    /// UpdateAnimatorPlayController; all eleven buttons are then given the same Reload handler.
    /// </summary>
    void Awake()
    {

        InitAnimatorPlayController();
        EventDelegate.Add(closeItemButton.onClick, Reload);
        EventDelegate.Add(closeCardButton.onClick, Reload);
        EventDelegate.Add(closeDressButton.onClick, Reload);
        EventDelegate.Add(closeDressUpButton.onClick, Reload);
        EventDelegate.Add(closeCardUpButton.onClick, Reload);
        EventDelegate.Add(closeCardBreakButton.onClick, Reload);
        EventDelegate.Add(closeExpUpButton.onClick, Reload);
        EventDelegate.Add(closeLevelUpButton.onClick, Reload);
        EventDelegate.Add(closeScenarioButton.onClick, Reload);
        EventDelegate.Add(closeTypeButton.onClick, Reload);
        EventDelegate.Add(closeRelashipButton.onClick, Reload);

    }


    #region  クラス外からの呼び出しメソッド

    /// <summary>
    /// ウインドウを開く。ただしWindowManager側で制御しているので、普段はWindowManager側のメソッドを使い、これを呼ばないこと。
    /// </summary>
    public void Open()
    {
        // Because this clears the queue and upList, calling it after SetPrizeList would discard
        // the entries already prepared.
        SetBool(OPEN_BOOL, true);
        //状態フラグを初期化
        IsOpen = true;
        IssueClose = false;
        workShowPrizeList.Clear();
        upList.Clear();
    }

    /// <summary>
    /// ウィンドウを閉じる。ウインドウ管理クラスから呼び出すこと。
    /// </summary>
    private void Close(bool _seFlg)
    {
        // Repeated calls are ignored until Update clears IssueClose after the BaseWait state, so
        // the close SE and the status refreshes run once per close.
        if (IssueClose)
            return;

        IssueClose = true;
        SetBool(OPEN_BOOL, false);
        SetBool(STATUS_BOOL, false);
        SetBool(REROAD_BOOL, false);
        // The queue is emptied here, so a later Reload on this window finds nothing and closes
        // again.
        CleanUpWork();
        IsOpen = false;
        if (_seFlg)
        {
            KotodamaSound.PlaySE(CloseSE);
        }
        // Dress and card data are refreshed only after the window closes, and only if a bundle
        // actually carried those arrays.
        if (dressGetFlg)
        {
            KotodamaCommon.myStatus.InitDressSet();
        }
        if (cardGetFlg)
        {
            KotodamaCommon.myCardDeck.UserSet();
        }
    }
    /// <summary>
    /// A first press during a relationship or experience gauge finishes the gauge and returns
    /// without advancing; the gauge flag is cleared later by Update, after which a press advances.
    /// </summary>
    public void Reload()
    {
        if (relashipFlg)
        {
            rRelaship.EndGauge();
            return;
        }
        if (expFlg)
        {
            rExpUp.EndExp();
            rExpUp.StopSeLoop();
            KotodamaSound.StopSELoop();
            return;
        }
        // Taking the next entry also plays its SE inside CheckWorkPrizeList.
        now_wsprize = CheckWorkPrizeList(workShowPrizeList);
        if (now_wsprize == null)
        {
            // The queue is empty, so the window closes with the close SE.
            Close(true);
            return;
        }
        // Reopens with the status window off and flags the entry so Update calls OpenReward once
        // the Close-tagged state is reached, not immediately.
        SetBool(OPEN_BOOL, true);
        SetBool(STATUS_BOOL, false);
        SetTrger(now_wsprize);
        SetBool(REROAD_TRG, true);
        SetBool(REROAD_BOOL, true);
    }
    /// <summary>
    /// ウィンドウの閉じ処理が完了した際に必ず行う処理はここで行う。
    /// </summary>
    private void CleanUpWork()
    {
        // Resetting setTrgFlg here stops Update from opening a leftover entry while the window is
        // closing.
        now_wsprize = null;
        setTrgFlg = false;
        workShowPrizeList.Clear();
    }


    //UIを表示するメソッド
    public void AddStoryEnd()
    {
        // Queues a story-end Scenario entry with showNum End (99). If added before SetPrizeList it
        // is sorted last; if added after, it is appended last, so either way it comes after all
        // other entries.
        WorkShowPrize wsp = new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, 52003023, (int)ShowNumber.End);
        workShowPrizeList.Add(wsp);
    }


    /*
    報酬リストから最前列のデータを収納
    最前列の報酬をリストから消して返す
    リストに報酬がなければnullを返す
    */
    public WorkShowPrize CheckWorkPrizeList(List<WorkShowPrize> _workPrizeList)
    {

        // Takes the first element, copies it and removes the original from the list. It plays the
        // level-up SE for PlayerLevelUp, no SE for DressUp and the prize SE otherwise. The loop
        // returns on its first pass, so the list is never enumerated after the removal; an empty
        // list reaches the final return null.
        if (_workPrizeList.Count < 0)
            return null;

        foreach (WorkShowPrize wsprize_item in _workPrizeList)
        {
            WorkShowPrize wsp = new WorkShowPrize(wsprize_item);
            _workPrizeList.Remove(wsprize_item);
            if (wsp.rewardKindI == (int)RewardKind.PlayerLevelUp)
            {
                KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
            }
            else if (wsp.rewardKindI != (int)RewardKind.DressUp)
            {
                KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);
            }

            return wsp;
        }

        return null;
    }

    /*
    報酬リストを変数に保管
    データ送りの準備を行う

    報酬がない場合はClose()を直接呼ぶ
    オープン処理
    */
    public void SetPrizeList(List<ShowPrize> _prizeList, SystemWindowController syswin = null, System.Action _windowCloseDelegate = null)
    {
        //引数をフィールドに収納
        systemWindow = syswin;
        // Kept until Update sees the BaseWait state after Close, and run there.
        windowCloseDelegate = _windowCloseDelegate;
        dressGetFlg = false;
        cardGetFlg = false;
        StatusDisp = false;
        typeParam = new u_Chara();
        // A null list closes silently, without the close SE.
        if (_prizeList == null)
        {
            Close(false);
            return;
        }

        //受け取った報酬一覧を報酬保存用のリストに移す
        foreach (ShowPrize prize_item in _prizeList)
        {
            //報酬表示用のレイアウト値付　変数リストに移す
            workShowPrizeList.AddRange(CheckPrize(prize_item));
        }

        //タイプ設定をリストに移す
        if (StatusDisp == true)
        {
            // The emotion values from every bundle become one Type entry, so the type-change
            // screen is shown at most once per call.
            workShowPrizeList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Type, typeParam, (int)ShowNumber.Type));
            Debug.Log(typeParam);
        }


        //デバッグ用　送る報酬数を表示
        Debug.Log("受け取り用リスト数 = " + workShowPrizeList.Count + "個");

        //報酬無しの場合表示はおこなわない
        if (workShowPrizeList.Count <= 0)
        {
            // Reached when every bundle was empty or held only isPrize entries; the window closes
            // without showing anything.
            Close(false);
            return;
        }


        //同じ報酬をひとつにまとめる
        CollateWorkPrizeList(workShowPrizeList);

        //表示リストを表示順に並び変える
        workShowPrizeList.Sort((a, b) => a.showNum - b.showNum);

        //並び変えたリストの先頭を作業用フィールドに入れる
        now_wsprize = CheckWorkPrizeList(workShowPrizeList);
        if (now_wsprize != null)
        {
            //リロード用文言
            SetTrger(now_wsprize);
            //報酬演出開始
            OpenReward(now_wsprize);
        }
        else
        {
            Close(false);
            return;
        }

    }
    //同じ報酬をひとつにまとめ、レベルアップで上がった項目を集める
    public void CollateWorkPrizeList(List<WorkShowPrize> _workPrizeList)
    {
        //(報酬リスト)
        //報酬のアイテムの数をまとめる
        List<u_Point> sameItemList = new List<u_Point>();
        // Makes two backward passes over the list. The first pass merges experience, level-up,
        // costume-up and card-up entries by rewardKindI; the second merges points, characters,
        // items and cards by showNum. Going backward means removing the current element never
        // shifts indexes still to be visited. The same*List collections hold the surviving object
        // for each id, so later duplicates add into it.
        u_Point sameItem = null;

        List<u_Chara> sameCharaList = new List<u_Chara>();
        u_Chara sameChara = null;

        List<u_Item> sameGItemList = new List<u_Item>();
        u_Item sameGItem = null;

        List<u_Serif> sameSerifList = new List<u_Serif>();
        u_Serif sameSerif = null;

        List<u_Dress> sameDressList = new List<u_Dress>();
        u_Dress sameDress = null;

        List<u_Serif> baseSerifList = new List<u_Serif>();

        // Holds the player's state after the rewards; the level and status point values before the
        // rewards are rebuilt by subtracting each level-up entry's gains.
        u_Chara uchara = KotodamaDataManager.u_chara;

        bool expUp_Flg = false;
        bool LevelUp_Flg = false;
        // Example: the current level is 10 and there are two level-up entries with lv gains of 2
        // and 1; baseLv ends at 7.
        int baseLv = uchara.lv;
        int addLv = 0;
        int baseStatusP = uchara.statusPoint;
        int addStatusP = 0;
        int num = 0;
        for (int index = _workPrizeList.Count - 1; index >= 0; index--)
        {
            WorkShowPrize wsprize = _workPrizeList[index];
            //報酬表示用のレイアウト値付　変数に移し
            WorkShowPrize wsp = new WorkShowPrize(wsprize, 9);
            //表示順で振り分け
            switch ((int)wsprize.rewardKindI)
            {

                //プレイヤー表示経験値　表示順9の値を1つにまとめる
                case (int)RewardKind.PlayerExpUp:

                    // The first experience entry met, which is the last one in list order, becomes
                    // the base. Later ones add their lv and fan into it and are removed, so fan
                    // gains of 30 and 20 end as one entry with 50.
                    if (expUp_Flg == false)
                    {
                        wsprize.baseExpUp = true;
                        expUp_Flg = true;
                    }
                    else
                    {
                        //baseExpUpフラグあり　初めの値のみ取得
                        wsp = _workPrizeList.Where(p => p.baseExpUp == true).FirstOrDefault();
                        //base値の存在する要素番号を取得
                        num = _workPrizeList.IndexOf(wsp);
                        //レベルとファン数を足しあげる
                        wsp.uChara.lv = wsp.uChara.lv + wsprize.uChara.lv;
                        wsp.uChara.fan = wsp.uChara.fan + wsprize.uChara.fan;
                        //報酬リストのwspに要素の数を付け足したwspを入れる
                        _workPrizeList[num] = wsp;
                        //報酬リストから削除
                        _workPrizeList.Remove(wsprize);
                    }
                    break;


                //プレイヤーレベルアップ
                case (int)RewardKind.PlayerLevelUp:
                    Debug.Log(wsprize.uChara.lv);
                    // Each level-up entry lowers baseLv by its own level gain, stepping back
                    // toward the level before the rewards.
                    baseLv = baseLv - wsprize.uChara.lv;
                    //Levelから体力を取得
                    System.Func<m_CharaLv, bool> getStamina = p => p.id == baseLv;
                    // Holds maxStamina of the m_CharaLv row whose id equals the current baseLv; a
                    // row must exist for that id, because the result of FirstOrDefault is used
                    // without a check.
                    addLv = KotodamaDataManager.getMst<m_CharaLv>().Where(getStamina).FirstOrDefault().maxStamina;

                    //ステータスツールチップに表示する値　チップに使われる要素がbaseNumでかつ
                    //最初の値のみを取り、base名が付いた要素を変更して扱う
                    baseStatusP = baseStatusP - wsprize.uChara.statusPoint;
                    addStatusP = addStatusP + wsprize.friendNum;
                    // The first level-up entry keeps the running totals and is marked baseLevelUp.
                    // Each later one rewrites that base with the updated totals and is removed, so
                    // the base ends holding the totals after all level-up entries.
                    if (LevelUp_Flg == false)
                    {

                        wsprize.baseLv = baseLv;
                        wsprize.baseStamina = addLv;
                        wsprize.basePoint = baseStatusP;
                        wsprize.friendNum = addStatusP;
                        wsprize.baseLevelUp = true;
                        _workPrizeList[index] = wsprize;
                        LevelUp_Flg = true;
                    }
                    else
                    {
                        //訂正
                        wsp = _workPrizeList.Where(p => p.baseLevelUp == true).FirstOrDefault();
                        num = _workPrizeList.IndexOf(wsp);
                        wsp.baseLv = baseLv;
                        wsp.baseStamina = addLv;
                        wsp.basePoint = baseStatusP;
                        wsp.friendNum = addStatusP;
                        _workPrizeList[num] = wsp;
                        _workPrizeList.Remove(wsprize);
                    }
                    break;


                //コスチュームアップ
                //同じコスチュームのアップLVを足しあげる
                case (int)RewardKind.DressUp:

                    // Costume-up entries are grouped by dressId. The first entry gets a fresh
                    // u_Dress copy, so adding upLv values changes the copy and not the source
                    // object; upLv gains of 1 and 2 end as 3.
                    sameDress = null;
                    if (sameDressList.Count > 0)
                    {
                        sameDress = sameDressList.Where(p => p.dressId == wsprize.uDress.dressId).FirstOrDefault();
                    }
                    num = 0;

                    if (sameDress == null)
                    {
                        sameDress = new u_Dress();
                        sameDress.dressId = wsprize.uDress.dressId;
                        sameDress.lv = wsprize.uDress.lv;
                        sameDress.upLv = wsprize.uDress.upLv;
                        sameDressList.Add(sameDress);
                        wsprize.uDress = sameDress;
                        _workPrizeList[index] = wsprize;


                    }
                    else
                    {
                        num = sameDressList.IndexOf(sameDress);
                        sameDress.upLv = sameDress.upLv + wsprize.uDress.upLv;
                        sameDressList[num] = sameDress;
                        _workPrizeList.Remove(wsprize);
                    }
                    break;


                //カードスキルアップ　idが同じものを引いて表示
                case (int)RewardKind.CardLevelUp:

                    // The base card is the level before the rewards: lv minus upLv, lowered again
                    // by each further entry with the same serifId. Example: lv 5 with upLv 2 gives
                    // 3, and another entry with upLv 1 then gives 2. baseSerifList is shared with
                    // CardLimitBreak, so both kinds for one card step back from the same base.
                    sameSerif = null;
                    //報酬カード種別リストを確認
                    if (baseSerifList.Count > 0)
                    {
                        sameSerif = baseSerifList.Where(p => p.serifId == wsprize.uSerif.serifId).FirstOrDefault();
                    }
                    num = 0;

                    if (sameSerif == null)
                    {
                        sameSerif = new u_Serif();
                        sameSerif.serifId = wsprize.uSerif.serifId;
                        sameSerif.lv = wsprize.uSerif.lv;
                        sameSerif.lv -= wsprize.uSerif.upLv;
                        baseSerifList.Add(sameSerif);
                        num = baseSerifList.IndexOf(sameSerif);
                        wsprize.baseSerif = sameSerif;
                        _workPrizeList[index] = wsprize;
                    }
                    else
                    {
                        num = baseSerifList.IndexOf(sameSerif);
                        sameSerif.lv -= wsprize.uSerif.upLv;
                        baseSerifList[num] = sameSerif;
                        _workPrizeList.Remove(wsprize);
                    }
                    break;


                //カード限界突破　idが同じものを引いて表示
                case (int)RewardKind.CardLimitBreak:
                    // For a first limit break, the entry receives a separate copy of the base, so
                    // later subtractions on the baseSerifList object do not change its baseSerif.
                    sameSerif = baseSerifList.Where(p => p.serifId == wsprize.uSerif.serifId).FirstOrDefault();
                    if (sameSerif == null)
                    {
                        sameSerif = new u_Serif();
                        sameSerif.serifId = wsprize.uSerif.serifId;
                        sameSerif.lv = wsprize.uSerif.lv;
                        sameSerif.lv -= wsprize.uSerif.upLv;
                        baseSerifList.Add(sameSerif);
                        num = baseSerifList.IndexOf(sameSerif);

                        sameSerif = new u_Serif();
                        sameSerif.lv = baseSerifList[num].lv;
                        sameSerif.serifId = baseSerifList[num].serifId;
                        wsprize.baseSerif = sameSerif;
                        _workPrizeList[index] = wsprize;
                    }
                    else
                    {
                        // A matching base can only come from a CardLevelUp or CardLimitBreak entry
                        // kept earlier in this pass, and the Find points that surviving entry at
                        // the updated base. Testing rewardKindI first means uSerif is read only on
                        // card entries.
                        num = baseSerifList.IndexOf(sameSerif);
                        sameSerif.lv -= wsprize.uSerif.upLv;
                        baseSerifList[num] = sameSerif;
                        _workPrizeList.Find(p => p != wsprize && p.rewardKindI <= (int)RewardKind.CardLevelUp && p.uSerif.serifId == sameSerif.serifId).baseSerif = baseSerifList[num];
                        _workPrizeList.Remove(wsprize);
                    }
                    break;
            }
        }

        //同じIDのポイント、キャラ、アイテム、カードをまとめる

        for (int index = _workPrizeList.Count - 1; index >= 0; index--)
        {
            // The second pass groups by display order instead of reward kind.
            WorkShowPrize wsprize = _workPrizeList[index];
            switch ((int)wsprize.showNum)
            {

                //ポイント報酬をまとめる
                case (int)ShowNumber.Point:
                    // Point amounts are summed by kind into the first uPoint object met, which is
                    // the entry's own object, so that entry's vol grows in place. Character fan
                    // values on Point entries are merged by charaId in the same way.
                    if (wsprize.uPoint != null)
                    {
                        sameItem = sameItemList.Where(p => p.kind == wsprize.uPoint.kind).FirstOrDefault();
                        //リスト内の値がnullなら値をuPointリストに追加
                        if (sameItem == null)
                        {
                            sameItem = wsprize.uPoint;
                            sameItemList.Add(sameItem);
                        }
                        //リスト内の値がnullでなく既に値を持っていたのなら
                        else
                        {
                            //リスト内の値にwsprize.uPointの数を足し
                            //報酬リストから値を削除
                            sameItem.vol += wsprize.uPoint.vol;
                            _workPrizeList.Remove(wsprize);
                        }
                    }

                    //キャラ報酬をまとめる

                    if (wsprize.uChara != null)
                    {
                        sameChara = sameCharaList.Where(p => p.charaId == wsprize.uChara.charaId).FirstOrDefault();
                        //リスト内の値がnullなら値をuCharaリストに追加
                        if (sameChara == null)
                        {
                            sameChara = wsprize.uChara;
                            sameCharaList.Add(sameChara);
                        }
                        //リスト内の値がnullでなく既に値を持っていたのなら
                        else
                        {
                            sameChara.fan += wsprize.uChara.fan;
                            _workPrizeList.Remove(wsprize);
                        }
                    }

                    break;



                //GeneralItemタイプ
                //表示順2をまとめる

                case (int)ShowNumber.Item:
                    // Item counts are summed by itemId into the surviving entry's uItem.
                    sameGItem = sameGItemList.Where(p => p.itemId == wsprize.uItem.itemId).FirstOrDefault();
                    //リスト内の値がnullなら値をuItemリストに追加
                    if (sameGItem == null)
                    {
                        sameGItem = wsprize.uItem;
                        sameGItemList.Add(sameGItem);
                    }
                    //リスト内の値がnullでなく既に値を持っていたのなら
                    else
                    {
                        sameGItem.num += wsprize.uItem.num;
                        _workPrizeList.Remove(wsprize);
                    }
                    break;

                //カードタイプ

                case (int)ShowNumber.Card:

                    // Cards with the same serifId are not counted; only one entry is kept.
                    sameSerif = sameSerifList.Where(p => p.serifId == wsprize.uSerif.serifId).FirstOrDefault();
                    //リスト内の値がnullなら値をuSerifリストに追加
                    if (sameSerif == null)
                    {
                        sameSerif = wsprize.uSerif;
                        sameSerifList.Add(sameSerif);
                    }
                    //リスト内の値がnullでなく既に値を持っていたのなら
                    else
                    {
                        _workPrizeList.Remove(wsprize);
                    }
                    break;

            }
        }

        //レベルアップで上がった項目をupListに追加
        WorkShowPrize wsp2 = _workPrizeList.Where(p => p.rewardKind == WorkShowPrize.RewardKind.PlayerLevelUp).FirstOrDefault();
        if (wsp2 != null)
        {
            if (wsp2.uChara.lv > 0)
            {
                upList.Add(1);
            }
            if (wsp2.uChara.stamina > 0)
            {
                upList.Add(2);
            }
            if (wsp2.uChara.statusPoint > 0)
            {
                upList.Add(3);
            }
            // Compares the master rows at the base level found in the first pass and at the
            // current level; rows must exist for both ids.
            int afterLv = KotodamaDataManager.u_chara.lv;
            m_CharaLv mst;
            mst = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
            int baseStatusTypeVol = mst.maxStatusTypeVol;
            mst = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == afterLv).FirstOrDefault();
            int afterStatusTypeVol = mst.maxStatusTypeVol;
            if (baseStatusTypeVol < afterStatusTypeVol)
            {
                upList.Add(4);
            }
            mst = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == baseLv).FirstOrDefault();
            baseStatusTypeVol = mst.maxRelashipLv;
            mst = KotodamaDataManager.getMst<m_CharaLv>().Where(p => p.id == afterLv).FirstOrDefault();
            afterStatusTypeVol = mst.maxRelashipLv;
            if (baseStatusTypeVol < afterStatusTypeVol)
            {
                upList.Add(5);
            }
            if (wsp2.friendNum > 0)
            {
                upList.Add(6);
            }

        }

    }

    #endregion

    #region  クラス内でのみ使うメソッド

    /// <summary>
    /// Expands one bundle into display entries, skipping cards, items and points marked isPrize. A
    /// card becomes a limit break if isBreak is set, otherwise a skill-up if upLv is at least 1,
    /// otherwise a plain card.
    /// </summary>
    private List<WorkShowPrize> CheckPrize(ShowPrize _prize)
    {

        //呼び出し用変数
        List<WorkShowPrize> tmpList = new List<WorkShowPrize>();

        //カード系
        if (_prize.u_serifArr != null)
        {
            cardGetFlg = true;
            for (int index = 0; index < _prize.u_serifArr.Count; index++)
            {
                //祝カードは除く
                if (_prize.u_serifArr[index].isPrize >= 1)
                {
                    continue;
                }
                else
                {
                    //Card限界突破
                    if (_prize.u_serifArr[index].isBreak >= 1)
                    {
                        tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.CardLimitBreak, _prize.u_serifArr[index], (int)ShowNumber.CardLimitBreak));
                    }
                    //Cardスキルアップ
                    else if (_prize.u_serifArr[index].upLv >= 1)
                    {
                        tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.CardLevelUp, _prize.u_serifArr[index], (int)ShowNumber.CardLevelUp));
                    }
                    else
                    {
                        tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Card, _prize.u_serifArr[index], (int)ShowNumber.Card));
                    }

                }
            }
        }

        //アイテム系
        if (_prize.u_itemArr != null)
        {
            for (int index = 0; index < _prize.u_itemArr.Count; index++)
            {

                //祝アイテムは除く
                if (_prize.u_itemArr[index].isPrize >= 1)
                {
                    continue;
                }
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.General, _prize.u_itemArr[index], (int)ShowNumber.Item));
            }

        }

        //ポイント系
        if (_prize.u_pointArr != null)
        {
            for (int index = 0; index < _prize.u_pointArr.Count; index++)
            {
                //祝アイテムは除く
                if (_prize.u_pointArr[index].isPrize >= 1)
                {
                    continue;
                }

                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.General, _prize.u_pointArr[index], (int)ShowNumber.Point));
            }

        }


        //ドレス系
        if (_prize.u_dressArr != null)
        {
            // Any dress array, even an empty one, makes Close refresh the dress set.
            dressGetFlg = true;
            for (int index = 0; index < _prize.u_dressArr.Count; index++)
            {
                if (_prize.u_dressArr[index].upLv > 0)
                {
                    tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.DressUp, _prize.u_dressArr[index], (int)ShowNumber.DressUp));
                }
                else
                {
                    tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Dress, _prize.u_dressArr[index], (int)ShowNumber.Dress));
                }
            }
        }

        //キャラステータス系
        if (_prize.u_chara != null)
        {
            // Nonzero fan gives an experience entry and a level gain gives a level-up entry;
            // numMax is passed only when the friend data exists and is positive.
            if (_prize.u_chara.fan > 0)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerExpUp, _prize.u_chara, (int)ShowNumber.PlayerExpUp));
            }
            if (_prize.u_chara.lv > 0)
            {
                if (_prize.u_friend != null)
                {
                    if (_prize.u_friend.numMax > 0)
                    {
                        tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, _prize.u_friend.numMax, (int)ShowNumber.PlayerLevelUp));
                    }
                    else
                    {
                        tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, (int)ShowNumber.PlayerLevelUp));
                    }
                }
                else
                {
                    tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.PlayerLevelUp, _prize.u_chara, (int)ShowNumber.PlayerLevelUp));
                }
            }
            // Only one relationship entry per bundle: a level gain takes priority over an
            // experience gain. Passing 0 as the display order puts it first after sorting.
            if (_prize.u_chara.relashipLv > 0)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.RelashipLevelUp, _prize.u_chara, 0));
            }
            else if (_prize.u_chara.relashipExp > 0)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.RelashipUp, _prize.u_chara, 0));
            }
            // Emotion values are not queued here; they are added to typeParam, and SetPrizeList
            // later queues a single Type entry.
            if (CheckStatusPoint(_prize.u_chara) == true)
            {
                StatusDisp = true;
                AddStatusPoint(_prize.u_chara);
            }
        }

        //脚本　新しく解放された脚本
        if (_prize.newStoryIdArr != null)
        {
            // Newly unlocked stories, readable stories and auditions all use the Scenario kind and
            // differ only by showNum, which rScenario receives.
            for (int index = 0; index < _prize.newStoryIdArr.Count; index++)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newStoryIdArr[index], (int)ShowNumber.Story));

            }
        }
        //脚本　読めるようになった脚本
        if (_prize.newReadableStoryIdArr != null)
        {
            for (int index = 0; index < _prize.newReadableStoryIdArr.Count; index++)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newReadableStoryIdArr[index], (int)ShowNumber.StoryRead));

            }
        }
        //オーディション
        if (_prize.newAutidionIdArr != null)
        {
            for (int index = 0; index < _prize.newAutidionIdArr.Count; index++)
            {
                tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.newAutidionIdArr[index], (int)ShowNumber.Audition));

            }
        }
        //ワークタイム系
        if (_prize.workShortenTime != 0)
        {
            // Any nonzero shortening time adds one entry carrying the work id and the time.
            tmpList.Add(new WorkShowPrize(WorkShowPrize.RewardKind.Scenario, _prize.workId, _prize.workShortenTime, (int)ShowNumber.WorkTime));

        }
        return tmpList;
    }

    /// <summary>
    /// True when at least one of the eight emotion values is nonzero.
    /// </summary>
    public bool CheckStatusPoint(u_Chara _uChara)
    {
        //値がなければfalse
        if (_uChara.happy == 0 && _uChara.angry == 0 && _uChara.desire == 0 && _uChara.funny == 0 && _uChara.brave == 0 && _uChara.hate == 0 && _uChara.love == 0 && _uChara.sorry == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Adds each emotion value into the shared total; SetPrizeList resets the total at the start of
    /// each call.
    /// </summary>
    public void AddStatusPoint(u_Chara _uChara)
    {
        typeParam.happy = typeParam.happy + _uChara.happy;
        typeParam.angry = typeParam.angry + _uChara.angry;
        typeParam.sorry = typeParam.sorry + _uChara.sorry;
        typeParam.funny = typeParam.funny + _uChara.funny;
        typeParam.love = typeParam.love + _uChara.love;
        typeParam.hate = typeParam.hate + _uChara.hate;
        typeParam.desire = typeParam.desire + _uChara.desire;
        typeParam.brave = typeParam.brave + _uChara.brave;
    }

    /*
    SetTrger(振り分け後のwsprize報酬)
    報酬リストの報酬がnullではない時
    */
    public void SetTrger(WorkShowPrize wsprize)
    {
        // A null entry leaves setTrgFlg unchanged.
        if (wsprize == null)
        {
            return;
        }
        setTrgFlg = true;

    }


    /*
    ウィンドウに必要な値をここで代入する
    報酬リストの種別別IDを取得して
    アニメーターのint値に代入する
    */
    public void OpenReward(WorkShowPrize wsprize)
    {
        // A relationship level-up is sent as 97, the same animator kind as a plain relationship
        // gain; rRelaship tells the two apart through SetRewardUp.
        int test = 0;
        test = wsprize.rewardKindI;
        if (wsprize.rewardKindI == (int)RewardKind.RelashipLevelUp)
        {
            test--;
        }
        //種別IDを代入
        SetInteger(ITEMKIND_INT, test);
        // The character id is set for every entry, whatever its kind.
        SetInteger(CHARA_INT, KotodamaDataManager.u_chara.charaId);
        switch (wsprize.rewardKindI)
        {

            //表示を行う演出の指示（演出側でデータを取り出して表示を行う）

            //報酬Item
            case (int)RewardKind.General: if (wsprize.uItem != null) { rItem.SetReward(wsprize.uItem); }
                // General entries carry either an item or a point, and each one present is passed
                // on.
                if (wsprize.uPoint != null) { rItem.SetReward(wsprize.uPoint); }
                break;



            //カードCard
            case (int)RewardKind.Card: rCard.SetReward(wsprize.uSerif);
                break;


            //コスチューム
            case (int)RewardKind.Dress: rDress.SetReward(wsprize.uDress);
                break;


            //コスチュームアップ
            case (int)RewardKind.DressUp: rDressUp.SetReward(wsprize.uDress);
                break;


            //プレイヤー経験値アップ
            case (int)RewardKind.PlayerExpUp:
                // Starts the experience gauge, which Update then advances each frame.
                expFlg = true;
                countSE_Flg = true;
                rExpUp.SetReward(wsprize.uChara);
                break;


            //プレイヤーレベルアップ
            case (int)RewardKind.PlayerLevelUp:
                // The animator gets the number of level-up codes, and rLevelUp gets the codes
                // together with the base values from CollateWorkPrizeList.
                SetInteger(LEVELUP_INT, upList.Count);
                rLevelUp.SetReward(wsprize.uChara, wsprize.baseLv, wsprize.baseStamina, wsprize.basePoint, wsprize.friendNum, upList);
                break;


            //カードスキルアップ
            case (int)RewardKind.CardLevelUp:
                rCardUp.SetReward(wsprize.uSerif, wsprize.baseSerif);
                break;


            //カード限界突破
            case (int)RewardKind.CardLimitBreak:
                rCardBreak.SetReward(wsprize.uSerif, wsprize.baseSerif);
                break;


            //脚本・ワークタイム演出
            case (int)RewardKind.Scenario:
                // Scenario entries carry either a story id or a work id with its time; each
                // nonzero one is passed with showNum.
                if (wsprize.uScenario != 0)
                {
                    rScenario.SetReward(wsprize.uScenario, wsprize.showNum);
                }
                if (wsprize.uWorkId != 0)
                {
                    rScenario.SetReward(wsprize.uWorkId, wsprize.uWorkTime, wsprize.showNum);
                }
                break;


            //タイプ変更演出
            case (int)RewardKind.Type: SetBool(STATUS_BOOL, true);
                SetBool(OPEN_BOOL, false);
                rType.SetReward(wsprize.uChara);
                break;

            // Both relationship cases set relashipFlg, so Update drives the gauge and Reload
            // finishes it on a button press.
            case (int)RewardKind.RelashipUp: relashipFlg = true;
                rRelaship.SetReward(wsprize.uChara);
                break;

            case (int)RewardKind.RelashipLevelUp: relashipFlg = true;
                rRelaship.SetRewardUp(wsprize.uChara);
                break;
        }

        // Lowered here so Update does not open the same entry again on the next frame.
        setTrgFlg = false;

    }
    #endregion

    /// <summary>
    /// Level-up codes collected by CollateWorkPrizeList and read by OpenReward.
    /// </summary>
    List<int> upList = new List<int>();
    public bool countSE_Flg = false;
    #region MonoBehaviour実装

    void Start()
    {
    }

    void Update()
    {
        // The base controller must be updated every frame before the tag checks below.
        UpdateAnimatorPlayController();

        if (relashipFlg)
        {
            // The gauge advances each frame while a Gauge-tagged state is active. Once rRelaship
            // reports isGauge, the level-up or plain prize animation and SE are chosen once, and
            // the flag is cleared.
            if (TagCheck(TagGauge))
            {
                rRelaship.UpExp();
            }
            if (rRelaship.isGauge)
            {
                if (rRelaship.lvUp_Flg)
                {
                    SetTrigger("ConfidenceUp_trg");
                    SetBool("LevelUp_bool", true);
                    KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
                }
                else
                {
                    SetBool("LevelUp_bool", false);
                    KotodamaSound.PlaySE(KotodamaSound.SeList.PrizeGet);
                }
                animator.SetBool("UpEnd_trg", true);
                relashipFlg = false;
            }
        }
        if (expFlg)
        {
            // While the experience gauge runs, a failed Open or Wait tag check returns from
            // Update, which also skips the next-entry and close checks for that frame.
            if (!TagCheck(TagOpen))
            {
                return;
            }
            if (!TagCheck(TagWait))
            {
                return;
            }
            if (countSE_Flg == true)
            {
                countSE_Flg = false;
            }
            rExpUp.UpdateExp();
            // A level-up during the gauge stops the loop SE, plays the level-up SE and calls
            // Reload at once to advance. A plain end only stops the sound and waits for a button
            // press.
            if (rExpUp.expUp_Flg == true)
            {
                rExpUp.Init();
                expFlg = false;
                rExpUp.StopSeLoop();
                KotodamaSound.StopSELoop();
                KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LevelUp);
                Reload();
            }
            else if (rExpUp.endFlg == true)
            {
                rExpUp.StopSeLoop();
                KotodamaSound.StopSELoop();
                expFlg = false;
            }
        }
        //次のトリガーをセット
        if (setTrgFlg)
        {
            // After Reload, the next entry is shown only once the previous one has reached its
            // Close-tagged state.
            if (TagCheck(TagClose))
            {
                SetBool(REROAD_BOOL, false);
                OpenReward(now_wsprize);
            }
        }

        //ウィンドウのオープン削除指示を受けた場合に、ステートが完了したのか監視し、アニメーション終了したならウインドウの破棄指示を出す
        if (IssueClose && TagCheck(TagBaseWait))
        {
            // Cleared first, so the delegate runs only once per close.
            IssueClose = false;
            //ウィンドウが破棄された際に確実に行う処理がある場合は実行する
            if (windowCloseDelegate != null)
                windowCloseDelegate();
        }

    }
    #endregion
}
