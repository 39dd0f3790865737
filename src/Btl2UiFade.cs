/*
 * Sends the fade and costume-change animator its triggers through a FadeCtrl built lazily from
 * FadeObj. Each burst step sends one named trigger and sets CosChangeFlag: the Out steps set it
 * after the trigger, while the In and skip steps clear it before. IsCosChange reports whether the
 * animator is in a state tagged CosChange.
 */
using UnityEngine;

public class Btl2UiFade : MonoBehaviour {
    public GameObject FadeObj;
    private FadeCtrl _fadeCtrl;
    /// <summary>
    /// Hashed once per instance so the tag check compares ints.
    /// </summary>
    private int TAG_COSCHANGE = Animator.StringToHash("CosChange");

    /// <summary>
    /// Built on first access from any member, including Awake, so FadeObj must already be assigned
    /// by then.
    /// </summary>
    FadeCtrl fadeCtrl {
        get {
            if (_fadeCtrl == null) {
                _fadeCtrl = new FadeCtrl(FadeObj);
            }
            return _fadeCtrl;
        }
    }


    public bool IsCosChange { get { return fadeCtrl.CheckTag(TAG_COSCHANGE); } }
    // Use this for initialization
    void Awake () {
        if(fadeCtrl.IsActive) {
            Debug.Log("Awake");
        }
	}

    public void SetSingleMode() {
        fadeCtrl.SingleMode();
        return;
    }
    public void SetFadeTrg(string trg) {
        fadeCtrl.SetCardScriptTrigger(trg);
    }

    public void FadeStop() {
        fadeCtrl.CosChangeFlag = false;
        fadeCtrl.SetCardScriptStop();
    }

    public void BurstStartOut() {
        fadeCtrl.SetCardScriptTrigger("CosOut_trg");
        fadeCtrl.CosChangeFlag = true;
    }

    public void BurstStartIn() {
        fadeCtrl.CosChangeFlag = false;
        fadeCtrl.SetCardScriptTrigger("BurstIn_trg");
    }
    public void BurstStopOut() {
        fadeCtrl.SetCardScriptTrigger("BurstEndOut_trg");
        fadeCtrl.CosChangeFlag = true;
    }
    public void BurstStopIn() {
        fadeCtrl.CosChangeFlag = false;
        fadeCtrl.SetCardScriptTrigger("BurstEndIn_trg");
    }
    /// <summary>
    /// OnselfCheck.My selects the user's costume-in trigger; any other value selects the enemy's.
    /// </summary>
    public void BurstEndOut(Kotodama.OnselfCheck is_user) {
        if (is_user == Kotodama.OnselfCheck.My) {
            fadeCtrl.SetCardScriptTrigger("CosInUser_trg");
        } else {
            fadeCtrl.SetCardScriptTrigger("CosInEnemy_trg");
        }
        fadeCtrl.CosChangeFlag = true;
    }
    public void BurstEndIn() {
        fadeCtrl.CosChangeFlag = false;
        fadeCtrl.SetCardScriptTrigger("CosInEnd_trg");
    }
    /// <summary>
    /// Replaces the costume-out step, clearing the flag instead of setting it.
    /// </summary>
    public void BurstStartOutSkip() {
        fadeCtrl.CosChangeFlag = false;
        fadeCtrl.SetCardScriptTrigger("FadeWait_trg");
    }
}
