/*
 * Shows battle title banners, chain counts, skill and order captions and character lines by
 * setting animator parameters on a controller added in Awake. StartTitle turns generic kinds into
 * mode-specific ones using static Btl2Main flags and then IsHonban. It then sets the title
 * trigger, the integer kind and the enemy flag, and plays a matching sound. The other entry points
 * fill labels and then either call StartTitle or set animator bools directly. Update keeps the
 * animator speed in step with SetSpeed.
 */
using Kotodama;
using UnityEngine;
using UnityEngine.UI;

public class Btl2UiTitle : MonoBehaviour
{
    private const string TITLE_TRG = "TitleGeneral_trg";
    private const string TITLE_INT = "TitleKind_int";
    private const string ENEMY_BOOL = "Enemy_bool";
    private const string CHAIN_TRG = "Chain_trg";
    private const string SERIF_BOOL = "Serif_bool";
    // Order用
    private const string ORDERSKIP_TRG = "OrderSkip_trg";
    // Skill用
    private const string SKILLSKIP_TRG = "SkillSkip_trg";

    /// <summary>
    /// Each value is sent unchanged as the TitleKind_int integer, so renumbering a member changes
    /// what the animator receives.
    /// </summary>
    public enum KindParam : int
    {
        /// <summary>
        /// 1オーディション開始
        /// </summary>
        AuditionStart = 1,
        /// <summary>
        /// 2ユーザーターン
        /// </summary>
        UserTurn = 2,
        /// <summary>
        /// 3敵ターン
        /// </summary>
        EnemyTurn = 3,
        /// <summary>
        /// 11 1st ROUND
        /// </summary>
        FirstRound = 11,
        /// <summary>
        /// 12 2nd ROUND
        /// </summary>
        SecondRound = 12,
        /// <summary>
        /// 13 FINAL ROUND
        /// </summary>
        FinalRound = 13,
        /// <summary>
        /// 21 開演
        /// </summary>
        PerformanceStart = 21,

        /// <summary>
        /// 101 Winner
        /// </summary>
        Winner = 101,
        /// <summary>
        /// 102 Loser
        /// </summary>
        Loser = 102,
        /// <summary>
        /// 103 Clear
        /// </summary>
        Clear = 103,
        /// <summary>
        /// 104 Failure
        /// </summary>
        Failure = 104,
        /// <summary>
        /// 110 開演結果：WINNER相当
        /// </summary>
        PerformanceClear = 110,
        /// <summary>
        /// 111 開演結果：LOSER相当
        /// </summary>
        PerformanceFailure = 111,

        /// <summary>
        /// 151ミッション挑戦
        /// </summary>
        MissionStart = 151,
        /// <summary>
        /// 152ミッションクリア
        /// </summary>
        MissionClear = 152,
        /// <summary>
        /// 153ミッション失敗
        /// </summary>
        MissionFailure = 153,

        /// <summary>
        /// 161 練習開始
        /// </summary>
        TutorialStart = 161,

        /// <summary>
        /// 171 昇格戦開始
        /// </summary>
        LeagueStart = 171,

        /// <summary>
        /// 181 一騎打ち開始
        /// </summary>
        BattleStart = 181,

        /// <summary>
        /// 201 カード使用
        /// </summary>
        CardNormal = 201,
        /// <summary>
        /// 301 上限発動
        /// </summary>
        Burst = 301,

        /// <summary>
        /// 401 オーダー開始
        /// </summary>
        OrderStart = 401,
        /// <summary>
        /// 402 オーダークリア
        /// </summary>
        OrderClear = 402,
    }

    /*
		1オーディション開始
		2ユーザーターン
		3敵ターン
		11 1st ROUND
		12 2nd ROUND
		13 FINAL ROUND
		21 本番開始
		101 Winner
		102 Loser
		103 Clear
		104 Failure
		110 開演結果：WINNER相当
		111 開演結果：LOSER相当
		151 ミッション挑戦
		152 ミッションクリア
		153 ミッション失敗
		161 練習開始
		171 昇格戦開始
		181 一騎打ち開始
		201 カード使用
		301 上限発動
		401 オーダー開始
		402 オーダークリア
	*/

    // Ui全体の
    [SerializeField]
    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    [SerializeField]
    public UiLabelTextId serifLabel;

    [SerializeField]
    public UiLabelTextId order01Label;
    [SerializeField]
    public UiLabelTextId order02Label;


    [SerializeField]
    public UiLabelTextId userChainLabel;
    [SerializeField]
    public UiLabelTextId userSkillNameLabel;
    [SerializeField]
    public UiLabelTextId userSkillScoreLabel;

    [SerializeField]
    public UiLabelTextId enemyChainLabel;
    [SerializeField]
    public UiLabelTextId enemySkillNameLabel;
    [SerializeField]
    public UiLabelTextId enemySkillScoreLabel;

    /// <summary>
    /// Hash of the Wait state tag, used by IsActive to tell when the title animation has returned
    /// to rest.
    /// </summary>
    private int TagWait = Animator.StringToHash("Wait");

    /// <summary>
    /// Debug用
    /// </summary>
    [SerializeField]
    public float SetSpeed;

    /// <summary>
    /// Read by StartTitle only when none of the Btl2Main mode flags is set.
    /// </summary>
    private bool IsHonban
    { get; set; }
    public void SetHonban(bool flag)
    {
        IsHonban = flag;
    }

    /// <summary>
    /// Reports true until the animator is in a Wait-tagged state and the controller is idle.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (!uiRootAnimCtrl.TagCheck(TagWait))
            {
                return true;
            }
            if (uiRootAnimCtrl.IsActive)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// The controller is created here, so every other member can use uiRootAnimCtrl from the first
    /// frame.
    /// </summary>
    void Awake()
    {
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
    }

    void Update()
    {
        if (SetSpeed == 0.0f)
        {
            SetSpeed = 1.0f;
        }
        // The speed is written only when it differs from SetSpeed.
        if (uiRootAnimCtrl.speed != SetSpeed)
        {
            uiRootAnimCtrl.speed = SetSpeed;
        }
    }

    /// <summary>
    /// Only the acting side's chain label is updated; the other side keeps its previous number. The
    /// enemy bool then selects which side the chain animation uses.
    /// </summary>
    public void StartChain(int chain_num, bool is_enemy)
    {
        if (!is_enemy)
        {
            userChainLabel.SetLabelText(chain_num.ToString());
        }
        else
        {
            enemyChainLabel.SetLabelText(chain_num.ToString());
        }

        uiRootAnimCtrl.SetTrigger(CHAIN_TRG);
        uiRootAnimCtrl.SetBoolNoCheck(ENEMY_BOOL, is_enemy);
    }

    /// <summary>
    /// The skip parameter is set to false before the new skill title starts. StartTitle with
    /// CardNormal plays no sound.
    /// </summary>
    public void StartSkill(string skill_name, string skill_eft, bool is_enemy)
    {
        uiRootAnimCtrl.SetBoolNoCheck(SKILLSKIP_TRG, false);

        if (!is_enemy)
        {
            userSkillNameLabel.SetLabelText(skill_name);
            userSkillScoreLabel.SetLabelText(skill_eft);
        }
        else
        {
            enemySkillNameLabel.SetLabelText(skill_name);
            enemySkillScoreLabel.SetLabelText(skill_eft);
        }

        StartTitle(KindParam.CardNormal, is_enemy);
    }

    /// <summary>
    /// スキルスキップされたとき用
    /// </summary>
    public void SkillSkip()
    {
        uiRootAnimCtrl.SetTriggerNoCheck(SKILLSKIP_TRG);
    }

    /// <summary>
    /// The second order label is emptied so that text left from an earlier clear does not show
    /// under a new start.
    /// </summary>
    public void JudegeStart(string text, bool is_enemy)
    {
        order01Label.SetLabelText(text);
        order02Label.SetLabelText(string.Empty);

        uiRootAnimCtrl.SetBoolNoCheck(ORDERSKIP_TRG, false);

        StartTitle(KindParam.OrderStart, is_enemy);
    }

    /// <summary>
    /// 互換性の無い表示。<br/>
    /// 2つ表示するので、clearほど。
    /// </summary>
    /// <param name="text"></param>
    /// <param name="text2"></param>
    /// <param name="is_enemy"></param>
    public void JudegeClear(string text, string text2, bool is_enemy)
    {
        order01Label.SetLabelText(text);
        order02Label.SetLabelText(text2);

        uiRootAnimCtrl.SetBoolNoCheck(ORDERSKIP_TRG, false);

        StartTitle(KindParam.OrderClear, is_enemy);
    }

    /// <summary>
    /// Orderスキップされたとき用
    /// </summary>
    public void JudgeTitleSkip()
    {
        uiRootAnimCtrl.SetTriggerNoCheck(ORDERSKIP_TRG);
    }

    /// <summary>
    /// TitleのタイトルStart
    /// </summary>
    public void StartTitle(KindParam param, bool is_enemy)
    {
        if (Btl2Main.mAuditionBattleMode)
        {
            if (param == KindParam.AuditionStart)
            {
                param = KindParam.BattleStart;
            }
        }
        else if (Btl2Main.mAuditionLeagueMode)
        {
            if (param == KindParam.AuditionStart)
            {
                param = KindParam.LeagueStart;
            }
        }
        else if (Btl2Main.mAuditionTutorial)
        {
            if (param == KindParam.AuditionStart)
            {
                param = KindParam.TutorialStart;
            }
        }
        else if (Btl2Main.mAuditionSingle)
        {
            switch (param)
            {
                case KindParam.Clear: param = KindParam.MissionClear; break;
                case KindParam.Failure: param = KindParam.MissionFailure; break;
                default:
                    if (param == KindParam.AuditionStart)
                    {
                        param = KindParam.MissionStart;
                    }
                    break;
            }
        }
        else if (IsHonban)
        {
            switch (param)
            {
                case KindParam.Clear: param = KindParam.PerformanceClear; break;
                case KindParam.Failure: param = KindParam.PerformanceFailure; break;
                default:
                    if (param == KindParam.AuditionStart)
                    {
                        param = KindParam.PerformanceStart;
                    }
                    break;
            }
        }

        Debug.Log("StartTitle" + param + "/" + is_enemy);
        uiRootAnimCtrl.SetTrigger(TITLE_TRG);
        uiRootAnimCtrl.SetInteger(TITLE_INT, (int)param);
        uiRootAnimCtrl.SetBoolNoCheck(ENEMY_BOOL, is_enemy);

        // The sound follows the kind after remapping. CardNormal, OrderStart and OrderClear leave
        // se_num at None. MissionClear and PerformanceClear share the win sound with Winner.
        KotodamaSound.SeList se_num = KotodamaSound.SeList.None;
        switch (param)
        {
            case KindParam.Winner:
            case KindParam.Clear:
            case KindParam.PerformanceClear:
                se_num = KotodamaSound.SeList.BtlWin;
                break;
            case KindParam.Loser:
            case KindParam.Failure:
            case KindParam.PerformanceFailure:
                se_num = KotodamaSound.SeList.BtlLost;
                break;

            case KindParam.AuditionStart:
            case KindParam.MissionStart:
            case KindParam.PerformanceStart:
            case KindParam.TutorialStart:
            case KindParam.LeagueStart:
            case KindParam.BattleStart:
                se_num = KotodamaSound.SeList.BtlStart;
                break;
            case KindParam.MissionClear:
                se_num = KotodamaSound.SeList.BtlWin;
                break;
            case KindParam.MissionFailure:
                se_num = KotodamaSound.SeList.BtlLost;
                break;

            case KindParam.UserTurn:
            case KindParam.EnemyTurn:
                se_num = KotodamaSound.SeList.BtlTurnChange;
                break;
            case KindParam.FirstRound:
            case KindParam.SecondRound:
            case KindParam.FinalRound:
                se_num = KotodamaSound.SeList.BtlAppealStart;
                break;
            case KindParam.CardNormal:
                break;
            case KindParam.Burst:
                se_num = KotodamaSound.SeList.BtlBurstMax;
                break;

            case KindParam.OrderStart:
                break;
            case KindParam.OrderClear:
                break;
        }
        KotodamaSound.PlaySE(se_num);
    }

    // キャラのセリフ再生
    public void StartSerif(string serif)
    {
        serifLabel.SetLabelText(serif);
        uiRootAnimCtrl.SetBoolNoCheck(SERIF_BOOL, true);
    }

    public void EndSerif()
    {
        uiRootAnimCtrl.SetBoolNoCheck(SERIF_BOOL, false);
    }
}
