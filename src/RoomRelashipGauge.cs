/*
 * Shows the relationship level as a label and the progress within that level as a sprite fill,
 * animating between values through a timer-mode ParamChange. Other code calls UpdateParam after a
 * change, and Update steps the animation while it is active.
 */
using UnityEngine;
using Kotodama;

public class RoomRelashipGauge : MonoBehaviour {
    public UISprite gaugeSpr;
    public UiLabelTextId uiLabel;

    public float nowGaugeParam;

    ParamChange gaugeParam = new ParamChange( ParamChange.CalcMode.Timer );

    public GameObject relashipMaxIcon;

    public bool debug_trg;
    public float debug_now;
    public float debug_add;

    bool isInit;
    void Init() {
        if( isInit == true )
            return;
        isInit = true;
    }

    float RelashipGaugeParam() {
        Seiyu nowSeiyu = KotodamaCommon.myStatus.GetSeiyu();
        // Level and progress are packed into one float: level 3 with 40 of 100 exp gives 3 + 0.4 =
        // 3.4.
        float rate = (float)nowSeiyu.nowRelashipExp / nowSeiyu.nextRelashipExp;

        rate = rate + nowSeiyu.relashipLv;

        // Side effect: the max-level icon is toggled each time the value is read.
        relashipMaxIcon.SetActive( nowSeiyu.IsRelashipLvMax );

        return rate;
    }

    // Use this for initialization
    void Start() {
        InitGauge();
    }

    // Update is called once per frame
    void Update() {
        // Inspector debug hook: each trigger adds debug_add to debug_now and sets the result as
        // the new target.
        if( debug_trg == true ) {
            debug_trg = false;
            debug_now = debug_now + debug_add;
            gaugeParam.UpdateParam( debug_now );
        }

        if( gaugeParam.IsActive == true ) {
            gaugeParam.UpdateParam();
            DispUpdate();
        }
    }

    public void UpdateParam() {
        float now_param = RelashipGaugeParam();
        gaugeParam.UpdateParam( now_param );
        DispUpdate();
    }

    void InitGauge() {
        float now_param = RelashipGaugeParam();
        gaugeParam.ResetTarget( now_param );
        gaugeParam.UpdateParam( now_param );
        DispUpdate();
    }

    void DispUpdate() {
        // Splits the current value, so 3.4 shows level 3 in the label and a 0.4 fill.
        int levelNum = Mathf.FloorToInt( gaugeParam.NowParamF );
        nowGaugeParam = gaugeParam.NowParamF - Mathf.FloorToInt( gaugeParam.NowParamF );
        gaugeSpr.fillAmount = nowGaugeParam;
        uiLabel.LabelReplaceP1ReWrite( levelNum );
    }
}
