/*
 * Runs the audition result screen. Init takes the audition record and end result from the battle
 * handoff, gathers the prizes and sets up two count-up labels. The Step coroutine, started from
 * Start, waits until Init has run. It then plays, in order: the score and chain count-ups with
 * their record effects, the win or lose stamp, the optional next button, the target window, the
 * reward window and the friend request, and finally hands back to BattleResultMain. Each phase
 * waits by polling animator state tags, button flags or callback flags once per frame.
 */
using Kotodama;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleResultAudition : MonoBehaviour
{
    private const string END_BOOL_NAME = "End_bool";

    private const string SKIP_TRG = "Skip_trg";
    private const string HI_SCORE_TRG = "HiScore_trg";
    private const string HI_CHAIN_TRG = "HiChain_trg";
    private const string CLOSEBTN_TRG = "CloseBtn_trg";
    private const string CALLSTATE_INT = "CallState_int";
    private const string STAMP_TRG = "Stamp_trg";
    private const string NEXTBTN_BOOL = "NextBtn_bool";
    private const string BTN_TRUE_TRG = "BtnTrue_trg";

    /// <summary>
    /// Hashes of animation state tags. Step polls them to learn when the counting phase has begun
    /// and when the stamp animation has settled.
    /// </summary>
    private int TAG_COUNT = Animator.StringToHash("Count");
    private int TAG_WAIT = Animator.StringToHash("Wait");

    /// <summary>
    /// Both fields are filled only when the battle handoff reports a scene change, yet Init reads
    /// them either way.
    /// </summary>
    private m_Audition mAudition;
    private HttpRecvData_audition_End auditionEndResult;

    private BattleResultMain bResultMain;

    [SerializeField]
    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;

    /// <summary>
    /// タイトルロゴ処理用
    /// </summary>
    public GameObject logoYard;

    public UIButton endButton;
    public UIButton nextButton;

    public UiLabelTextId titleLabel;

    public UiLabelTextId difficultLabel;
    public UiLabelTextId totalScoreLabel;
    public UiLabelTextId maxChainLabel;

    public WindowController targetWindow;
    public ScrollBanner targetBanner;
    public GameObject targetPrizePrefab;

    public WindowController conditionsWindow;
    public UiLabelTextId conditionsWindowCondLabel;
    public PrizeItem conditionsWindowPrize;

    public RewardWindowController2 rewardCtrl2;
    public SystemWindowController ststemWindowCtrl;

    public FriendRequestWindow friendWin;

    /// <summary>
    /// Counts the total score and max chain labels up from zero and plays the looping count sound
    /// while either one moves.
    /// </summary>
    IncrementSE incSE = new IncrementSE();

    /// <summary>
    /// isNextBtn is set by the next button. tagWindowOpen is true when any of the twelve rank prize
    /// lists has entries. tagItemOpen is true when any prize at all has been gathered.
    /// </summary>
    private bool isNextBtn = false;
    private bool tagWindowOpen = false;
    private bool tagWindowWait = false;
    private bool tagItemOpen = false;

    private bool isInit;
    private bool isFriendCheck;
    private bool isFriendGet;

    /// <summary>
    /// showPrizeList is one flat list of every prize in the order it was added. newPrizeList holds
    /// exactly twelve flags, one per rank list, in the order score, chain and challenge, each from
    /// C to S, and is passed to the target banner.
    /// </summary>
    private List<ShowPrize> showPrizeList = new List<ShowPrize>();
    private List<bool> newPrizeList = new List<bool>();

    /// <summary>
    /// Reports false before Init. After Init it reports true while the root animation or the system
    /// window is busy, or while either popup window is not in its waiting state.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (!isInit)
            {
                return false;
            }
            if (uiRootAnimCtrl.IsActive)
            {
                return true;
            }
            if (ststemWindowCtrl.IsActive)
            {
                return true;
            }
            if (!targetWindow.IsWaitCheck)
            {
                return true;
            }
            if (!conditionsWindow.IsWaitCheck)
            {
                return true;
            }
            return false;
        }
    }

    public void Init(BattleResultMain b_result_main)
    {
        // A repeat call returns here, so the button handlers are not added twice and the prize
        // lists are not doubled.
        if (isInit == true)
        {
            return;
        }
        isInit = true;

        this.bResultMain = b_result_main;

        if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged)
        {
            mAudition = SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
            auditionEndResult = SingletonMonoBehaviour<GameMain>.instance.toBattle.auditionEndResult;
        }

        Debug.Log("Awake:GameObject");
        // The animator controller is added at runtime, so uiRootAnimCtrl exists only after Init;
        // IsActive checks isInit before touching it.
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

        EventDelegate.Add(endButton.onClick, bResultMain.EndButtonClick);
        EventDelegate.Add(nextButton.onClick, NextButtonClick);

        // 賞データを作っておく
        PrizeListAdd(auditionEndResult.showPrizeScoreC);
        PrizeListAdd(auditionEndResult.showPrizeScoreB);
        PrizeListAdd(auditionEndResult.showPrizeScoreA);
        PrizeListAdd(auditionEndResult.showPrizeScoreS);
        PrizeListAdd(auditionEndResult.showPrizeChainC);
        PrizeListAdd(auditionEndResult.showPrizeChainB);
        PrizeListAdd(auditionEndResult.showPrizeChainA);
        PrizeListAdd(auditionEndResult.showPrizeChainS);
        PrizeListAdd(auditionEndResult.showPrizeChallC);
        PrizeListAdd(auditionEndResult.showPrizeChallB);
        PrizeListAdd(auditionEndResult.showPrizeChallA);
        PrizeListAdd(auditionEndResult.showPrizeChallS);
        // Taken before the extra lists are added, so only rank prizes decide whether the target
        // window opens. With prizes only in showPrizeCommon, tagWindowOpen is false and
        // tagItemOpen is true.
        tagWindowOpen = showPrizeList.Count > 0;
        PrizeListAddExtra(auditionEndResult.showPrizeAudition);
        PrizeListAddExtra(auditionEndResult.showPrizeGuest);
        PrizeListAddExtra(auditionEndResult.showPrizeCommon);
        tagItemOpen = showPrizeList.Count > 0;

        if (titleLabel != null)
        {
            if (mAudition.showCate == 7)
            {
                titleLabel.SetText(mAudition.textId, 1);
            }
        }
        // The difficulty is added to a base text ID; difficulty 3 selects 50000043.
        difficultLabel.SetTextId(50000040 + mAudition.difficulty);
        // Both labels start at zero with their targets set here. The numbers move only when Step
        // calls UpdateCheck.
        incSE.InitLabel(totalScoreLabel, 0);
        incSE.InitLabel(maxChainLabel, 0);
        incSE.SetTargetScore(totalScoreLabel, auditionEndResult.totalScore);
        incSE.SetTargetScore(maxChainLabel, auditionEndResult.maxChain);
        Debug.Log("showPrizeList.count=" + showPrizeList.Count);
    }

    private void PrizeListAdd(List<ShowPrize> show_prize_list)
    {
        // A non-null but empty list still records true here.
        newPrizeList.Add(show_prize_list != null ? true : false);
        PrizeListAddExtra(show_prize_list);
    }
    private void PrizeListAddExtra(List<ShowPrize> show_prize_list)
    {
        if (show_prize_list == null)
        {
            return;
        }

        showPrizeList.AddRange(show_prize_list);
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
        StartCoroutine(Step());
    }

    /// <summary>
    /// Start can run before Init has been called, so the first loop polls every frame until Init
    /// has run.
    /// </summary>
    IEnumerator Step()
    {
        while (true)
        {
            if (isInit != false)
            {
                break;
            }

            yield return 0;
        }

        // When the assist user is not yet a friend, their data is requested in the background and
        // isFriendGet flips in the callback. Both exit paths wait for that flag, because
        // SceneEndFunc reads the enemy data it fills.
        u_AssistMinUserDataSet uamuds = UserStatus.GetAssistMinUserDataSet;
        if (uamuds != null && uamuds.isFriend == false)
        {
            Debug.Log("uamuds=" + uamuds.isFriend);
            isFriendCheck = true;
            isFriendGet = false;
            SingletonMonoBehaviour<GameMain>.instance.GetEnemyData(uamuds.u_user.id,
                () =>
                {
                    isFriendGet = true;
                });
        }

        while (true)
        {
            if (uiRootAnimCtrl.TagCheck(TAG_COUNT))
            {
                break;
            }

            yield return 0;
        }

        // Each UpdateCheck call advances the score one frame and returns true while it is still
        // changing, so the chain count starts only after the score has finished.
        while (incSE.UpdateCheck(totalScoreLabel))
        {
            yield return 0;
        }
        // The record effect needs both the new-record flag and a score above zero, so a zero score
        // never shows it.
        if (auditionEndResult.newMaxScore)
        {
            if (auditionEndResult.totalScore > 0)
            {
                uiRootAnimCtrl.SetTrigger(HI_SCORE_TRG);
            }
        }
        yield return new WaitForSeconds(0.5f);

        while (incSE.UpdateCheck(maxChainLabel))
        {
            yield return 0;
        }
        if (auditionEndResult.newMaxChain)
        {
            if (auditionEndResult.maxChain > 0)
            {
                uiRootAnimCtrl.SetTrigger(HI_CHAIN_TRG);
            }
        }
        yield return new WaitForSeconds(0.5f);

        // CALLSTATE_INT is 1 for a win and 2 for every other result. The stamp trigger then plays
        // whichever was chosen.
        if (auditionEndResult.result == KotodamaSetting.BattleResult.Win)
        {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 1);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle026);
        }
        else
        {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 2);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle027);
        }
        uiRootAnimCtrl.SetTrigger(STAMP_TRG);

        // Waiting for the Wait tag lets the stamp finish before prizes or the exit run.
        while (true)
        {
            if (uiRootAnimCtrl.TagCheck(TAG_WAIT))
            {
                break;
            }

            yield return 0;
        }

        // With no prizes at all, the next button and the reward window are skipped. The friend
        // data is still awaited before the exit.
        if (tagItemOpen == false)
        {
            if (isFriendCheck)
            {
                while (true)
                {
                    if (isFriendGet != false)
                    {
                        break;
                    }
                    yield return 0;
                }
            }

            StartCoroutine(SceneEndFunc());
            yield break;
        }

        // 次へボタンを表示する
        uiRootAnimCtrl.SetBool(NEXTBTN_BOOL, true);

        while (true)
        {
            if (isNextBtn == true)
            {
                break;
            }

            yield return 0;
        }

        // The target window opens only when rank prizes exist. ChangStep3 fills its banner and
        // starts each entry's animation.
        if (tagWindowOpen == true)
        {
            // 更新
            targetWindow.Open();
            ChangStep3();
        }
        // Proceeds once every banner entry reports IsStart. An empty banner list passes at once.
        while (true)
        {
            if (IsAuditionTargetComponentStart() == true)
            {
                break;
            }

            yield return 0;
        }

        if (tagWindowOpen == true)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // The reward window's close callback clears this captured flag, and that ends the wait
        // below.
        bool loop_flag = true;
        rewardCtrl2.Open();
        rewardCtrl2.SetPrizeList(showPrizeList, ststemWindowCtrl, () => { loop_flag = false; });

        while (loop_flag == true)
        {
            yield return 0;
        }

        if (isFriendCheck)
        {
            while (true)
            {
                if (isFriendGet != false)
                {
                    break;
                }
                yield return 0;
            }
        }

        StartCoroutine(SceneEndFunc());
    }

    /// <summary>
    /// Shows the friend request only when a friend check was made and the first stored friend state
    /// is NO. It then closes the screen's animations and calls EndButtonClick.
    /// </summary>
    IEnumerator SceneEndFunc()
    {
        if (isFriendCheck)
        {
            var st = KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0];
            if (st == UserDataSet.FriendState.NO)
            {
                var cd = UserStatus.GetFriendCard;
                friendWin.Open();
                friendWin.SetRequest(ststemWindowCtrl, () => { Debug.Log("enddelegate"); }, cd);
                // One frame passes before IsOpen is polled, so the window has a chance to report
                // itself open.
                yield return 0;

                while (friendWin.IsOpen)
                {
                    yield return 0;
                }
            }
        }

        targetWindow.SetTrigger(BTN_TRUE_TRG);
        uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
        uiRootAnimCtrl.SetBool(NEXTBTN_BOOL, false);
        bResultMain.EndButtonClick();
    }

    void Update()
    {
    }

    void NextButtonClick()
    {
        isNextBtn = true;
    }

    /// <summary>
    /// Clears the end flag on the root animator and applies the audition logo to logoYard.
    /// </summary>
    public void ChangStep1()
    {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, false);
        AuditionLogo.LogoSetting(logoYard, mAudition);
    }

    public void EndScene()
    {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
    }

    private bool IsAuditionTargetComponentStart()
    {
        var banner_list = targetBanner.GetBannerItemObjects();
        for (int i = 0; i < banner_list.Count; i++)
        {
            var atc = banner_list[i].GetComponent<AuditionTargetComponent>();
            if (atc.IsStart != true)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a one-entry banner for the current audition. Each entry gets a new
    /// AuditionTargetComponent, wired to the rank button handler, which starts with the twelve
    /// prize flags.
    /// </summary>
    public void ChangStep3()
    {
        var ma_list = new List<m_Audition>();
        ma_list.Add(mAudition);

        targetBanner.ClearBannerList();
        targetBanner.SetBannerList(ma_list.Count);
        var banner_list = targetBanner.GetBannerItemObjects();

        for (int i = 0; i < banner_list.Count; i++)
        {
            var atc = banner_list[i].AddComponent<AuditionTargetComponent>();
            atc.Init(ma_list[i], Step3RankButtonDelegate, targetPrizePrefab, true);
            atc.PlayStart(newPrizeList);
        }
    }

    /// <summary>
    /// Opens the conditions window and fills it with the challenge text and the prize for the
    /// tapped rank type and level.
    /// </summary>
    void Step3RankButtonDelegate(AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
    {
        Debug.Log("ID=" + ma.id + "種別：" + r_type + "/" + ma.difficulty);
        conditionsWindow.Open();
        conditionsWindowCondLabel.SetLabelText(AuditionCalc.GetChallengeText(r_type, r_level, ma));
        conditionsWindowPrize.InitPrizeSet(AuditionCalc.GetPrizeId(r_type, r_level, ma));
    }
}
