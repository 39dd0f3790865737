/*
 * Draws the character status screen from the current Seiyu. It shows level labels and gauges for
 * rank and relationship, eight type parameters with their dress and ability bonuses, the ability
 * icons of the current dress set, and the spare status points. Awake draws everything and hooks up
 * the point button, which prepares and opens the allotment window. When that window's state
 * returns to None, the parameters and points are redrawn so that allotted points show up.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

public class RoomStatus : SceneChildControll {
    public GameObject pointObj;
    public UiLabelTextId pointLabel;
    public UIButton pointBtn;
    public WindowController pointWindowCtrl;
    public RoomStatusWindow pointWindow;

    public List<UiLabelTextId> paramLabelList;
    public List<UiLabelTextId> addParamLabelList;
    public List<UiLabelTextId> subParamLabelList;
    public AbilityIconYard abilityIconYard;

    public UISprite rankGaugeSprite;
    public UiLabelTextId rankLabel;

    public UISprite relashipGaugeSprite;
    public UiLabelTextId relashipLabel;

    public GameObject rankMaxIcon;
    public GameObject relashipMaxIcon;

	// Use this for initialization
	void Awake () {
        InitSceneChildControll();
        UpdateSceneDisp();
        EventDelegate.Add( pointBtn.onClick, PointDelegate );
        // Registered up front so that the window's later return to None triggers a redraw.
        pointWindowCtrl.WindowStateChange = PointWindowCtrlState;
        BaseParamDisp();
        PointButtonIsEnableCheck();
    }

    public void BaseParamDisp() {
        Seiyu nowSeiyu = KotodamaCommon.myStatus.GetSeiyu();

        relashipLabel.LabelReplaceP1ReWrite( nowSeiyu.relashipLv );

        rankLabel.LabelReplaceP1ReWrite( nowSeiyu.charaLv );

        float rel_rate = (float)nowSeiyu.nowRelashipExp / (float)nowSeiyu.nextRelashipExp;
        // Example: 250 fans toward 1000 fills the rank gauge to 0.25.
        float rank_rate = (float)nowSeiyu.nowFan / (float)nowSeiyu.nextFanNum;

        // At the maximum relationship level the gauge is drawn full instead of from the exp ratio.
        if( nowSeiyu.relashipMaxLv == nowSeiyu.relashipLv )
            relashipGaugeSprite.fillAmount = 1;
        else
            relashipGaugeSprite.fillAmount = rel_rate;
        rankGaugeSprite.fillAmount = rank_rate;
        rankMaxIcon.SetActive( nowSeiyu.IsRankLvMax );
        relashipMaxIcon.SetActive( nowSeiyu.IsRelashipLvMax );

        Debug.Log( "seiyu.nowRelashipExp=" + nowSeiyu.nowRelashipExp );
        Debug.Log( "seiyu.nextRelashipExp=" + nowSeiyu.nextRelashipExp );
        Debug.Log( "rel_rate=" + rel_rate );
    }

	// Update is called once per frame
	void Update () {
        UpdateSceneChild();
    }

    void PointButtonIsEnableCheck() {
        Seiyu nowSeiyu = KotodamaCommon.myStatus.GetSeiyu();
        int pointNum = nowSeiyu.statusPoint;
        pointLabel.LabelReplaceP1ReWrite( pointNum );
        // The label is updated first; with zero points the badge object is hidden and the button
        // is disabled.
        if( pointNum == 0 ) {
            pointObj.SetActive( false );
            pointBtn.isEnabled = false;
        }
        else {
            pointObj.SetActive( true );
            pointBtn.isEnabled = true;
        }
    }

    public void UpdateSceneDisp() {
        Seiyu nowSeiyu = KotodamaCommon.myStatus.GetSeiyu();

        PointButtonIsEnableCheck();
        CharaTypeParam nowBaseType = nowSeiyu.BaseTypesParam;
        // The bonus is the sum of the dress and ability parameters, kept apart from the base value
        // so it can be shown separately.
        CharaTypeParam addType = new CharaTypeParam();
        addType.TypeParamAdd( nowSeiyu.DressTypesParam );
        addType.TypeParamAdd( nowSeiyu.AbilityTypeParam );

        // Type ids run from 1 to 8 and map to list slot id-1, so each label list needs at least
        // eight entries.
        for( int i = 1; i < 9; i++ ) {
            paramLabelList[i-1].SetLabelText( nowBaseType.TypeParamGet( i ).ToString() );
            if( addType.TypeParamGet( i ) == 0 ) {
                addParamLabelList[i - 1].gameObject.SetActive( false );
                subParamLabelList[i - 1].gameObject.SetActive( false );
            }
            else if( addType.TypeParamGet( i ) > 0 ){
                addParamLabelList[i - 1].gameObject.SetActive( true );
                subParamLabelList[i - 1].gameObject.SetActive( false );
                addParamLabelList[i - 1].SetLabelText( "+"+addType.TypeParamGet( i ).ToString() );
            }
            else{
                addParamLabelList[i - 1].gameObject.SetActive( false );
                subParamLabelList[i - 1].gameObject.SetActive( true );
                subParamLabelList[i - 1].SetLabelText( addType.TypeParamGet( i ).ToString() );
            }
        }

        List<DressAbility> dressAbiOneSetList = KotodamaCommon.myAbility.GetDressSetAbility( KotodamaCommon.myDressSetList.NowDressSet );
        abilityIconYard.AbilityListDisp( 65535, dressAbiOneSetList );

    }

    void PointDelegate() {
        // Setting runs before Open so the window starts from the current stored points and
        // parameters.
        pointWindow.Setting();
        pointWindowCtrl.Open();
    }

    void PointWindowCtrlState( WindowController.WindowState state ) {
        if( state == WindowController.WindowState.None ) {
            UpdateSceneDisp();
        }
    }
}
