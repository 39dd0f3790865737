/*
 * Links the judge order button to Btl2Main's JudgeInfoDelegate and shows or hides the order
 * indicator by setting its animator's On_bool: StartJudge sets it true and EndJudge sets it false.
 */
using UnityEngine;
using Kotodama;

public class Btl2UiJudge : MonoBehaviour {
    //状態
    private const string ON_BOOL = "On_bool";

    //コンポーネント
    private Btl2Main btl2Main;

    public AnimatorPlayController orderAnimCtrl;
    public UIButton orderButton;

    //アクセサ
    private Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
    private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
    private bool IsMyServe { get { return btl2Sys.IsMyServe; } }

    private bool isInit = false;
    /* ========================================================================================== */
    /* MonoBehaviour */
    /* ========================================================================================== */
    /* public */
    public void Init(Btl2Main btl2_main) {
        if (isInit) return;
        btl2Main = btl2_main;

        // The Init guard makes sure the delegate is added only once.
        EventDelegate.Add(orderButton.onClick, btl2Main.JudgeInfoDelegate);
        isInit = true;
    }
    public void StartJudge() {
        orderAnimCtrl.SetBoolNoCheck(ON_BOOL, true);
    }
    public void EndJudge() {
        orderAnimCtrl.SetBoolNoCheck(ON_BOOL, false);
    }
}
