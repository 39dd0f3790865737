/*
 * Runs the audition selection screen as a step machine. Awake fetches the required sibling
 * components and hands each one this object. Start chooses the list type and the first requested
 * step, either from a FromAudition return flag or from the scene step. Click handlers call
 * RequestStep, which closes the current step's UI and sets requestStep. Update then calls
 * UpdateStep to open the new step once aGameObj is not active. step2Param is static, so it keeps
 * its value between instances of this component.
 */
using System.Collections.Generic;
using Kotodama;
using UnityEngine;

[RequireComponent(typeof(AuditionUiStep2))]
[RequireComponent(typeof(AuditionUiGuestList))]
[RequireComponent(typeof(AuditionUiStep3))]
[RequireComponent(typeof(AuditionProgress))]
[RequireComponent(typeof(AuditionGameObject))]
[RequireComponent(typeof(AuditionUiStep4))]
[RequireComponent(typeof(AuditionUiStep3BattleList))]
public class AuditionMain : MonoBehaviour {
    /// <summary>
    /// The Step2 values are the four list views, the Step3 values follow choosing a list entry, and
    /// GuestList and Step4 come after that. The SceneChange values leave this scene.
    /// </summary>
    public enum AuditionStep
    {
        None,
        Step2Normal,
		Step2Event,
		Step2Tutprial,
		Step2Battle,
		Step3Normal,
		Step3Battle,
		GuestList,
        Step4,
        
        SceneChangeHome,
        SceneChangeDeck,
        SceneChangeDress,
        SceneChangeBattle,
    };
    
    /// <summary>
    /// nowStep is the step that has been applied. requestStep differs from it only between a
    /// RequestStep call and the next UpdateStep.
    /// </summary>
    public AuditionStep         nowStep;
    public AuditionStep         requestStep;
    [HideInInspector] public 
    AuditionGameObject          aGameObj
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionProgress            aProgress
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionUiStep2             aUiStep2
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionUiStep3             aUiStep3N
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionUiStep3BattleList   aUiStep3B
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionUiStep4             aUiStep4
    {
        get;
        private set;
    }
    [HideInInspector] public
    AuditionUiGuestList         aUiGuestList
    {
        get;
        private set;
    }

    /// <summary>
    /// Selects which list the Step2 view shows. SetAuditionList and the back navigation both read
    /// this value.
    /// </summary>
    public enum AuditionStep02
    {
        None,
        NormalList,
		EventList,
		TutorialList,
		BattleList,
    };
    static AuditionStep02       step2Param;
    
    /// <summary>
    /// The no of the chosen entry. UpdateStep builds difficultList from it on entering a Step3
    /// step.
    /// </summary>
    private int selectAuditionNo;
    
    /// <summary>
    /// The list the Step2 scroll view was built from. Step2SelectDelegate indexes it with the
    /// clicked item's MagicNumber.
    /// </summary>
    private List<m_Audition>    auditionList;
    private List<m_Audition>    difficultList;
    
    /// <summary>
    /// The audition passed to the guest list, Step4, the start request and the deck and dress scene
    /// changes.
    /// </summary>
    private m_Audition	selectAudition;
	private int			selectGuestIdx;
	
    private void Awake ()
    {
        // Without a player status the component removes itself and returns before fetching any
        // components.
        if(KotodamaCommon.myStatus == null)
        {
            Destroy(this);
            return;
        }
        // The RequireComponent attributes make Unity add these components, so the lookups find
        // them.
        aGameObj   = GetComponent<AuditionGameObject>();
        aProgress  = GetComponent<AuditionProgress>();
        aUiStep2   = GetComponent<AuditionUiStep2>();
        aUiStep3N  = GetComponent<AuditionUiStep3>();
        aUiStep3B  = GetComponent<AuditionUiStep3BattleList>();
        aUiStep4   = GetComponent<AuditionUiStep4>();
        aUiGuestList = GetComponent<AuditionUiGuestList>();
        aGameObj.Init(this);
        aUiStep2.Init(this);
        aUiStep3N.Init(this);
        aUiStep3B.Init(this);
        aUiStep4.Init(this);
        aUiGuestList.Init(this);
    }
    
    void OnDestroy ()
    {
    }

    void Start ()
	{
        m_Audition tag_audition=null;
        
        // The flags are checked in order: card, room, shop. A later set flag overwrites
        // tag_audition. Each flag is cleared so it does not fire again. Returning from card or
        // room reopens Step4. Returning from the shop reopens Step3, the battle variant when
        // showCate is 7.
        if(SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition)
        {
            tag_audition = SingletonMonoBehaviour<GameMain>.instance.toCard.mAudition;
            SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
            requestStep = AuditionStep.Step4;
        }
        if(SingletonMonoBehaviour<GameMain>.instance.toRoom.FromAudition)
        {
            tag_audition = SingletonMonoBehaviour<GameMain>.instance.toRoom.mAudition;
            SingletonMonoBehaviour<GameMain>.instance.toRoom.Clear();
            requestStep = AuditionStep.Step4;
        }
        if(SingletonMonoBehaviour<GameMain>.instance.toShop.FromAudition)
        {
            tag_audition = SingletonMonoBehaviour<GameMain>.instance.toShop.mAudition;
            SingletonMonoBehaviour<GameMain>.instance.toShop.Clear();
            if(tag_audition.showCate==7)
			{
				requestStep = AuditionStep.Step3Battle;
			}
			else
			{
				requestStep = AuditionStep.Step3Normal;
			}
        }
        // Restores the list, the chosen number, difficultList and selectAudition so the reopened
        // step has its data. For any showCate other than 1, 3 or 7, step2Param keeps its earlier
        // static value.
        if (tag_audition != null)
        {
            if(tag_audition.showCate==1)
            {
                step2Param = AuditionStep02.NormalList;
            }
            else if(tag_audition.showCate==3)
            {
                step2Param = AuditionStep02.EventList;
            }
	        else if(tag_audition.showCate==7)
	        {
				step2Param = AuditionStep02.BattleList;
			}
			selectAuditionNo = tag_audition.no;
			SetAuditionList();
			difficultList = aProgress.AuditionDifficultListDesc(tag_audition.no);
			selectAudition = tag_audition;
			Debug.Log("AuditionStep"+requestStep);
		}
		else
		{
			if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopEvent )
			{
				step2Param = AuditionStep02.EventList;
			}
			else
			if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopNormal )
			{
				step2Param = AuditionStep02.NormalList;
			}
			else
			if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopBattle )
			{
				step2Param = AuditionStep02.BattleList;
			}
			else
			if(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep == GameSceneStep.Audition2TopTutorial )
			{
				step2Param = AuditionStep02.TutorialList;
			}
			// With no list type known yet, the first non-empty list is chosen in this order:
			// event, normal, battle, tutorial.
			if(step2Param == AuditionStep02.None)
			{
				if( 0<aProgress.SingleEventList().Count )
				{
					step2Param = AuditionStep02.EventList;
				}
				else if( 0<aProgress.SingleList().Count )
				{
					step2Param = AuditionStep02.NormalList;
				}
				else if( 0<aProgress.BattleList().Count )
				{
					step2Param = AuditionStep02.BattleList;
				}
				else
				{
					step2Param = AuditionStep02.TutorialList;
				}
			}
			// The preferred list is used only if it is non-empty; otherwise it falls through.
			// Example: EventList preferred, event list empty, normal list has 3 entries: the
			// result is NormalList with Step2Normal. A TutorialList preference always ends in the
			// last branch.
			if(step2Param == AuditionStep02.EventList && 0<aProgress.SingleEventList().Count)
			{
				requestStep = AuditionStep.Step2Event;
			}
			else
			if((step2Param == AuditionStep02.NormalList || step2Param == AuditionStep02.EventList) && 0<aProgress.SingleList().Count)
			{
				step2Param = AuditionStep02.NormalList;
				requestStep = AuditionStep.Step2Normal;
			}
			else
			if((step2Param == AuditionStep02.BattleList || step2Param == AuditionStep02.EventList || step2Param == AuditionStep02.NormalList) && 0<aProgress.BattleList().Count)
			{
				step2Param = AuditionStep02.BattleList;
				requestStep = AuditionStep.Step2Battle;
			}
			else
			{
				step2Param = AuditionStep02.TutorialList;
				requestStep = AuditionStep.Step2Tutprial;
			}
			// During the tutorial, whichever list button the tutorial has registered overrides the
			// choice.
			if(TutorialSystem.TutorialFlag)
			{
				if (TutorialSystem.ButtonControl ("700_List01") != null) {
					step2Param = AuditionStep02.NormalList;
					requestStep = AuditionStep.Step2Normal;
				} else if (TutorialSystem.ButtonControl ("701_List01") != null) {
					step2Param = AuditionStep02.TutorialList;
					requestStep = AuditionStep.Step2Tutprial;
				}
			}
			// Only this path sets the aGameObj list mode here. nowStep is still None, so the first
			// UpdateStep applies requestStep.
			switch(requestStep)
			{
			case AuditionStep.Step2Normal:
				aGameObj.Step2NormalMode();
				break;
			case AuditionStep.Step2Event:
				aGameObj.Step2EventMode();
				break;
			case AuditionStep.Step2Battle:
				aGameObj.Step2BattleMode();
				break;
			case AuditionStep.Step2Tutprial:
				aGameObj.Step2TutorialMode();
				break;
			}
			SetAuditionList();
			KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Scene013 );
		}
		// The BGM starts on both paths.
		KotodamaSound.PlayBGM( KotodamaSound.BgmList.BGM0004 );
	}
	
	void Update ()
	{
	    // No step is applied while aGameObj is active. A pending request waits for the next frame
	    // in which it is inactive.
	    if(aGameObj.IsActive)
	    {
	        return;
	    }
	    UpdateStep();
	}
	
	/// <summary>
	/// The target depends on step2Param. Step3Normal returns to the event list or the normal list.
	/// GuestList returns to Step3Normal for normal and event lists, and to Step3Battle otherwise.
	/// </summary>
	public void BackAuditionClick()
	{
	    switch(nowStep)
	    {
	    case AuditionStep.Step2Normal:
	    case AuditionStep.Step2Event:
	    case AuditionStep.Step2Tutprial:
	    case AuditionStep.Step2Battle:
	        RequestStep( AuditionStep.SceneChangeHome );
	        break;
	    case AuditionStep.Step3Normal:
	    	if( step2Param==AuditionStep02.EventList )
	    	{
	        	RequestStep( AuditionStep.Step2Event );
	        }
	        else
	        {
	        	RequestStep( AuditionStep.Step2Normal );
	        }
	        break;
	    case AuditionStep.Step3Battle:
	        RequestStep( AuditionStep.Step2Battle );
	        break;
	    case AuditionStep.GuestList:
	    	if( step2Param==AuditionStep02.NormalList || step2Param==AuditionStep02.EventList )
	    	{
	        	RequestStep( AuditionStep.Step3Normal );
	        }
	        else
	        {
	        	RequestStep( AuditionStep.Step3Battle );
	        }
	        break;
	    case AuditionStep.Step4:
	        RequestStep( AuditionStep.GuestList );
	        break;
	    }
	}
	
	public void EndAuditionClick()
	{
		RequestStep( AuditionStep.SceneChangeHome );
	}
	
	void SetAuditionList()
	{
	    // Any other value, None included, falls back to the tutorial list.
	    if(step2Param == AuditionStep02.NormalList)
	    {
	        auditionList = aProgress.SingleList();
	    }
		else if(step2Param == AuditionStep02.EventList)
		{
			auditionList = aProgress.SingleEventList();
		}
	    else if(step2Param == AuditionStep02.BattleList)
	    {
	        auditionList = aProgress.BattleList();
	    }
	    else
	    {
	        auditionList = aProgress.TutorialList();
	    }
	}
	
	/// <summary>
	/// Returns false when the click is ignored. MagicNumber is an index into auditionList, so
	/// auditionList must be the list given to ChangStep2. UpdateStep rebuilds both together.
	/// </summary>
	public bool Step2SelectDelegate ( GameObject obj )
	{
	    if(aGameObj.IsActive)
	    {
	        return false;
	    }
	    
			if( nowStep!=AuditionStep.Step2Normal && nowStep!=AuditionStep.Step2Event && nowStep!=AuditionStep.Step2Tutprial && nowStep!=AuditionStep.Step2Battle )
			{
				return false;
			} 

	    int magic_no = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
	    selectAuditionNo = auditionList[magic_no].no;

//講習
	    if(nowStep == AuditionStep.Step2Tutprial)
	    {
	        selectAudition = auditionList[magic_no];
	        SendAuditionStart();
	        RequestStep( AuditionStep.SceneChangeBattle );
	    }
	    else
	    if(nowStep == AuditionStep.Step2Battle)
	    {
	        RequestStep( AuditionStep.Step3Battle );
	    }
	    else
	    {
	        RequestStep( AuditionStep.Step3Normal );
	    }
		//	朗読SE
		int textid = auditionList[magic_no].textId;	//	m_Audition
		string sound_filename = SingletonMonoBehaviour<AllCsvList>.instance.GetTextParam( textid, 3 );
		int work;
		if(int.TryParse(sound_filename, out work))
		{
			work = int.Parse(sound_filename);
			if(0<work)
			{
				sound_filename = KotodamaSound.VoiceFilename( work );
        		SingletonMonoBehaviour<SoundPlayer>.instance.playVoiceDuckingBGM( sound_filename, 100 );
				Debug.Log(sound_filename);
			}
		}
		return true;
	}
	
	/// <summary>
	/// All four tab handlers ignore a click while a step change is pending or outside a Step2 step.
	/// Clicking the tab already shown does nothing.
	/// </summary>
	public void Step2NormalClick()
	{
		if(aGameObj.IsActive)
		{
			return;
		}
	    if(requestStep != nowStep)
	        return;
	    if( nowStep!=AuditionStep.Step2Normal && nowStep!=AuditionStep.Step2Event && nowStep!=AuditionStep.Step2Tutprial && nowStep!=AuditionStep.Step2Battle )
	        return;
	    Debug.Log("Step2NormalClick");

        if (step2Param != AuditionStep02.NormalList)
        {
            step2Param = AuditionStep02.NormalList;
            aGameObj.Step2NormalMode();
            RequestStep( AuditionStep.Step2Normal );
        }
    }
	
    public void Step2EventClick()
	{
		if(aGameObj.IsActive)
		{
			return;
		}
	    if(requestStep != nowStep)
	        return;
	    if( nowStep!=AuditionStep.Step2Normal && nowStep!=AuditionStep.Step2Event && nowStep!=AuditionStep.Step2Tutprial && nowStep!=AuditionStep.Step2Battle )
	        return;
	    Debug.Log("Step2EventClick");

        if (step2Param != AuditionStep02.EventList)
        {
            step2Param = AuditionStep02.EventList;
            aGameObj.Step2EventMode();
            RequestStep( AuditionStep.Step2Event );
        }
    }
	
	public void Step2TutorialClick()
	{
		if(aGameObj.IsActive)
		{
			return;
		}
	    if(requestStep != nowStep)
	        return;
	    if( nowStep!=AuditionStep.Step2Normal && nowStep!=AuditionStep.Step2Event && nowStep!=AuditionStep.Step2Tutprial && nowStep!=AuditionStep.Step2Battle )
	        return;
	    Debug.Log("Step2TutorialClick");
		if( step2Param!=AuditionStep02.TutorialList)
		{
			step2Param = AuditionStep02.TutorialList;
			aGameObj.Step2TutorialMode();
			RequestStep( AuditionStep.Step2Tutprial );
		}
	}
	
	public void Step2BattleClick()
	{
		if(aGameObj.IsActive)
		{
			return;
		}
	    if(requestStep != nowStep)
	        return;
	    if( nowStep!=AuditionStep.Step2Normal && nowStep!=AuditionStep.Step2Event && nowStep!=AuditionStep.Step2Tutprial && nowStep!=AuditionStep.Step2Battle )
	        return;
	    Debug.Log("Step2BattleClick");
	    if (step2Param != AuditionStep02.BattleList)
        {
			step2Param = AuditionStep02.BattleList;
			aGameObj.Step2BattleMode();
			RequestStep( AuditionStep.Step2Battle );
		}
    }
	
    public void Step3BattleAuditionSelect(m_Audition audition)
	{
        Debug.Log("Step3BattleAuditionClick:nowStep ="+nowStep);
        if(nowStep == AuditionStep.Step3Normal || nowStep == AuditionStep.Step3Battle)
        {
            // If the icon item check for pointKind and pointVol fails, aGameObj handles it and the
            // step stays in Step3.
            if(!KotodamaIconKind.CheckIconItem(audition.pointKind, 0, audition.pointVol))
            {
                aGameObj.AuditionItemCheck(audition);
                return;
            }
        
            selectAudition = audition;
            
            RequestStep( AuditionStep.GuestList );
        }
    }
    
    public void Step3Infomation()
    {
        // Shows the first entry of difficultList, which UpdateStep builds on entering Step3Normal.
        if(nowStep == AuditionStep.Step3Normal)
            aGameObj.Step3OpenInfoWindow(difficultList[0]);
    }
    
    public void GuestListCardSelect(int select_no)
    {
        if(nowStep == AuditionStep.GuestList)
        {
            // The chosen index is stored on UserStatus before Step4 opens.
            UserStatus.SetFriendCardIdx(select_no);
            
            RequestStep(AuditionStep.Step4);
        }
    }
    
    public void Step4BattleStart()
    {
        // The battle scene is not loaded here. UpdateStep does nothing for SceneChangeBattle, and
        // OnFinishaudition_start calls toBattle.Audition2Battle once the server replies.
        if(nowStep == AuditionStep.Step4)
        {
            SendAuditionStart();
            RequestStep(AuditionStep.SceneChangeBattle);
        }
    }
    
    private void SendAuditionStart()
    {
		//	最新デッキ番号を取得
		Debug.Log("SendAuditionStart:deck_no="+KotodamaCommon.myCardDeck.NowDeckNo);
        // Uses the current deck number at send time, so a deck changed through SceneChangeDeck is
        // the one sent.
        KotodamaHttpAccessor.audition_Start(
            selectAudition.id,
            KotodamaCommon.myCardDeck.NowDeckNo,
            OnFinishaudition_start);
    }
    
    private int OnFinishaudition_start(HttpRecvData_audition_Start recvData)
    {
		Debug.Log("********** AFTER **********");
        // A nonzero r requests Step4 again instead of moving to battle. The return value is 0
        // either way.
        if (recvData.r != 0)
        {
            RequestStep(AuditionStep.Step4);
            return 0;
        }
        SingletonMonoBehaviour<GameMain>.instance.toBattle.Audition2Battle ( selectAudition );
		return 0;
    }
    
    public void Step4DeckChange()
    {
        // UpdateStep hands selectAudition to toCard. Start reopens Step4 when toCard.FromAudition
        // is set.
        if(nowStep == AuditionStep.Step4)
            RequestStep( AuditionStep.SceneChangeDeck );
    }
    
    public void Step4DressChange()
    {
        if(nowStep == AuditionStep.Step4)
            RequestStep( AuditionStep.SceneChangeDress );
    }
    
    //==========【ステップ処理】==========
    private void RequestStep( AuditionStep change_step, bool se_flag=true )
    {
            // Ignored while aGameObj is active. It first closes the current step's UI and then
            // records the new request. Opening the new step waits for UpdateStep. Example: Back
            // from Step4 closes nothing, sets requestStep to GuestList and plays the Ok sound.
            if(aGameObj.IsActive)
            {
            	return;
            }
        switch(nowStep)
        {
        case AuditionStep.Step2Normal:
        case AuditionStep.Step2Event:
        case AuditionStep.Step2Tutprial:
        case AuditionStep.Step2Battle:
            aGameObj.EndStep2();
            break;
        case AuditionStep.Step3Normal:
            aGameObj.EndStep3Normal();
            break;
        case AuditionStep.Step3Battle:
            aGameObj.EndStep3Battle();
            break;
        case AuditionStep.GuestList:
            aGameObj.EndStepGuestList();
            break;
        case AuditionStep.Step4:
            break;
        case AuditionStep.SceneChangeHome:
            break;
        case AuditionStep.SceneChangeBattle:
            break;
        }
        requestStep = change_step;
        // Leaving for deck or dress stops the BGM. Leaving for home or battle also ends the scene
        // on aGameObj.
        switch(requestStep)
        {
        case AuditionStep.SceneChangeDeck:
        case AuditionStep.SceneChangeDress:
            KotodamaSound.StopBGM();
            break;
        case AuditionStep.SceneChangeHome:
        case AuditionStep.SceneChangeBattle:
            KotodamaSound.StopBGM();
            aGameObj.EndScene();
            break;
        }
        // With se_flag false no sound plays. Otherwise battle plays a voice, home plays FixOk and
        // every other step plays Ok.
        if(!se_flag)
        	return;
        if( requestStep == AuditionStep.SceneChangeBattle )
        {
        	KotodamaSound.PlayVoice( KotodamaSound.VoiceList.Battle021 );
        }
        else
        if(requestStep == AuditionStep.SceneChangeHome)
        {
            KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
        }
        else
        {
            KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
        }
    }
    
    /// <summary>
    /// Applies requestStep at most once per change. Step2 steps rebuild auditionList before
    /// ChangStep2 so item indices match. Step3Normal lists by difficulty and Step3Battle by id,
    /// both from selectAuditionNo. Each step then opens its tutorial scene step.
    /// </summary>
    public void UpdateStep ()
    {
        if(requestStep == nowStep)
            return;    
        nowStep = requestStep;
        switch(nowStep)
        {
        case AuditionStep.Step2Normal:
        case AuditionStep.Step2Event:
        case AuditionStep.Step2Tutprial:
        case AuditionStep.Step2Battle:
            aGameObj.SetAuditionTitleMain();
            SetAuditionList();
            aGameObj.ChangStep2( auditionList, Step2SelectDelegate );
            switch(nowStep)
            {
            case AuditionStep.Step2Normal:
			    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.Audition2TopNormal, null );
                break;
            case AuditionStep.Step2Event:
			    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.Audition2TopEvent, null );
                break;
            case AuditionStep.Step2Tutprial:
			    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.Audition2TopTutorial, null );
                break;
            case AuditionStep.Step2Battle:
			    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.Audition2TopBattle, null );
                break;
            }
            break;
        case AuditionStep.Step3Normal:
            difficultList = aProgress.AuditionDifficultListDesc( selectAuditionNo );
            aGameObj.ChangStep3Normal( difficultList );
		    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.AuditionDifficult, null );
            break;
        case AuditionStep.Step3Battle:
            difficultList = aProgress.AuditionIdListDesc( selectAuditionNo );
            aGameObj.ChangStep3Battle( difficultList );
		    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.AuditionDifficultBattle, null );
            break;
        case AuditionStep.GuestList:
            // The Step4 guest list label is set from selectAudition before the guest list opens.
            aUiStep4.SetStep4GuestListLabel(selectAudition);
            aGameObj.ChangStepGuestList(GuestListCardSelect);
		    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.AuditionGuestCard, null );
            break;
        case AuditionStep.Step4:
            aGameObj.ChangStep4(selectAudition);
		    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.AuditionReady, null );
            break;
        case AuditionStep.SceneChangeDeck:
            SingletonMonoBehaviour<GameMain>.instance.toCard.Audition2Card(selectAudition);
            break;
        case AuditionStep.SceneChangeDress:
            SingletonMonoBehaviour<GameMain>.instance.toRoom.Audition2Room(selectAudition);
			break;
        case AuditionStep.SceneChangeHome:
            SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home);
            break;
        case AuditionStep.SceneChangeBattle:
            break;
        }
    }
}
