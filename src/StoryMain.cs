/*
 * Runs the story screen as a step machine. Step 1 chooses main or sub stories, step 2 lists
 * stories of that kind, step 3 lists the chosen story's parts, and the two scene-change steps go
 * home or call Story2Adv. Clicks and list selections go through SetStep, which closes the previous
 * list, opens the next through StoryGameObject and plays a sound. Scene changes wait in Update
 * until StoryGameObject.IsActive turns false, so end animations finish first.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

[RequireComponent (typeof(StoryGameObject))]
[RequireComponent (typeof(StoryProgress))]
public class StoryMain : MonoBehaviour
{
    public enum StoryStep {
        None = 0 ,
        Step1 ,
        Step2 ,
        Step3 ,
        ScencChangeHome ,
        ScencChangeAdv ,
        ScencEnd ,
    }
    private StoryGameObject storyGameObject;
    private StoryProgress storyProgress;

    /// <summary>
    /// The current step; Update and every click handler branch on it.
    /// </summary>
    private StoryStep   nowStep;
    private StoryKind   step1kind;
    /// <summary>
    /// step2Param and step3Param hold the MagicNumber of the item picked in steps 2 and 3.
    /// </summary>
    private int         step2Param;
    private int         step3Param;

    private List<m_Story>   selectMainSubList;
    private int             selectScenarioNo;

    private List<m_Story>   scenarioList;
    private int             selectStoryId;

    /// <summary>
    /// With no sub stories, step 1 is skipped: Start goes straight to the main list, and Back from
    /// step 2 goes home.
    /// </summary>
    private bool IsSubStory {
        get {
            return ( this.storyProgress.StorySub().Count > 0 );
        }
    }

    void Awake() {
        Debug.Log( "Awake:Main/" + KotodamaCommon.NowCharaNo );
        this.storyGameObject = this.GetComponent<StoryGameObject>();
        this.storyProgress   = this.GetComponent<StoryProgress>();

        this.storyGameObject.SetCharaImage( KotodamaCommon.NowCharaNo );
    }

    void OnDestroy() {
        Debug.Log( "Destroy" );
    }

	void Start () {

        // Passing false skips the click sound and also the IsActive guard, so the first step opens
        // even while the UI is busy.
        if( this.IsSubStory ) {
            this.SetStep( StoryStep.Step1 , false );
        } else {
            this.step1kind = StoryKind.Main;
            this.SetStep( StoryStep.Step2 , false );
        }
		KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Scene012);		
		
		// Character numbers 1 to 3 each start their own BGM; any other value starts none.
		switch( KotodamaCommon.NowCharaNo )
		{
		case 1:	KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0006);	break;
		case 2:	KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0007);	break;
		case 3:	KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0008);	break;
		}
	}
	
	// Update is called once per frame
	void Update () {
        // Animations and windows must finish before a scene change.
        if( this.storyGameObject.IsActive ) {
            return;
        }
        switch( this.nowStep ) {
            case StoryStep.ScencChangeHome:
			KotodamaSound.StopBGM();
                SingletonMonoBehaviour<GameMain>.instance.CallScene( GameScene.home );
                // ScencEnd has no case, so each scene call happens only once.
                this.nowStep = StoryStep.ScencEnd;
                break;
            case StoryStep.ScencChangeAdv:
			KotodamaSound.StopBGM();
                SingletonMonoBehaviour<GameMain>.instance.toAdv.Story2Adv( this.storyProgress.StoryId( this.selectStoryId ) , this.storyProgress.StoryUserClear( this.selectStoryId ) );
                this.nowStep = StoryStep.ScencEnd;
                break;
        }
	}

    public void BackStoryClick() {
        switch( this.nowStep ) {
            case StoryStep.Step1:
                this.SetStep( StoryStep.ScencChangeHome );
                break;
            case StoryStep.Step2:
                if( this.IsSubStory ) {
                    this.SetStep( StoryStep.Step1 );
                } else {
                    this.SetStep( StoryStep.ScencChangeHome );
                }
                break;
            case StoryStep.Step3:
                this.SetStep( StoryStep.Step2 );
                break;
        }
    }
    public void EndStoryClick() {
        this.SetStep( StoryStep.ScencChangeHome );
    }

    public void MainStoryClick() {
        if( this.nowStep == StoryStep.Step1 ){
            this.step1kind = StoryKind.Main;
            this.SetStep( StoryStep.Step2 );
        }
    }

    public void SubStoryClick() {
        if( this.nowStep == StoryStep.Step1 ){
            this.step1kind = StoryKind.Sub;
            this.SetStep( StoryStep.Step2 );
        }
    }

    /// <summary>
    /// While the UI is busy, calls with se_flag true, as from clicks, are dropped. se_flag false
    /// forces the change.
    /// </summary>
    private void SetStep( StoryStep change_step , bool se_flag = true ) {
        if( this.storyGameObject.IsActive ) {
            if( se_flag ) {
                return;
            }
        }
        // The old step's scroll view runs ItemOut before the new list is built.
        var befStep     = this.nowStep;
        switch( befStep ) {
            case StoryStep.Step1:
                break;
            case StoryStep.Step2:
                this.storyGameObject.CloseStoryList();
                break;
            case StoryStep.Step3:
                this.storyGameObject.CloseStoryPartList();
                break;
            case StoryStep.ScencChangeHome:
                break;
            case StoryStep.ScencChangeAdv:
                break;
        }

        this.nowStep    = change_step;

        // Step 3 reads scenarioList, so Step2SelectDelegate fills it before switching. Going back
        // from step 3 to step 2 reloads the list for the stored step1kind.
        switch( this.nowStep ) {
            case StoryStep.Step1:
                this.storyGameObject.SetStoryTop();
                //チュートリアル
                KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.StoryTop );
                break;
            case StoryStep.Step2:
                if( this.step1kind == StoryKind.Main ) {
                    this.selectMainSubList  = this.storyProgress.StoryMain();
                    this.storyGameObject.SetStoryTitleMain();
                    //チュートリアル
                    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.StoryStepMain );
                } else {
                    this.selectMainSubList  = this.storyProgress.StorySub();
                    this.storyGameObject.SetStoryTitleSub();
                    //チュートリアル
                    KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.StoryStepSub );
                }
                this.storyGameObject.SetStoryList( this.selectMainSubList , this.Step2SelectDelegate );
                break;
            case StoryStep.Step3:
                this.storyGameObject.SetStoryPartList( this.scenarioList , this.Step3SelectDelegate );
                //チュートリアル
                KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.StoryStepPart );
                break;
            case StoryStep.ScencChangeHome:
            case StoryStep.ScencChangeAdv:
                this.storyGameObject.SetStoryEnd();
                break;
        }

        if( se_flag ) {
            // Scene-leaving steps play FixOk; all other steps play Ok.
            if( this.nowStep == StoryStep.ScencChangeHome ||
                this.nowStep == StoryStep.ScencChangeAdv
                ) {
				KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
            } else {
				KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);				
            }
        }
    }

    /// <summary>
    /// Returns false outside step 2, so a late click is ignored. The item's MagicNumber indexes
    /// selectMainSubList, so MagicNumber 2 picks selectMainSubList[2], and the parts of that
    /// storyNo become scenarioList.
    /// </summary>
    public bool Step2SelectDelegate( GameObject obj ) {
        if( this.nowStep != StoryStep.Step2 ) {
            return false;
        }
        this.step2Param = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
        this.selectScenarioNo = ( selectMainSubList[ this.step2Param ].storyNo );
        this.scenarioList = this.storyProgress.StoryNo( this.step1kind , this.selectScenarioNo );
        this.SetStep( StoryStep.Step3 );
        return true;
    }

    public bool Step3SelectDelegate( GameObject obj ) {
        if( this.nowStep != StoryStep.Step3 ) {
            return false;
        }
        this.step3Param = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
        this.selectStoryId = ( scenarioList[ this.step3Param ].id );

        // When CheckStoryRead is false, the not-read window opens and the screen stays in step 3;
        // true is still returned.
        if( this.storyProgress.CheckStoryRead( this.selectStoryId ) == false ) {
            this.storyGameObject.NotReadWindowOpen( this.selectStoryId );
            return true;
        }
        this.SetStep( StoryMain.StoryStep.ScencChangeAdv );

        return true;
    }
}
