/*
 * Drives fade and card-effect animations on one GameObject through its AnimatorPlayController,
 * using trigger and bool parameters, with speed set directly or taken from a ListFloat entry. The
 * constructor must run first: it finds or adds the controller, and every other member forwards to
 * it.
 */
using UnityEngine;

//フェードの制御クラス
public class FadeCtrl
{
    private ListFloat speedCtrl;                  //速度補正
    private AnimatorPlayController fadeController; //フェード本体

    /// <summary>
    /// The ListFloat is only looked up, never added, so SetFadeSpeedIdx needs the object to carry
    /// one already; only the controller is added when it is absent.
    /// </summary>
    public FadeCtrl(GameObject obj)
    {
        speedCtrl = obj.GetComponent<ListFloat>();
        fadeController = obj.GetComponent<AnimatorPlayController>();
        if (!fadeController) { fadeController =obj.AddComponent<AnimatorPlayController>(); }
    }

    public bool IsActive { get { return fadeController.IsActive; } }
    public bool IsWaitCheck { get { return fadeController.IsWaitCheck; } }

    /// <summary>
    /// フェードの速さ変更
    /// </summary>
    public void SetFadeSpeedIdx(int idx)
    {
        // The entry is inverted into a speed, so 2.0 gives speed 0.5. A zero entry leaves the
        // current speed as it is instead of dividing by zero.
        var tParam = speedCtrl.GetParam(idx);
        if (tParam != 0)
        {
            fadeController.speed = (1.0f / tParam);
        }
    }
    public void SetFadeSpeed(float speed) { fadeController.speed = speed; }

    /// <summary>
    /// フェードトリガーセット
    /// </summary>
    public void SetFadeTrigger(string trg_name)
    {
        fadeController.SetTrigger(trg_name);
        // Resets Skip_trg so that a skip requested earlier does not carry into the fade just
        // started.
        fadeController.SetBoolNoCheck("Skip_trg", false);
    }

    /// <summary>
    /// 直接スキップする
    /// </summary>
    public void FadeSkip()
    {
        // A skip request is dropped unless the controller reports an active fade.
        if (!IsActive) { return; }
        fadeController.SetTriggerNoCheck("Skip_trg");
        fadeController.TrgCheckFlagDelete();
    }

    /// <summary>
    /// カード演出用のプロパティ。コスが未来カードに変更されるときにTrue
    /// </summary>
    public bool CosChangeFlag
    {
        get { return fadeController.ExtraFadeFlag; }
        set { fadeController.ExtraFadeFlag = value; }
    }

    /// <summary>
    /// 相手のカード演出コントロール
    /// カード演出側のフラグが立つとリターンが入る
    /// </summary>
    public void SetCardScriptTrigger(string trg_name)
    {
        //追加効果演出時には、ここを出す講師をしない
        if (CosChangeFlag)
        {
            Debug.Log("CosChangeFlag" + CosChangeFlag);
            return;
        }

        Debug.Log("SetCardScriptTrigger" + trg_name);
        fadeController.SetBoolNoCheck("ForceQuit_trg", false);
        fadeController.SetTrigger(trg_name);
    }

    public void SetCardScriptStop()
    {
        Debug.Log("SetCardScriptStop");
        //複数演出級演出フラグ
        fadeController.SetBoolNoCheck("ForceQuit_trg", true);
    }

    public bool CheckTag(int chk_tag)
    {
        return fadeController.TagCheck(chk_tag);
    }

    public void SingleMode()
    {
        fadeController.SetBoolNoCheck("SinglePlay_bool", true);
    }
}
