/*
 * Selects and tracks a per-match judge condition from the m_Judge master rows that share one judge
 * id. Each new rally number drives a small state machine: None and End run a start check, while
 * Start and Active run an active check. In a start check, a row whose rally window contains the
 * rally can start after a random roll. While a judge is set, CheckJudge tests a rally log against
 * the judge's target condition, SetJudgeEffectParam applies its reward to a player status and
 * counts the clear, and the text and limit getters expose the judge for display. InitJudge must
 * run before UpdateJudgeRound, because the row list is only filled there.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Kotodama;

//==============================================
// 試合審判クラス
//==============================================
public class Btl2SystemJudge
{
    /// <summary>
    /// Start and End each last for one pass only: a repeated call for the same rally turns Start
    /// into Active and End into None.
    /// </summary>
    public enum JudgeState
    {
        None , //条件検索中
        Start ,//開始
        Active ,//システム有効中
        End , //クリア条件外
    }

    /// <summary>
    /// Cast directly from the row's cardLimitation value, so these numbers must match the master
    /// data: HandIdx01 to HandIdx05 take 1 to 5, and TurnChange takes 9.
    /// </summary>
    public enum JudgePlayLimit
    {
        None,
        HandIdx01,
        HandIdx02,
        HandIdx03,
        HandIdx04,
        HandIdx05,
        TurnChange = 9,
    }

    //試合ごとの審判情報
    private List<m_Judge> mJudgeList;

    private JudgeState judgeState; //審判の状態
    private m_Judge nowJudge; //有効ジャッジ
    /// <summary>
    /// Counts clears of the current judge; it is reset to 0 when a judge starts and picks which
    /// clear text row ClearText reads.
    /// </summary>
    private int judgeClearNum; //クリアカウント
    /// <summary>
    /// Starts at -1 so that the first call is never treated as a repeat of the previous rally.
    /// </summary>
    private int judgeRallyNum = -1; //前回ジャッジチェック時のラリー数

#region デバッグ用
    //デバッグ用
    public m_Judge DebugGetMJudge()
    {
        return mJudgeList[0];
    }
    //デバッグ用
    public void DebugSetMJudge(m_Judge mj)
    {
        // Replaces the first row and restarts from None; lowering the stored rally number makes
        // the next UpdateJudgeRound for the same rally run the checks again instead of returning
        // early.
        mJudgeList[0] = mj;
        judgeState = JudgeState.None;
        judgeRallyNum--;
    }
#endregion

    //  初期化
    public Btl2SystemJudge()
    {
    }

    public m_Judge NowJudge
    {
        get { return nowJudge; }
    }

    public JudgeState NowJudgeState
    {
        get { return judgeState; }
    }

    public bool IsActive
    {
        get { return nowJudge != null ? true : false; }
    }

    //ジャッジ情報の初期化
    public void InitJudge(int judge_id)
    {
        // Keeps every row with this id, and JudgeStartCheck tries them in list order; all tracking
        // is reset so a new match starts from None.
        mJudgeList = KotodamaDataManager.getMst<m_Judge>().Where(p => p.id == judge_id).ToList();

        nowJudge = null;
        judgeState = JudgeState.None;
        judgeRallyNum = -1;
        judgeClearNum = 0;
    }

    //ジャッジチェック
    public JudgeState UpdateJudgeRound(int now_rally_num)
    {
        //ラリー数が前回と変わっていなかったら何もしない
        //※その「ラリー」で実行される事だけを行う為
        if (judgeRallyNum == now_rally_num)
        {
            // Same rally as the last check: only the one-pass states advance, so Start is reported
            // once and then Active, and End once and then None.
            if (judgeState == JudgeState.Start)
                judgeState = JudgeState.Active;
            if(judgeState == JudgeState.End)
                judgeState = JudgeState.None;
            
            return judgeState;
        }

        // The rally is recorded before branching, so any further call for it takes the
        // early-return path.
        judgeRallyNum = now_rally_num;
        switch (judgeState)
        {
            case JudgeState.None:
                JudgeStartCheck(now_rally_num);
                break;
            case JudgeState.Start:
                JudgeActiveCheck(now_rally_num);
                break;
            case JudgeState.Active:
                JudgeActiveCheck(now_rally_num);
                break;
            // After an end, the start check runs again, so a new judge can begin on the very next
            // rally.
            case JudgeState.End:
                JudgeStartCheck(now_rally_num);
                break;
        }

        Debug.Log("UpdateJudgeRound:" + judgeRallyNum + "/" + judgeState);
        return judgeState;
    }

    //開始確認
    private void JudgeStartCheck(int now_rally_num)
    {
        foreach (var mj in mJudgeList)
        {
            // The window is half-open: fromNum 3 and toNum 6 cover rallies 3, 4 and 5.
            if (mj.fromNum <= now_rally_num && now_rally_num < mj.toNum)
            {
                // Range(int, int) excludes its maximum, so temp is 0 to 999, and a row passes when
                // rate >= temp; e.g. rate 300 passes for 301 of the 1000 values. The first row
                // that passes is taken, and later rows are not rolled.
                int temp = UnityEngine.Random.Range(0, 1000);
                Debug.Log("JudgeStartCheck:" + mj.fromNum + " <= " + now_rally_num + " < " + mj.toNum + " / " + mj.rate + " >= " + temp);

                if (mj.rate >= temp)
                {
                    judgeState = JudgeState.Start;
                    nowJudge = mj;
                    judgeClearNum = 0;
                    return;
                }
            }
        }

        //どれにも引っかからなかった
        judgeState = JudgeState.None;
        // Reached when no window contains the rally or every roll failed.
        nowJudge = null;
    }

    //  アクティブ確認
    private void JudgeActiveCheck(int now_rally_num)
    {
        //※ここにくるには NowJudge==null ではないはずだが一応チェック
        if (nowJudge == null)
            return;

        // The judge stays active while the rally is before toNum. At or past toNum, another row is
        // tried for this rally; if none starts, the state becomes End for one pass rather than
        // None.
        if (now_rally_num < nowJudge.toNum)
        {
            judgeState = JudgeState.Active;
        }
        else
        {
            JudgeStartCheck(now_rally_num);

            if (judgeState == JudgeState.None)
                judgeState = JudgeState.End;
        }
    }

    //判定する
    public bool CheckJudge(Btl2LogRally log_rally)
    {
        if (IsActive == false)
            return false;

        var cardData = log_rally.card;
        // The judge row's target kind and parameter use the same kinds as card skills. Each case
        // compares one field of the played card or rally log with the parameter, and any kind not
        // listed never matches.
        CardSkill.TgtExtra extraType = (CardSkill.TgtExtra)NowJudge.tgtExtra;
        int extraTypeParam = NowJudge.trgExtraParam;
        switch (extraType)
        {
            case CardSkill.TgtExtra.Attr:
                if (cardData.Attr == (CardBase.Attribute)extraTypeParam)
                    return true;
                break;
            case CardSkill.TgtExtra.Type:
                if (cardData.Ctype == (CharaType)extraTypeParam)
                    return true;
                break;
            case CardSkill.TgtExtra.Cost:
                //札のコストで判定
                if (cardData.Cost == extraTypeParam)
                    return true;
                break;
            case CardSkill.TgtExtra.Programs:
                //言語テーブルと比較
                if (cardData.PgTextId == extraTypeParam)
                    return true;
                break;
            case CardSkill.TgtExtra.Chain:
                //チェインは一定以上の物を対象にする
                if (log_rally.nowChain >= extraTypeParam && log_rally.result == AttrResult.Win)
                    return true;
                break;
            case CardSkill.TgtExtra.CardTotalScore:
                //スコアが一定以上の場合
                if (log_rally.ResultScore() >= extraTypeParam)
                    return true;
                break;
        }
        return false;
    }

    //エフェクトを与える
    public void SetJudgeEffectParam( Btl2SystemStatus judgePlayer)
    {
        if (IsActive == false)
            return;

        CardSkill.EftType eftType = (CardSkill.EftType)NowJudge.eftType;
        int eftVal = NowJudge.eftParam;

        // Both counters rise before the effect is applied, even when the effect type matches no
        // case.
        judgePlayer.JudgeClearNum++;
        judgeClearNum++;

        switch (eftType)
        {
            case CardSkill.EftType.ScoreAdd:
                judgePlayer.RoundScore += eftVal;
                break;
            case CardSkill.EftType.CostRecovery:
                // RoundCost accumulates the cost spent, since each played card adds to it, so a
                // recovery subtracts from it, as skill cost effects do in Btl2LogRally.
                judgePlayer.RoundCost -= eftVal; ;
                break;
            case CardSkill.EftType.BurstGaugeAdd:
                judgePlayer.BurstGaugeAdd(eftVal);
                break;
        }
    }

    //  システムステータス用の追加文章に適用

    //開始文章
    public string StartText()
    {
        if (IsActive == false)
            return string.Empty;
        // Row 1 of the condition text is the start text; its placeholders are filled from the
        // judge's effect and target values.
        string text = AllCsvList.instance.GetText(nowJudge.conditionTextId, 1);

        return Kotodama.CardSkill.SkillTextReplace(text, NowJudge.eftParam, (CardSkill.TgtExtra)NowJudge.tgtExtra, NowJudge.trgExtraParam);
    }
    //クリア文章
    public string ClearText()
    {
        if (IsActive == false)
            return string.Empty;
        // Clear texts follow the start text: after the first clear judgeClearNum is 1, so row 2 is
        // read.
        return AllCsvList.instance.GetText(nowJudge.conditionTextId, 1 +judgeClearNum);
    }
    //効果文章
    public string EffectText()
    {
        if (IsActive == false)
            return string.Empty;
        return CardSkill.SkillEftTypeText(NowJudge.eftType, NowJudge.eftParam, (CardSkill.TgtExtra)NowJudge.tgtExtra, NowJudge.trgExtraParam);
    }
    //失敗文章
    public string FaieldText()
    {
        if (IsActive == false)
            return string.Empty;

        // A failedTextId of 0 means there is no failure text.
        if (nowJudge.failedTextId == 0)
            return string.Empty;

        return AllCsvList.instance.GetText(nowJudge.failedTextId, 1);

    }


    //インフォテキストで使うId
    public int InfoTextId()
    {
        if (IsActive == false)
            return 0;
        return nowJudge.infoTextId;
    }
    //出して良い札は一枚か、それともターンチェンジか
    public JudgePlayLimit cardLimitation()
    {
        if (IsActive == false)
            return JudgePlayLimit.None;
        return (JudgePlayLimit)nowJudge.cardLimitation;

    }
}
