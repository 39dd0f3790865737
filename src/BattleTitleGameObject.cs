/*
 * Title panel for the loading screen before battle. Init adds the animator controller once,
 * StartScene sets the mode chosen by BattleTitleMain, and IsActive reports whether that animation
 * is still running.
 */
using UnityEngine;

public class BattleTitleGameObject : MonoBehaviour {
    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    public LoadingAnimation loadBar;

    public bool IsActive {
        get {
            if (isInit == false) return false;
            if (uiRootAnimCtrl.IsActive) return true;
            return false;
        }
    }

    bool isInit = false;

    public void Init() {
        if (isInit) return;
        isInit = true;

        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
    }

    void OnDestroy() {
        Debug.Log("Destroy");
    }

    /// <summary>
    /// The mode is 1 for solo, 2 for versus, 3 for tutorial, or 0 otherwise, as chosen by
    /// BattleTitleMain.
    /// </summary>
    public void StartScene(int mode) {
        uiRootAnimCtrl.SetIntegerNoCheck("Mode_int", mode);
    }

    public void EndAnimation() {
        uiRootAnimCtrl.SetTrigger("End_bool");
    }

    public void EndScene() {
    }
}
