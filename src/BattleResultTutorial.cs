/*
 * Shows the tutorial result panel. Init reads the audition data and end result from GameMain's
 * toBattle, wires the end and Next buttons, gathers the prizes from every score, chain, challenge,
 * audition and common list, and sets the information text. The Step coroutine plays the win or
 * failure stamp with a voice, then either shows the close button or waits for Next and opens the
 * reward window. BattleResultMain uses IsActive, ChangStep1 and EndScene to open, watch and close
 * the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

public class BattleResultTutorial : MonoBehaviour {
    const string END_BOOL_NAME = "End_bool";
    const string SKIP_TRG = "Skip_trg";
    const string CLOSEBTN_TRG = "CloseBtn_trg";
    const string CALLSTATE_INT = "CallState_int";
    const string STAMP_TRG = "Stamp_trg";
    const string NEXTBTN_BOOL = "NextBtn_bool";
    const string BTN_TRUE_TRG = "BtnTrue_trg";

    m_Audition mAudition;
    HttpRecvData_audition_End auditionEndResult;
    List<ShowPrize> showPrizeList = new List<ShowPrize>();

    BattleResultMain bResultMain;

    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    public GameObject logoYard;

    public UIButton endButton;
    public UIButton nextButton;

    public UiLabelTextId infomationLabel;

    public RewardWindowController2 rewardCtrl2;
    public SystemWindowController ststemWindowCtrl;

    /// <summary>
    /// False before Init. After Init it is true while the animation or the system window is active,
    /// and that holds back BattleResultMain's step changes.
    /// </summary>
    public bool IsActive {
        get {
            if (isInit == false) return false;
            if (uiRootAnimCtrl.IsActive) return true;
            if (ststemWindowCtrl.IsActive) return true;
            return false;
        }
    }

    bool isNextBtn = false;
    bool tagItemOpen = false;

    bool isInit = false;

    public void Init(BattleResultMain b_result_main) {
        // Only the first call has any effect.
        if (isInit) return;
        isInit = true;

        bResultMain = b_result_main;

        if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
            mAudition = SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
            auditionEndResult = SingletonMonoBehaviour<GameMain>.instance.toBattle.auditionEndResult;
        }

        Debug.Log("Awake:GameObject");

        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

        EventDelegate.Add(endButton.onClick, bResultMain.EndButtonClick);
        EventDelegate.Add(nextButton.onClick, NextButtonClick);

        // Prizes are appended C to S for score, then chain, then challenge, then audition and
        // common. The reward window receives them in this order, and null lists are skipped.
        PrizeListAddExtra(auditionEndResult.showPrizeScoreC);
        PrizeListAddExtra(auditionEndResult.showPrizeScoreB);
        PrizeListAddExtra(auditionEndResult.showPrizeScoreA);
        PrizeListAddExtra(auditionEndResult.showPrizeScoreS);
        PrizeListAddExtra(auditionEndResult.showPrizeChainC);
        PrizeListAddExtra(auditionEndResult.showPrizeChainB);
        PrizeListAddExtra(auditionEndResult.showPrizeChainA);
        PrizeListAddExtra(auditionEndResult.showPrizeChainS);
        PrizeListAddExtra(auditionEndResult.showPrizeChallC);
        PrizeListAddExtra(auditionEndResult.showPrizeChallB);
        PrizeListAddExtra(auditionEndResult.showPrizeChallA);
        PrizeListAddExtra(auditionEndResult.showPrizeChallS);
        PrizeListAddExtra(auditionEndResult.showPrizeAudition);
        PrizeListAddExtra(auditionEndResult.showPrizeCommon);

        // At least one prize makes Step show the Next button and the reward window.
        tagItemOpen = (showPrizeList.Count > 0) ? true : false;

        infomationLabel.SetText(mAudition.textId, 2);

        Debug.Log("showPrizeList.count=" + showPrizeList.Count);
    }

    void PrizeListAddExtra(List<ShowPrize> show_prize_list) {
        if (show_prize_list == null) return;
        showPrizeList.AddRange(show_prize_list);
    }

    int TAG_COUNT = Animator.StringToHash("Count"), TAG_WAIT = Animator.StringToHash("Wait");

    void OnDestroy() {
        Debug.Log("Destroy");
    }

    void Start() {
        StartCoroutine(Step());
    }

    IEnumerator Step() {
        // Start may run before Init, so the coroutine waits until Init has set the controller and
        // the result data.
        while (isInit == false) {
            yield return 0;
        }

        while (uiRootAnimCtrl.TagCheck(TAG_COUNT) == false) {
            yield return 0;
        }

        // A win sets CallState 1 with the clear voice, and any other result sets 2 with the
        // failure voice. The stamp trigger follows either way.
        if (auditionEndResult.result == KotodamaSetting.BattleResult.Win) {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 1);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.BattleTutorialClear);
        }
        else {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 2);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.BattleTutorialFailure);
        }
        uiRootAnimCtrl.SetTrigger(STAMP_TRG);

        // There is no score counting here. After the Wait-tagged state, the prize branch follows
        // at once.
        while (uiRootAnimCtrl.TagCheck(TAG_WAIT) == false) {
            yield return 0;
        }

        if (tagItemOpen == false) {
            uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
            yield break;
        }

        uiRootAnimCtrl.SetBool(NEXTBTN_BOOL, true);
        // Set only by NextButtonClick, which Init wires to nextButton.
        while (isNextBtn == false) {
            yield return 0;
        }

        rewardCtrl2.Open();
        rewardCtrl2.SetPrizeList(showPrizeList, ststemWindowCtrl, null);

        uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
        uiRootAnimCtrl.SetBool(NEXTBTN_BOOL, false);
    }

    void Update() {

    }

    void NextButtonClick() {
        isNextBtn = true;
    }

    public void ChangStep1() {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, false);

        AuditionLogo.LogoSetting(logoYard, mAudition);

    }

    /// <summary>
    /// Closing is left to the animator through End_bool. IsActive stays true until the controller
    /// reports itself inactive.
    /// </summary>
    public void EndScene() {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
    }

}
