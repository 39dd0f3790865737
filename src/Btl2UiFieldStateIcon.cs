/*
 * Drives one field-state icon through its animator. An empty iconName means the icon is free.
 * SetParam with a new name fires the create trigger, plays a sound and sets SetTrg. Update then
 * calls SetIcon once the animator reaches a Start-tagged state, and SetIcon fills the labels and
 * asynchronously loads the icon prefab into iconYard. CloseParam fires the delete trigger and
 * clears the name; in a Close-tagged state Update starts CloseIcon, which empties the yard and
 * labels after a second. SetMove starts a one-second slide of the parent that Update advances each
 * frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

public class Btl2UiFieldStateIcon : AnimatorPlayController {
    private const string ICON_CREATE_TRG = "Creat_trg";
    private const string ICON_DELETE_TRG = "Del_trg";
    private const string ICON_UP_TRG = "Up_trg";
    private const string ICON_DOWN_TRG = "Down_trg";

    public UiLabelTextId textLabel;
    public UiLabelTextId turnLabel;

    public GameObject iconYard;
    public int prio;

    private Btl2SystemLogFieldTurnParam turnParam;

    //アニメ
    private int TAG_START = Animator.StringToHash("Start");
    private int TAG_CLOSE = Animator.StringToHash("Close");

    private string iconName = string.Empty;

    private bool CloseTrg;
    private bool SetTrg;
    private Coroutine closeRoutine;

    /// <summary>
    /// Timer mode over 1.0 seconds.
    /// </summary>
    private ParamChange moveParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0f);
    public bool IsIconSet {
        get {
            int f;
            // True for any non-empty name.
            if (iconName.CompareTo(string.Empty) == 0)
                f = 0;
            else
                f = 1;
            return f != 0;
        }
    }
    public bool IsActiveIcon {
        get {
            return moveParam.IsActive;
        }
    }
    public void SetMove(Vector3 tgt_pos) {
        moveParam.ResetTarget(transform.parent.localPosition);
        moveParam.UpdateParam(tgt_pos);
    }


    /* ========================================================================================== */
    //MonoBehaviour
    /* ========================================================================================== */
    // Use this for initialization

    void Start() {
        textLabel.SetLabelText(string.Empty);
        turnLabel.SetLabelText(string.Empty);
    }
    void OnDisable() {
        // A disabled object stops its coroutines, so the handle is cleared to let Update start a
        // new close.
        closeRoutine = null;
    }
    // Update is called once per frame
    void Update() {
        UpdateAnimatorPlayController();
        // The null handle keeps a single close running even while the Close state lasts for
        // several frames.
        if (TagCheck(TAG_CLOSE) && CloseTrg && closeRoutine == null) {
            closeRoutine = StartCoroutine(CloseIcon());
        }
        if (TagCheck(TAG_START)) {
            SetIcon();
        }
        // Once the slide has ended, the parent keeps its last position.
        if (!IsActiveIcon) return;
        moveParam.UpdateParam();
        transform.parent.localPosition = moveParam.NowParam;
    }

    //public

    public bool CheckParamIconName(string icon_name) {
        // True only when the names are equal.
        return (iconName.CompareTo(icon_name) != 0 ? 0 : 1) != 0;
    }
    public string GetParamIconName() {
        return iconName;
    }

    IEnumerator CloseIcon() {
        if (!CloseTrg) yield break;
        yield return new WaitForSeconds(1.0f);
        CloseTrg = false;
        iconYard.DestroyChildren(true);
        textLabel.SetLabelText(string.Empty);
        turnLabel.SetLabelText(string.Empty);
        closeRoutine = null;
    }

    public void CloseParam() {
        // A free icon gets no trigger and no sound.
        if (!IsIconSet) return;
        SetTrigger(ICON_DELETE_TRG);
        KotodamaSound.PlaySE(KotodamaSound.SeList.BtlStateClear);
        iconName = string.Empty;
        CloseTrg = true;
    }
    void SetIcon() {
        if (!SetTrg) return;
        SetTrg = false;
        if (iconName.CompareTo(string.Empty) == 0) return;

        textLabel.SetLabelText(turnParam.IconText);
        turnLabel.LabelReplaceP1ReWrite(turnParam.maxTurn);
        iconYard.DestroyChildren(true);
        // The icon prefab is found by iconName under Prefab/StateIcon; LoadIcon receives it later.
        SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync("Prefab/StateIcon/" + iconName, LoadIcon, CacheLevel.Normal);
    }
    public void SetParam(string icon_name, Btl2SystemLogFieldTurnParam turn_param) {
        turnParam = turn_param;
        // For the same name only the labels are refreshed, with no animation or sound.
        if (CheckParamIconName(icon_name)) {
            textLabel.SetLabelText(turnParam.IconText);
            turnLabel.LabelReplaceP1ReWrite(turnParam.maxTurn);
            return;
        }

        // A pending close would wipe the new icon after its delay, so it is stopped.
        if (closeRoutine != null) {
            StopCoroutine(closeRoutine);
            closeRoutine = null;
        }
        CloseTrg = false;
        SetTrigger(ICON_CREATE_TRG);
        iconName = icon_name;
        SetTrg = true;
        KotodamaSound.PlaySE(KotodamaSound.SeList.BtlStateGood);
    }
    private void LoadIcon(ResourceData resData) {
        // The load finishes later, so the check skips it if the component has been destroyed in
        // the meantime.
        if (resData.obj == null || !this) return;
        GameObject o = Instantiate(resData.obj) as GameObject;
        o.SetParent(iconYard.transform);
    }
}
