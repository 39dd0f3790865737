/*
 * Drives the visuals of a five-step user-creation flow. Awake connects the UI buttons to handlers
 * on the sibling CreateUserMain component, and CreateUserMain calls the ChangStepN and EndStepN
 * methods to set the root animator's step integer and to start or end each step's child scene.
 * IsActive combines several busy sources: the root animation, any step scene, and a character swap
 * still in progress. CreateUserMain checks it before changing steps. In step 4, a character change
 * swaps the 3D model, looks up a reaction in the room background list and fades the background,
 * while a deferred profile update is applied in Update. Read-only properties expose the input
 * values that the HTTP requests send.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

public class CreateUserGameObject : MonoBehaviour {

	#region Const

	/// <summary>
	/// Parameter names that the step methods set on uiRootAnimCtrl.
	/// </summary>
	const string STEP_INT_NAME = "Step_int";
	const string END_BOOL_NAME = "End_bool";
	const string WINDOW_TRG = "Window_trg";

	/// <summary>
	/// Camera parameters that SetCharactor sends to cdModelView on every character change.
	/// </summary>
	const string CAMERA_ROOM_TRG	= "Room_trg";
	const string CAMERA_ROOM_INT	= "Room_int";
	const int CAMERA_ROOM_STATUS	= 1;
	/// <summary>
	/// CreateUserTextId adds this offset to a local id, so ex_id 12 gives 50570012.
	/// </summary>
	const int BASE_TEXT_ID			= 50570000;

	#endregion

	#region Private Field

	CreateUserMain createUserMain;

	/// <summary>
	/// Hashed tag that Update compares against step4Scene to decide when the deferred profile may
	/// be applied.
	/// </summary>
	int profileTagClose		= Animator.StringToHash("Close");	// プロフィールのCloseタグ

	#endregion

	#region Public Field

	public GameObject uiRootObject;							// UIルートタグ
	/// <summary>
	/// Not assigned in the inspector, because Awake adds it to uiRootObject at runtime.
	/// </summary>
	[HideInInspector] public AnimatorPlayController uiRootAnimCtrl;

	public UIButton backButton;

	public UIButton step1Btn;
	public UIButton step1ShiftBtn;
	public UIInput  userNameInput;
	public UIInput  officeNameInput;
	public UiLabelTextId  userNameError;
	public UiLabelTextId  officeNameError;

	public UIButton step2Btn;
	public UiLabelTextId step2BtnLabel;
	public UIButton step2CheckBtn;
	public GameObject step2CheckOkIcon;
	public UIInput  codeTextInput;
	public UiLabelTextId  step2CodeError;

	public UIButton step3Ch01Btn;
	public UIButton step3Ch02Btn;
	public UIButton step3Ch03Btn;

	public UIButton step4Btn;
	public UIButton step4RightBtn;
	public UIButton step4LeftBtn;
	public UIButton step4VoiceBtn;
	public CharactorProfile charactorProfile;	// プロフィール

	public UIButton step5Btn;
	public UIButton step5ResetBtn;
	public UiLabelTextId step5NameLabel;
	public UiLabelTextId step5OfficeLabel;
	public UiLabelTextId step5CodeLabel;
	public UiLabelTextId step5CharaLabel;
    public GameObject step5Ch01Icon;
	public GameObject step5Ch02Icon;
	public GameObject step5Ch03Icon;

	public CardModelView cdModelView;			// 3Dモデル
	public KotodamaBG kotodamaBG;

	/// <summary>
	/// Set at the start of SetCharactor and cleared only when the background fade-in after the
	/// model load completes. While it is true, IsActive reports busy.
	/// </summary>
	bool	charaChangeFlag	= false;

	public	SceneChildControll		step1Scene;
	public	SceneChildControll		step2Scene;
	public	SceneChildControll		step3Scene;
	public	SceneChildControll		step4Scene;
	public	SceneChildControll		step5Scene;

	/// <summary>
	/// Seiyu number whose profile is still waiting to be applied; 0 means nothing is pending.
	/// </summary>
	int	profChangeSeiyuNo;						// プロフィールが変わっている判定

	public SystemWindowController systemWindow;		// システムウィンドウ
	public KotodamaWebViewer webViewer;				// WebViewer

	public WindowController shiftPassWindow;		// 引継IDウィンドウ
	public UIInput  shiftPassInput;
	public UIInput  shiftOfficeInput;
	public UIButton shiftOkBtn;

	/// <summary>
	/// Filled once by SetBG in Awake. SetCharactor scans it to find the reaction for each
	/// character.
	/// </summary>
	List<m_RoomBg> mRoomBGList;

	/// <summary>
	/// Reaction played by the voice button. SetCharactor resets it to 0, and it stays 0 if no room
	/// entry matches the character.
	/// </summary>
	int ReactionID;

	#endregion

	#region Public Method

	int CreateUserTextId( int ex_id){
		return BASE_TEXT_ID + ex_id;
	}

	public string userName{
		get{ return userNameInput.value; }
	}

	public string officeName{
		get{ return officeNameInput.value; }
	}

	public string codeText{
		get{ return codeTextInput.value; }
	}

	public string shiftPassName{
		get{ return shiftPassInput.value; }
	}

	public string shiftOfficeName{
		get{ return shiftOfficeInput.value; }
	}

	/// <summary>
	/// Private setter; only step2CheckOK sets it, always to true, once the server has accepted the
	/// invite code.
	/// </summary>
	public bool	IsCodeText { get; private set; }

	/// <summary>
	/// Checks the sources in order and returns true at the first busy one, logging which one it
	/// was. It returns false only when all of them are idle.
	/// </summary>
	public	bool	IsActive{
		get{
			// 演出中？
			if( uiRootAnimCtrl.IsActive == true ){
				Debug.Log("uiRootAnimCtrl.IsActive " + uiRootAnimCtrl.IsActive);
				return true;
			}
			if( step1Scene.IsSceneChildActive2 == true ){
				Debug.Log("step1Scene.IsActive " + step1Scene.IsSceneChildActive2);
				return true;
			}
			if( step2Scene.IsSceneChildActive2 == true ){
				Debug.Log("step2Scene.IsActive " + step2Scene.IsSceneChildActive2);
				return true;
			}
			if( step3Scene.IsSceneChildActive2 == true ){
				Debug.Log("step3Scene.IsActive " + step3Scene.IsSceneChildActive2);
				return true;
			}
			if( step4Scene.IsSceneChildActive2 == true ){
				Debug.Log("step4Scene.IsSceneChildActive2 " + step4Scene.IsSceneChildActive2);
				return true;
			}
			if( step5Scene.IsSceneChildActive2 == true ){
				Debug.Log("step5Scene.IsActive " + step5Scene.IsSceneChildActive2);
				return true;
			}
			if( charaChangeFlag == true ){
				Debug.Log("charaChangeFlag " + charaChangeFlag);
				return true;
			}
			return false;
		}
	}

	void Awake(){
		createUserMain	= GetComponent<CreateUserMain>();

		// Adds a new AnimatorPlayController to uiRootObject each time Awake runs.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
		// ボタンのイベント
		EventDelegate.Add( backButton.onClick,	createUserMain.BackButtonClick );

		// Most buttons route to CreateUserMain. The voice button and the shift-window button are
		// handled in this class instead.
		EventDelegate.Add( step1Btn.onClick,	createUserMain.Step1ButtonClick);
		EventDelegate.Add( step2Btn.onClick,	createUserMain.Step2ButtonClick);
		EventDelegate.Add( step2CheckBtn.onClick,createUserMain.Step2CheckButtonClick);
		EventDelegate.Add( step3Ch01Btn.onClick,createUserMain.Step3ch01ButtonClick);
		EventDelegate.Add( step3Ch02Btn.onClick,createUserMain.Step3ch02ButtonClick);
		EventDelegate.Add( step3Ch03Btn.onClick,createUserMain.Step3ch03ButtonClick);
		EventDelegate.Add( step4Btn.onClick,	createUserMain.Step4ButtonClick);
		EventDelegate.Add( step4VoiceBtn.onClick,	Step4VoiceButtonClick);
		EventDelegate.Add( step4RightBtn.onClick, createUserMain.Step4Right4uttonClick);
		EventDelegate.Add( step4LeftBtn.onClick, createUserMain.Step4LeftButtonClick);
		EventDelegate.Add( step5Btn.onClick,	createUserMain.Step5ButtonClick);
		EventDelegate.Add( step5ResetBtn.onClick,createUserMain.Step5ResetButtonClick);

		EventDelegate.Add( step1ShiftBtn.onClick,ChangShiftWindow);
		EventDelegate.Add( shiftOkBtn.onClick,createUserMain.ShiftOkButtonClick);

		// Enters characters 1, 2 and 3 in turn on cdModelView before the player has chosen one.
		cdModelView.EnterCharacter( 1 );
		cdModelView.EnterCharacter( 2 );
		cdModelView.EnterCharacter( 3 );
		SetBG();
		// With every flag false, both error labels are cleared and no system window opens.
		Step1ErrorLabelSetting(false, false, false);
	}

	void OnDestroy(){
		Debug.Log("Destroy");
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
		// A profile set through ChangStep4Character with update_trg true waits here until
		// step4Scene reports the Close tag. Resetting the number to 0 makes it run once per
		// change.
		if (profChangeSeiyuNo > 0 && step4Scene.TagCheck (profileTagClose) == true) {
			charactorProfile.SetProfile (profChangeSeiyuNo);
			profChangeSeiyuNo = 0;
		}
	}

	public void EndScene(){
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, true );
		Debug.Log("EndScene");
	}

	///	
	/// STEP1
	/// 

	public void ChangStep1(){
		Debug.Log("ChangStep1");
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 1 );
		step1Scene.StartSceneChild ();
	}

	public void EndStep1(){
		Debug.Log("EndStep1");
		step1Scene.EndSceneChild ();
	}

	/// <summary>
	/// The office label shows the NG text in preference to the duplicate text. Only one system
	/// window opens, chosen in the order name, office, duplicate. Example: with ng_office and
	/// dup_office both true, the label gets 50901021 and the window gets 50901051.
	/// </summary>
	public void Step1ErrorLabelSetting(bool ng_name =false, bool ng_office=false, bool dup_office = false, System.Action<int> syswin_action  = null){
		if (ng_name) {
			userNameError.SetTextId(50901021);
		} else {
			userNameError.SetLabelText(string.Empty);
		}
		if (ng_office) {
			officeNameError.SetTextId(50901021);
		} else if(dup_office){
			officeNameError.SetTextId(50901022);
		}else {
			officeNameError.SetLabelText(string.Empty);
		}
		// セットでメッセージ
		if (ng_name) {
			systemWindow.SystemWindowOpen (50901050, syswin_action);
		} else if (ng_office) {
			systemWindow.SystemWindowOpen (50901051, syswin_action);
		} else if(dup_office){
			systemWindow.SystemWindowOpen (50901052, syswin_action);
		}
	}

	/// 
	/// STEP2
	/// 

	public void ChangStep2(){
		Debug.Log("ChangStep2");
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 2 );
		step2Scene.StartSceneChild ();
		// The button label shows text number 1 until step2CheckOK switches it to 2.
		step2BtnLabel.SetTextNo (1);
	}

	public void EndStep2(){
		Debug.Log("EndStep2");
		step2Scene.EndSceneChild ();
	}

	/// <summary>
	/// Disables the code input and hides the check button, which locks the verified code so that
	/// the same text is later shown in step 5 and sent on registration.
	/// </summary>
	public void step2CheckOK(){
		IsCodeText = true;
		codeTextInput.enabled							= false;
		step2CheckBtn.gameObject.SetActive(false);
		step2CheckOkIcon.SetActive(true);
		step2CodeError.SetLabelText(string.Empty);
		systemWindow.SystemWindowOpen (50902040);
		step2BtnLabel.SetTextNo (2);
	}

	public void step2CheckError(){
		step2CodeError.SetLabelText(string.Empty);
		systemWindow.SystemWindowOpen (50902041);
	}

	/// 
	/// STEP3
	/// 

	public	void	ChangStep3(){
		Debug.Log("ChangStep3");
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 3 );
		step3Scene.StartSceneChild ();
	}

	public void EndStep3(){
		Debug.Log("EndStep3");
		step3Scene.EndSceneChild ();
	}

	/// 
	/// STEP4
	/// 
	public void ChangStep4(int seiyu_no){
		Debug.Log("ChangStep4:" + seiyu_no);
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 4 );
		step4Scene.StartSceneChild ();
		// Passing false applies the profile at once instead of deferring it until the window
		// closes.
		ChangStep4Character (seiyu_no, false);
	}

	/// <summary>
	/// The arrow buttons use the default true: the profile number is stored and WINDOW_TRG is
	/// fired, and Update applies it after the Close tag. Entering step 4 uses false, which sets the
	/// profile immediately and drops any pending number.
	/// </summary>
	public void ChangStep4Character(int seiyu_no, bool update_trg = true){
		SetCharactor (seiyu_no);
		if (update_trg) {
			profChangeSeiyuNo = seiyu_no;
			step4Scene.SetTrigger (WINDOW_TRG);
		} else {
			charactorProfile.SetProfile (seiyu_no);
			profChangeSeiyuNo = 0;
		}
	}

	void Step4VoiceButtonClick(){
		// Ignored while a voice is already playing or while IsActive reports a transition or
		// character change.
		if (SoundPlayer.instance.IsActiveVoice) {
			return;
		}
		if (IsActive) {
			return;
		}
		cdModelView.ReactionSet(ReactionID);
	}

	public void EndStep4(){
		Debug.Log("EndStep4");
		step4Scene.EndSceneChild ();
		kotodamaBG.FadeOut ();
	}

	/// 
	/// STEP5
	/// 

	public	void	ChangStep5(int seiyu_no){
		Debug.Log("ChangStep5");
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 5 );
		// Shows exactly one icon for seiyu numbers 1 to 3; any other value hides all three.
		step5Ch01Icon.SetActive( seiyu_no == 1 );
		step5Ch02Icon.SetActive( seiyu_no == 2 );
		step5Ch03Icon.SetActive( seiyu_no == 3 );
		// 声優名
		int	name_id		= 0;
		// Looks the character up in the m_Chara master table by id. If nothing matches, name_id
		// stays 0 and that is the text id shown.
		m_Chara charaData	= KotodamaDataManager.getMst<m_Chara>().Where( p=>p.id == seiyu_no ).FirstOrDefault ();
		if( charaData != null ){
			name_id = charaData.textId;
		}		
		step5NameLabel.SetLabelText( userName );
		step5OfficeLabel.SetLabelText( officeName );
		// Shows the code only once it has been verified in step 2; otherwise the label is cleared.
		if (IsCodeText) {
			step5CodeLabel.SetLabelText (codeText);
		} else {
			step5CodeLabel.SetLabelText (string.Empty);
		}


		step5CharaLabel.SetTextId(name_id);
		step5Scene.StartSceneChild ();
	}

	public	void	EndStep5(){
		Debug.Log("EndStep5");
		step5Scene.EndSceneChild();
	}

	public void ChangShiftWindow(){
		Debug.Log("ChangShiftWindow");
		shiftPassWindow.Open();
	}

	/// <summary>
	/// Only logs.
	/// </summary>
	public	void	EndShiftWindow(){
		Debug.Log("EndShiftWindow");
	}

	#endregion

	#region private 

	void SetBG(){
		// Stores the room background list returned by kotodamaBG and hands it a callback that
		// fades out without waiting.
		mRoomBGList = kotodamaBG.UserCreateSceneBGRoom(
			delegate() {
				kotodamaBG.FadeOutNoWait ();
			}
		);
	}

	void SetCharactor(int seiyu_no){
		Debug.Log("seiyu_no=" + seiyu_no);
		charaChangeFlag		= true;
		ReactionID			= 0;
		// If several entries have the same charaId, the last one wins.
		foreach( m_RoomBg bg in mRoomBGList ){
			if( bg.charaId == seiyu_no ){
				ReactionID = bg.reactionId;
			}
		}
		kotodamaBG.FadeOutNoWait ();
		cdModelView.ExMotionStop ();
		cdModelView.EnterCharacter( seiyu_no );
		cdModelView.CameraMotion(CAMERA_ROOM_TRG, true);
		cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_STATUS);

		// charaChangeFlag is cleared only after the model load finishes and the following fade-in
		// completes, so IsActive stays true through both.
		cdModelView.LoadFinishOneAction(delegate() {
			kotodamaBG.FadeIn(()=>{
				charaChangeFlag		= false;
			});
		});
	}

	#endregion
}
