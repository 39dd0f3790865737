/*
 * Counts numeric labels up to their targets and keeps the looping score sound playing only while a
 * counter is moving. InitLabel gives each label a timer-based ParamChange. SetTargetScore sets
 * where it should end. UpdateCheck or UpdateCheckAll must be called once per frame to advance and
 * redraw, and returns true while values still change.
 */
using System.Collections.Generic;
using UnityEngine;

public class IncrementSE
{
    private bool SELoop;

    private Dictionary<UiLabelTextId, ParamChange> labelParamDict = new Dictionary<UiLabelTextId, ParamChange>();

    public void InitLabel(UiLabelTextId label, int init_score)
    {
        ParamChange pc = new ParamChange(ParamChange.CalcMode.Timer, 1f, 0f);
        pc.ResetTarget(init_score);
        // Dictionary.Add throws on a label that is already present, so each label can be
        // initialized only once.
        labelParamDict.Add(label, pc);
        LabelUpdate(label, init_score);
    }

    public void SetTargetScore(UiLabelTextId label, int tgt_score)
    {
        if (labelParamDict.ContainsKey(label) == false)
        {
            return;
        }

        labelParamDict[label].UpdateParam(tgt_score);
    }

    public bool UpdateCheckAll()
    {
        bool ret = false;
        foreach (var pair in labelParamDict)
        {
            if (pair.Value.IsParamUpdate == true)
            {
                ret = true;
                pair.Value.UpdateParam();
                LabelUpdate(pair.Key, pair.Value.NowParamI);
            }
        }

        SeUpdate(ret);
        return ret;
    }

    public bool UpdateCheck(UiLabelTextId label)
    {
        if (labelParamDict.ContainsKey(label) == false)
        {
            return false;
        }

        bool ret = false;
        if (labelParamDict[label].IsParamUpdate == true)
        {
            ret = true;
            labelParamDict[label].UpdateParam();
            LabelUpdate(label, labelParamDict[label].NowParamI);
        }

        SeUpdate(ret);
        return ret;
    }

    /// <summary>
    /// Reacts only to a change of state. A true after false starts the loop, a false after true
    /// stops it, and repeated values do nothing.
    /// </summary>
    private void SeUpdate(bool ret)
    {
        if (SELoop == ret)
        {
            return;
        }

        SELoop = ret;
        if (SELoop == true)
        {
            KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
        }
        else
        {
            KotodamaSound.StopSELoop();
        }
    }

    private void LabelUpdate(UiLabelTextId label, int param)
    {
        label.SetLabelText(param.ToString());
    }
}
