/*
 * Shows the league result panel. Init reads the audition data and end result from GameMain's
 * toBattle, wires the buttons, gathers the prizes and sets the four counting labels. The Step
 * coroutine, started from Start, drives the panel animation by waiting on animator tags, steps the
 * labels toward their targets, and then either shows the close button or waits for Next and opens
 * the reward window. BattleResultMain watches IsActive and calls ChangStep1 and EndScene to open
 * and close the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

public class BattleResultLeague : MonoBehaviour {
    const string END_BOOL_NAME = "End_bool";
    const string SKIP_TRG = "Skip_trg";
    const string CLOSEBTN_TRG = "CloseBtn_trg";
    const string CALLSTATE_INT = "CallState_int";
    const string STAMP_TRG = "Stamp_trg";
    const string NEXTBTN_BOOL = "NextBtn_bool";
    const string BTN_TRUE_TRG = "BtnTrue_trg";
    const string RANKUP_TRG = "RankUp_trg";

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

    public UiLabelTextId rankPointLabel, nextRankPointLabel, eventPointLabel, totalEventPointLabel;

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
    /// <summary>
    /// Set in Init to true when at least one prize was gathered. It decides whether Step shows the
    /// Next button and the reward window.
    /// </summary>
    bool tagItemOpen = false;

    bool isInit = false;

    public void Init(BattleResultMain b_result_main) {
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

        // Audition prizes come before common prizes in the list given to the reward window. A null
        // list adds nothing.
        PrizeListAddExtra(auditionEndResult.showPrizeAudition);
        PrizeListAddExtra(auditionEndResult.showPrizeCommon);

        tagItemOpen = (showPrizeList.Count > 0) ? true : false;

        // The labels start at 0 and 100*1000 and get their targets below. For example, a
        // totalScore of 2500 gives targets of 2500 and 7500, and a maxChain of 40 gives 40 and
        // 10040.
        incSE.InitLabel(rankPointLabel, 0);
        incSE.InitLabel(nextRankPointLabel, 100*1000);
        incSE.InitLabel(eventPointLabel, 0);
        incSE.InitLabel(totalEventPointLabel, 100*1000);

        incSE.SetTargetScore(rankPointLabel, auditionEndResult.totalScore);
        incSE.SetTargetScore(nextRankPointLabel, 10000 - auditionEndResult.totalScore);
        incSE.SetTargetScore(eventPointLabel, auditionEndResult.maxChain);
        incSE.SetTargetScore(totalEventPointLabel, 10000 + auditionEndResult.maxChain);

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

    IncrementSE incSE = new IncrementSE();
    IEnumerator Step() {
        // Start may run before Init, so the coroutine waits until Init has set the controller and
        // the result data.
        while (isInit == false) {
            yield return 0;
        }

        while (uiRootAnimCtrl.TagCheck(TAG_COUNT) == false) {
            yield return 0;
        }

        // CallState is 1 for a win and 2 for any other result. The stamp trigger fires in both
        // cases.
        if (auditionEndResult.result == KotodamaSetting.BattleResult.Win) {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 1);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle026);
        }
        else {
            uiRootAnimCtrl.SetInteger(CALLSTATE_INT, 2);
            KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle027);
        }
        uiRootAnimCtrl.SetTrigger(STAMP_TRG);

        while (uiRootAnimCtrl.TagCheck(TAG_WAIT) == false) {
            yield return 0;
        }

        // Steps both rank labels once per frame. The loop ends when UpdateCheck reports that
        // nextRankPointLabel is finished.
        do {
            yield return 0;
            incSE.UpdateCheck(rankPointLabel);
        } while (incSE.UpdateCheck(nextRankPointLabel));
        
        if(auditionEndResult.newMaxScore)
        {
            // ランクUP
            uiRootAnimCtrl.SetTrigger(RANKUP_TRG);
        }
        
        yield return new WaitForSeconds(0.5f);

        do {
            yield return 0;
            incSE.UpdateCheck(eventPointLabel);
        } while (incSE.UpdateCheck(totalEventPointLabel));

        yield return new WaitForSeconds(0.5f);

        // With no prizes, the close button is shown and the coroutine ends without the Next step.
        if (tagItemOpen == false) {
            uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
            yield break;
        }

        uiRootAnimCtrl.SetBool(NEXTBTN_BOOL, true);
        while (isNextBtn == false) {
            yield return 0;
        }

        // Once Next is clicked, the reward window gets the full prize list. The close button then
        // appears and the Next button is hidden.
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
    /// Sets End_bool. The main controller does not move to its next step until IsActive turns
    /// false.
    /// </summary>
    public void EndScene() {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
    }
}
