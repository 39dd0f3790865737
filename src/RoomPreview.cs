/*
 * Runs the room preview screen: a background picker, a screenshot button, a camera-touch toggle
 * and an idle timer. Start builds one scroll item per background from kotodamaBG. SetIcon later
 * fills those items' icons in the same order, and SetBusyIcon maps a chosen index into both
 * iconList and myBgList to apply that background. prevMode gates the flows: the picker opens only
 * from None and closes only from Bg, and the idle check pauses while the picker is open. A capture
 * hides the UI, waits on TagCheck, shoots, then restores everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Kotodama;

public class RoomPreview : SceneChildControll {
	public UIButton BgOpenBtn;
	public UIButton BgCloseBtn;
	public UIButton CaptureBtn;
	public ScrollViewItemControll BgScrollView;
	public KotodamaBG kotodamaBG;
	public GameObject ReactionText;
	public UIButtonOnOff CameraControllOnOff;
	public CardModelView cdModelView;

	private enum PreviewMode {
		None,
		Bg,
		Visible,
	}
	private const int FIRST_SELECT_IDX = -1;	//初期値は選ばれてないって意味の-1
	private const string TAG_CLOSE = "Close";

	/// <summary>
	/// None is the idle state, Bg holds while the picker is open, and Visible holds once the idle
	/// timer has fired.
	/// </summary>
	private PreviewMode prevMode = PreviewMode.None;
	private List<RoomComponentIcon> iconList = new List<RoomComponentIcon>();

	private int NowSelectBgIdx = FIRST_SELECT_IDX;

	private int CaptureSize = 1;

	public float VisibleTime = 5f;

	private float visibleCount;

	private bool reactionTextBool;

	private string WINDOW_BOOL = "Window_bool";
	private string VISIBLE_BOOL = "Visible_bool";
	private string UIVISIBLE_BOOL = "UIVisible_bool";

	private int tagClose = Animator.StringToHash(TAG_CLOSE);

	private string CaptureFileName {
		get {
			return "koesta" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
		}
	}

	/// <summary>
	/// Fetched from kotodamaBG on every access; the scroll items, iconList and the selection index
	/// all assume its order and length stay the same.
	/// </summary>
	private List<m_Bg> myBgList { get {
		return kotodamaBG.GetRoomPreviewBgList();
	}
	}

	// Use this for initialization
	void Awake() {
		InitSceneChildControll();
		EventDelegate.Add( BgOpenBtn.onClick, BgOpenDelegate );
		EventDelegate.Add( BgCloseBtn.onClick, BgCloseDelegate );
		EventDelegate.Add( CaptureBtn.onClick, CaptureDelegate );
		
		CameraControllOnOff.SetAction( CameraControllOnOffAction, CameraController.TouchControllOff == false );
		// Applies the current static setting once, so the model's touch reaction matches the
		// toggle from the first frame.
		CameraControllOnOffAction( CameraController.TouchControllOff == false );

	}

	void Start() {
		BgScrollView.CreateScrollViewItem( "RoomPreviewBG", myBgList.Count, BgListSelectDelegate );
	}

	bool setIcon;
	/// <summary>
	/// Runs from Update until it succeeds once; the icon list is filled only after the scene leaves
	/// NonScene, since the character may not be ready yet.
	/// </summary>
	void SetIcon() {
		if( setIcon == true )
			return;

		if( scState == SceneChildState.NonScene )	//準備OKでキャラがいないときがあるので初期化が終わってから実行する
			return;

		setIcon = true;

		List<GameObject> list_go = BgScrollView.ItemList;

		// Item i pairs with background i, so ItemList and myBgList must share an order, and there
		// must be at least as many backgrounds as items.
		for( int i=0 ; i<list_go.Count ; i++ ) {
			GameObject item = list_go[i];
			m_Bg myBg = myBgList[i];

			RoomComponentIcon roomCompoenntIcon = item.GetComponent<RoomComponentIcon>();
			roomCompoenntIcon.SetIcon( myBg.textId, KotodamaCommon.BGThumbnailFileName(myBg.imgId) );
			iconList.Add( roomCompoenntIcon );
		}

	}

	// Update is called once per frame
	void Update() {
		UpdateSceneChild();
		ViisibleCheck();
		SetIcon();

	}

	private bool capture_flag = false;
	void CaptureDelegate() {
		Controller.instance.CameraOff();
		KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
		SetBool( UIVISIBLE_BOOL, true );	//UI系を隠す
		reactionTextBool = ReactionText.activeSelf;
		ReactionText.SetActive( false );
		StartCoroutine( CaptureScreenCoroutine(CaptureFileName) );
	}

	IEnumerator CaptureScreenCoroutine(string file_name){

		// Waits one frame at a time until TagCheck reports the hashed Close tag before shooting.
		while( TagCheck(tagClose) == false ) {
			yield return 0;
		}

		// Cleared before Capture so a flag left true by an earlier shot cannot end the wait below
		// early; callback sets it when Capture reports completion.
		capture_flag = false;
		GetComponent<CaptureScreenShot>().Capture( file_name, callback );
		while( capture_flag == false ) {
			yield return 0;
		}

		// Restores the UI, the reaction text's earlier active state and the camera input turned
		// off in CaptureDelegate.
		SetBool( UIVISIBLE_BOOL, false );
		ReactionText.SetActive( reactionTextBool );
		Controller.instance.CameraOn();
	}

	private void callback(){
		capture_flag = true;
	}

	void BgOpenDelegate() {
		if( prevMode != PreviewMode.None )
			return;

		// Highlights the entry whose id matches the background in use; if none matches, no entry
		// is marked.
		for( int i=0 ; i<myBgList.Count ; i++ ) {
			if( myBgList[i].id == kotodamaBG.NowBgId ) {
				SetBusyIcon( i );
				break;
			}
		}
		KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
		prevMode = PreviewMode.Bg;
		SetBool( WINDOW_BOOL, true );
		BgScrollView.ItemIn();
	}

	void BgCloseDelegate() {
		if( prevMode != PreviewMode.Bg )
			return;
		KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
		prevMode = PreviewMode.None;
		SetBool( WINDOW_BOOL, false );
		BgScrollView.ItemOut();
	}

	bool BgListSelectDelegate( GameObject obj ) {
		ScrollViewItemMove mov = obj.GetComponent<ScrollViewItemMove>();

		// The item's MagicNumber is used as the index into iconList and myBgList.
		SetBusyIcon( mov.MagicNumber );

		KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
		return true;
	}

	void SetBusyIcon( int select_idx ) {
		// Choosing the already selected index does nothing, so BGSetting is not repeated.
		if( NowSelectBgIdx == select_idx )
			return;

		Debug.Log( "select_idx=" + select_idx );

		// The old icon is un-marked only when something was selected; iconList must already be
		// filled by SetIcon for these indices.
		if( NowSelectBgIdx != FIRST_SELECT_IDX )
			iconList[NowSelectBgIdx].BusyIcon( false );
		iconList[select_idx].BusyIcon( true );
		
		kotodamaBG.BGSetting( myBgList[select_idx].id );
		NowSelectBgIdx = select_idx;
	}

	void ViisibleCheck() {
		// The idle timer is frozen while the background picker is open.
		if( prevMode == PreviewMode.Bg )
			return;

		// Any touch resets the idle count and leaves Visible mode.
		if( Controller.instance.TouchPress == true ) {
			visibleCount = 0;
			if( prevMode == PreviewMode.Visible ) {
				prevMode = PreviewMode.None;
				SetBool( VISIBLE_BOOL, false );
			}
		}
		visibleCount += Time.deltaTime;

		if( prevMode == PreviewMode.None ) {
			// Example: with VisibleTime 5 and frames of 0.02 s, the switch comes about 250 frames
			// after the last touch, once the count first exceeds 5.
			if( VisibleTime < visibleCount ) {
				prevMode = PreviewMode.Visible;
				SetBool( VISIBLE_BOOL, true );
			} 
		}
	}

	public void CameraControllOnOffAction( bool flag ) {
		// true gives touch input to the camera and stops model reactions; false locks the camera
		// and routes model touches to TouchReaction, which only logs the position.
		if( flag == true ) {
			CameraController.TouchControllOff = false;
			cdModelView.TouchReactionModeOff();
		} else {
			CameraController.TouchControllOff = true;
			cdModelView.TouchReactionModeOn( TouchReaction );
		}
	}

	private void TouchReaction(int touch_pos) {
		Debug.Log( "touch!" + touch_pos );
	}
}
