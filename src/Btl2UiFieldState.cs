/*
 * Shows icons for the latest rally's field state in a fixed set of slots. Init caches Btl2Main and
 * each icon's parent position as a slot, and enables the judge-clear counter only in single
 * audition mode. UpdateIcon copies the last rally's field state and hands it to a coroutine. That
 * coroutine closes icons whose name is no longer listed and waits a second if any closed. It then
 * refreshes icons that match, fills empty icons with new names, and orders all icons into slots by
 * priority. UpdateIconOld runs the same steps within one frame, without the wait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

public class Btl2UiFieldState : MonoBehaviour {
    //コンポーネント
    private Btl2Main btl2Main;
    //アクセサ
    private Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
    private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
    private bool IsMyServe { get { return btl2Sys.IsMyServe; } }
    /// <summary>
    /// Icon components; each moves its parent transform between slots.
    /// </summary>
    public List<Btl2UiFieldStateIcon> stateList = new List<Btl2UiFieldStateIcon>();
    private List<Vector3> statePosList = new List<Vector3>();
    public UiLabelTextId JudgeClearCountLabel;
    private bool isInit = false;

    //状態
    private enum IconState {None,Create,Delete,DelCre }

    /* ========================================================================================== */
    //MonoBehaviour
    /* ========================================================================================== */
    //public
    public void Init(Btl2Main btl2_main) {
        if (isInit) return;
        btl2Main = btl2_main;
        isInit = true;

        foreach (Btl2UiFieldStateIcon b_icon in stateList) {
            // The starting parent positions become the slot positions, and SetMove targets slot i.
            statePosList.Add(b_icon.transform.parent.localPosition);
        }

        // Outside single audition mode the counter is hidden; otherwise it starts at 0.
        if (!Btl2Main.mAuditionSingle){
            JudgeClearCountLabel.enabled = false;
        }
        else {
            JudgeClearCountLabel.LabelReplaceP1ReWrite(0);
        }
    }
    public void UpdateIconOld() {
        if (!isInit) return;
        // Before any rally there is nothing to show.
        if (btl2Sys.LastRally == null) return;
        Btl2LogRallyFieldState state_copy = btl2Sys.LastRally.fieldState.StateCopy();
        List<Btl2SystemLogFieldTurnParam> icon_list = state_copy.GetDispFieldParamList();


        //Delete
        foreach (Btl2UiFieldStateIcon b_icon in stateList) {
            bool name_check = false;
            foreach (Btl2SystemLogFieldTurnParam icon_info in icon_list) {
                // Compares against every listed name; a single match keeps the icon.
                if (b_icon.CheckParamIconName(icon_info.IconName)) {
                    name_check = true;
                }
            }
            if (!name_check) {
                Debug.Log("name_check == false " + b_icon.GetParamIconName());
                b_icon.CloseParam();
                // A closed icon gets priority 9999, which sorts it after shown ones into the later
                // slots.
                b_icon.prio = 9999;
            }
        }

        //Create or SetIconUpperStack
        foreach (Btl2SystemLogFieldTurnParam icon_info in icon_list) {
            bool set_check = false;
            foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                if (b_icon.CheckParamIconName(icon_info.IconName)) {
                    Debug.Log("b_icon.CheckParamIconName " + icon_info.IconName);
                    // Same name, so SetParam only refreshes the text and turn labels.
                    b_icon.SetParam(icon_info.IconName, icon_info);
                    set_check = true;
                    b_icon.prio = icon_info.priority;
                    break;
                }
            }
            if (set_check) {
            }
            else {
                foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                    // Takes the first empty icon; if none is free, this entry is not shown.
                    if (!b_icon.IsIconSet) {
                        Debug.Log("b_icon.IsActive == false " + icon_info.IconName);
                        b_icon.SetParam(icon_info.IconName, icon_info);
                        b_icon.prio = icon_info.priority;
                        break;
                    }
                }
            }
        }

        List<int> prio_list = new List<int>();
        foreach (Btl2UiFieldStateIcon b_icon in stateList) {
            prio_list.Add(b_icon.prio);
            Debug.Log("prio_list=" + b_icon.prio);
        }
        // Ascending order, so slot 0 gets the smallest priority. For priorities 9999, 2 and 5 the
        // sorted list is 2, 5 and 9999, and the icon with 2 moves to slot 0.
        prio_list.Sort();
        // statePosList and prio_list both have one entry per icon, since both are built from
        // stateList.
        for (int i = 0; i < statePosList.Count; i++) {
            Debug.Log("2prio_list=" + prio_list[i]);
            foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                if (prio_list[i] == b_icon.prio) {
                    b_icon.SetMove(statePosList[i]);
                }
            }
        }
    }
    public void UpdateWorkJudgeClearCount() {
        if (Btl2Main.mAuditionSingle){
            // The counter changes only in single audition mode and shows the user's judge clear
            // count.
            JudgeClearCountLabel.LabelReplaceP1ReWrite(btl2Sys.UserStatus.JudgeClearNum);
        }
    }
    public void UpdateIcon() {
        if (!isInit) return;
        if (btl2Sys.LastRally == null) return;
        // The snapshot is taken now, before the coroutine starts.
        Btl2LogRallyFieldState state_copy = btl2Sys.LastRally.fieldState.StateCopy();
        List<Btl2SystemLogFieldTurnParam> icon_list = state_copy.GetDispFieldParamList();

        StartCoroutine(UpdateIenumrator(state_copy, icon_list));
    }
    IEnumerator UpdateIenumrator(Btl2LogRallyFieldState next_field_state, List<Btl2SystemLogFieldTurnParam> icon_list) {
        var isClose = false;
        //Delete
        foreach (Btl2UiFieldStateIcon b_icon in stateList) {
            bool name_check = false;
            foreach (Btl2SystemLogFieldTurnParam icon_info in icon_list) {
                if (b_icon.CheckParamIconName(icon_info.IconName)) {
                    name_check = true;
                }
            }
            if (!name_check) {
                Debug.Log("name_check == false " + b_icon.GetParamIconName());
                b_icon.CloseParam();
                b_icon.prio = 9999;
                isClose = true;
            }
        }
        if(isClose == true) {
            // The wait matches each icon's own one-second close delay, so the closing animations
            // play out before names are reassigned.
            yield return new WaitForSeconds(1.0f);
        }

        //Create or SetIconUpperStack
        foreach (Btl2SystemLogFieldTurnParam icon_info in icon_list) {
            bool set_check = false;
            foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                if (b_icon.CheckParamIconName(icon_info.IconName)) {
                    Debug.Log("b_icon.CheckParamIconName " + icon_info.IconName);
                    b_icon.SetParam(icon_info.IconName, icon_info);
                    set_check = true;
                    b_icon.prio = icon_info.priority;
                    break;
                }
            }
            if (set_check) {
            }
            else {
                foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                    if (!b_icon.IsIconSet) {
                        Debug.Log("b_icon.IsActive == false " + icon_info.IconName);
                        b_icon.SetParam(icon_info.IconName, icon_info);
                        b_icon.prio = icon_info.priority;
                        break;
                    }
                }
            }
        }

        List<int> prio_list = new List<int>();
        foreach (Btl2UiFieldStateIcon b_icon in stateList) {
            prio_list.Add(b_icon.prio);
            Debug.Log("prio_list=" + b_icon.prio);
        }
        prio_list.Sort();
        for (int i = 0; i < statePosList.Count; i++) {
            Debug.Log("2prio_list=" + prio_list[i]);
            foreach (Btl2UiFieldStateIcon b_icon in stateList) {
                if (prio_list[i] == b_icon.prio) {
                    b_icon.SetMove(statePosList[i]);
                }
            }
        }
    }
}
