/*
 * Drives the story screen's UI for StoryMain. Awake caches the sibling StoryMain and
 * StoryProgress, adds an AnimatorPlayController to uiRootObject and routes the four buttons to
 * StoryMain's click handlers. StoryMain calls the Set methods to move the root animator between
 * steps through Step_int and to fill the step 2 and step 3 scroll views from m_Story lists.
 * IsActive reports whether any animation, scroll view or system window is still busy, and
 * StoryMain uses it to hold back input and scene changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class StoryGameObject : MonoBehaviour
{
    private StoryMain storyMain;
    private StoryProgress storyProgress;

    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    
    public UIButton backButton;
    public UIButton homeButton;
    public UIButton mainStoryButton;
    public UIButton subStoryButton;
    public ScrollViewItemControll step2ScrollView;
    public ScrollViewItemControll step3ScrollView;
    public GameObject step1List01newIcon;
    public GameObject step1List02newIcon;

    public UiLabelTextId step1List01SubLabel;
    public UiLabelTextId step1List02SubLabel;
    public UiLabelTextId step2TitleLabel;
    public UiLabelTextId step3TitleLabel;

    public List<GameObject> ChImgList;

	public SystemWindowController ststemWindowCtrl;
    public bool debug_systemWindowOpen;
    
    public bool IsActive {
        get {
            if( this.uiRootAnimCtrl.IsActive )          return true;
            if( this.step2ScrollView.IsActive )         return true;
            if( this.step3ScrollView.IsActive )         return true;
			if( this.ststemWindowCtrl.IsActive )		return true;
            return false;
        }
    }

    void Awake() {
        Debug.Log( "Awake:GameObject" );
        this.storyMain      = this.GetComponent<StoryMain>();
        this.storyProgress  = this.GetComponent<StoryProgress>();

        // The controller is added at runtime, and IsActive and every Set method read it, so none
        // of them may run before Awake.
        this.uiRootAnimCtrl = this.uiRootObject.AddComponent<AnimatorPlayController>();

        EventDelegate.Add( this.backButton.onClick ,       this.storyMain.BackStoryClick );
        EventDelegate.Add( this.homeButton.onClick ,       this.storyMain.EndStoryClick );

        EventDelegate.Add( this.mainStoryButton.onClick , this.storyMain.MainStoryClick );
        EventDelegate.Add( this.subStoryButton.onClick ,  this.storyMain.SubStoryClick );
    }
    
    void OnDestroy() {
        Debug.Log( "Destroy" );
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Testing flag: setting it in the inspector opens a sample system window once on the next
        // frame, and the flag then clears itself.
        if( this.debug_systemWindowOpen ) {
            this.debug_systemWindowOpen = false;
			this.ststemWindowCtrl.SystemWindowOpen( "いいいいい", "あああああああああああああああああああああああああああああああああああああああああああああおああああああ", "ok", "ok?", this.SystemWindowClick );
        }
	}

    private void setTopLabel( GameObject new_icon , UiLabelTextId label , StoryKind kind ) {
        string dispStr      = label.GetTextString();

        m_Story chStory     = this.storyProgress.StoryUserNoReadStory( kind );
        if( chStory != null ) {
            dispStr         = dispStr.Replace( "@param1@" , chStory.storyNo.ToString() );
            dispStr         = dispStr.Replace( "@param2@" , SingletonMonoBehaviour<AllCsvList>.instance.GetText( chStory.textId , ( chStory.partNo+1 ) ) );
            new_icon.SetActive( true );
        } else {
            dispStr         = string.Empty;
            new_icon.SetActive( false );
        }
        
        label.SetLabelText( dispStr );
    }

    public void SetStoryTop() {
        // The enum's int value is passed to the animator as the step.
        this.uiRootAnimCtrl.SetInteger( "Step_int" , (int)StoryMain.StoryStep.Step1 );
        this.setTopLabel( this.step1List01newIcon , this.step1List01SubLabel , StoryKind.Main );
        this.setTopLabel( this.step1List02newIcon , this.step1List02SubLabel , StoryKind.Sub );
    }

    public void SetStoryEnd() {
        this.uiRootAnimCtrl.SetBool( "End_Bool", true );
    }

    public void SetStoryTitleMain() {
        this.step2TitleLabel.SetTextId( 52000020 );
    }
    public void SetStoryTitleSub() {
        this.step2TitleLabel.SetTextId( 52000021 );
    }

    public void SetStoryList( List<m_Story> story_list ,  Func<GameObject , bool> stepDelegate ) {
        this.uiRootAnimCtrl.SetInteger( "Step_int", (int)StoryMain.StoryStep.Step2 );

        // Every item uses a prefab named after the first story's kind; an empty list uses
        // "StoryStep2_" with no suffix.
        string prefabStr = "StoryStep2_";
        if( story_list.Count > 0 ) {
            m_Story story = story_list[0];
            prefabStr += story.kind;
        }
        this.step2ScrollView.CreateScrollViewItem( prefabStr , story_list.Count , stepDelegate );
        var l = this.step2ScrollView.ItemList;
        // Item i is filled from story_list[i]. StoryMain later maps a clicked item back into its
        // list by the item's MagicNumber.
        for( int i=0 ; i<l.Count ; i++ ) {
            GameObject lObj = l[i];
            m_Story story = story_list[i];

            // During the tutorial every item gets a TutorialButtonSet, but only the first one is
            // given a button name.
            if(TutorialSystem.TutorialFlag)
            {
                {
                    TutorialButtonSet tutorialButton = l[i].AddComponent<TutorialButtonSet>();

                    if(i==0)
                    {
                        tutorialButton.BtnName = "510_List01";
                    }
                }
            }

            lObj.transform.FindChild( "Panel/LabelTitle" ).GetComponent<UiLabelTextId>().SetTextId( story.textId );
            lObj.transform.FindChild( "Panel/LabelInfo" ).GetComponent<UiLabelTextId>().LabelReplaceP1( this.storyProgress.StoryPartCount( (StoryKind)story.kind , story.storyNo ) );

            bool flag = this.storyProgress.StoryUserNewCheck2StoryNo( (StoryKind)story.kind , story.storyNo );
            lObj.transform.FindChild( "Panel/NewIcon" ).gameObject.SetActive( flag );
            // The DL icon is always hidden, in both lists.
            lObj.transform.FindChild( "Panel/DLIcon" ).gameObject.SetActive( false );
        }
        this.step2ScrollView.ItemIn();
    }

    public void CloseStoryList() {
        this.step2ScrollView.ItemOut();
    }

    /// <summary>
    /// story_list must be non-empty, because its first entry supplies the step 3 title. Each item's
    /// title is column partNo+1 of its story's text row, and its info text is cleared.
    /// </summary>
    public void SetStoryPartList( List<m_Story> story_list , Func<GameObject , bool> stepDelegate ) {
        this.step3TitleLabel.SetTextId( story_list[0].textId );
        this.uiRootAnimCtrl.SetInteger( "Step_int", (int)StoryMain.StoryStep.Step3 );
        this.step3ScrollView.CreateScrollViewItem( story_list.Count , stepDelegate );
        var l = this.step3ScrollView.ItemList;
        for( int i=0 ; i<l.Count ; i++ ) {
            GameObject lObj = l[i];
            m_Story story = story_list[i];

            if(TutorialSystem.TutorialFlag)
            {
                {
                    TutorialButtonSet tutorialButton = l[i].AddComponent<TutorialButtonSet>();

                    if(i==0)
                    {
                        tutorialButton.BtnName = "520_List01";
                    }
                }
            }

            lObj.transform.FindChild( "Panel/LabelTitle" ).GetComponent<UILabel>().text = SingletonMonoBehaviour<AllCsvList>.instance.GetText( story.textId , ( story.partNo+1 ) );
            lObj.transform.FindChild( "Panel/LabelInfo" ).GetComponent<UILabel>().text = string.Empty;
            
            // Step 3 checks the New state by story id, while step 2 checks it by kind and storyNo.
            bool flag = this.storyProgress.StoryUserNewCheck( story.id );
            lObj.transform.FindChild( "Panel/NewIcon" ).gameObject.SetActive( flag );
            lObj.transform.FindChild( "Panel/DLIcon" ).gameObject.SetActive( false );
        }
        this.step3ScrollView.ItemIn();
    }

    public void CloseStoryPartList() {
        this.step3ScrollView.ItemOut();
    }

    /// <summary>
    /// Shows only the image for seiyu_no 1, 2 or 3, at index 0, 1 or 2; any other value hides all
    /// three.
    /// </summary>
    public void SetCharaImage( int seiyu_no ) {
        this.ChImgList[0].SetActive( seiyu_no == 1 );
        this.ChImgList[1].SetActive( seiyu_no == 2 );
        this.ChImgList[2].SetActive( seiyu_no == 3 );
    }

    /// <summary>
    /// Builds a one-button window. The title is column 1 and the button text column 3 of the text
    /// group that StoryCalc returns, and the body comes from CheckStoryReadText.
    /// </summary>
    public void NotReadWindowOpen( int story_id ) {
        int textGrId = StoryCalc.CheckStoryReadTextId( story_id );
        string title = SingletonMonoBehaviour<AllCsvList>.instance.GetText( textGrId , 1 );
        string main = StoryCalc.CheckStoryReadText( story_id );
        string ok = SingletonMonoBehaviour<AllCsvList>.instance.GetText( textGrId , 3 );
		this.ststemWindowCtrl.SystemWindowOpen( title , main , ok , this.SystemWindowClick );
    }

    /// <summary>
    /// Only logs the pressed button; both windows share this callback.
    /// </summary>
    private void SystemWindowClick( int param ) {
        Debug.Log( "SystemWindowClick:" + param );
    }
}
