/*
 * Lets the player spend spare status points across eight type gauges and send the allotment to the
 * server. Setting copies the stored point count into statusPoint as a working remainder. It then
 * initialises each gauge with its type's base value, bonus and cap, and the gauges ask
 * PointChangeAction to spend points. OK opens a confirmation dialog, and a positive answer sends
 * each gauge's changePoint in one request, after which the window closes. Two flags lock the
 * gauges while the dialog is open and while the request is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;
using LitJson;

public class RoomStatusWindow : MonoBehaviour {
    public List<TypeGauge> typeGaugeList = new List<TypeGauge>();
    WindowController windowCtrl;

    public UiLabelTextId extraPointLabel;
    public UiLabelTextId limitPointLabel;
    public UIButton okBtn;

    public SystemWindowController systemWindowCtrl;


    //ポイントのmaxと現在値はクラスないにもつことにして裏から参照
    public int statusPoint;     //あと何ポイントあまってるかのポイント

    bool isSendHttp;
    bool IsSystemWindowOpen;

    //属性設定

    public void Setting() {
        Seiyu nowSeiyu = KotodamaCommon.myStatus.GetSeiyu();

        statusPoint = KotodamaDataManager.u_chara.statusPoint;
        ExtraPointLabelUpdate();


        m_CharaLv mLv = nowSeiyu.mCharaLv;
        int idolTypeMax = 0;

        // Without level data the cap stays 0.
        if( mLv != null )
            idolTypeMax = mLv.maxStatusTypeVol;

        limitPointLabel.LabelReplaceP1ReWrite( idolTypeMax );

        CharaTypeParam baseType = nowSeiyu.BaseTypesParam;
        CharaTypeParam addType = new CharaTypeParam();
        addType.TypeParamAdd( nowSeiyu.DressTypesParam );
        addType.TypeParamAdd( nowSeiyu.AbilityTypeParam );

        // Gauges are matched to type ids by list order, starting at 1.
        int typeId = 1;
        foreach( TypeGauge tg in typeGaugeList ) {
            tg.InitGaugeBonus( baseType.TypeParamGet( typeId ), addType.TypeParamGet( typeId ), idolTypeMax, PointChangeAction );
            tg.ButtonActiveChange( statusPoint );
            typeId++;
        }

    }

    bool PointChangeAction( int add_point ){
        if( isSendHttp == true )
            return false;

        if( IsSystemWindowOpen == true )
            return false;

        // Example: with 3 points left, a request for 2 leaves 1 and rechecks every gauge's
        // buttons, while a request for 4 is refused and nothing changes. A negative add_point
        // passes this check and raises statusPoint.
        if( statusPoint >= add_point ) {
            statusPoint = statusPoint - add_point;
            ExtraPointLabelUpdate();
            foreach( TypeGauge tg in typeGaugeList ) {
                tg.ButtonActiveChange( statusPoint );
            }
            KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
            return true;
        }
        else
            return false;
    }

    void Awake() {
        windowCtrl = GetComponent<WindowController>();

        EventDelegate.Add( okBtn.onClick, OkDelegate );
    }
	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update() {
    }

    void ExtraPointLabelUpdate() {
        extraPointLabel.LabelReplaceP1ReWrite( statusPoint );
        // OK is enabled only while the working count differs from the stored count.
        if( statusPoint == KotodamaDataManager.u_chara.statusPoint ) {
            okBtn.isEnabled = false;
        }
        else {
            okBtn.isEnabled = true;
        }
    }

    void OkDelegate() {
        // Only the first eight gauges are checked, and nothing happens unless at least one has a
        // positive change.
        if(
            typeGaugeList[0].changePoint > 0 ||
            typeGaugeList[1].changePoint > 0 ||
            typeGaugeList[2].changePoint > 0 ||
            typeGaugeList[3].changePoint > 0 ||
            typeGaugeList[4].changePoint > 0 ||
            typeGaugeList[5].changePoint > 0 ||
            typeGaugeList[6].changePoint > 0 ||
            typeGaugeList[7].changePoint > 0
        ) {
            IsSystemWindowOpen = true;
            systemWindowCtrl.SystemWindowOpen(50357110, ParamSendStartFix );           
        }
    }

    void ParamSendStartFix(int sel) {
        IsSystemWindowOpen = false;

        // sel 0 is treated as cancel: the gauges are unlocked and nothing is sent.
        if( sel == 0 )
            return;
        isSendHttp = true;

        KotodamaHttpAccessor.chara_AllotStatus( 
            typeGaugeList[0].changePoint,
            typeGaugeList[1].changePoint,
            typeGaugeList[2].changePoint,
            typeGaugeList[3].changePoint,
            typeGaugeList[4].changePoint,
            typeGaugeList[5].changePoint,
            typeGaugeList[6].changePoint,
            typeGaugeList[7].changePoint,
            OnFinishchara_AllotStatus );

    }

    private int OnFinishchara_AllotStatus( HttpRecvData_chara_AllotStatus recvData ) {
        // Clears the send lock and closes the window; the response data is not read here.
        isSendHttp = false;
        windowCtrl.Close();
        return 0;
    }
}
