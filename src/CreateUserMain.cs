/*
 * Runs the step state machine for user creation. Button handlers call RequestStep, which ends the
 * current step's visuals and records requestStep. A later Update then calls UpdateStep, which
 * makes it nowStep and starts the new step's visuals. Both phases wait while
 * CreateUserGameObject.IsActive reports busy, and Update also waits while isSendHttp marks an
 * outstanding request. The name check, invite check, registration and account restore go through
 * KotodamaHttpAccessor, and each callback clears isSendHttp before acting on the result. A
 * successful registration or restore goes through EndWork to the ScencEnd step, which calls the
 * next scene.
 */
using UnityEngine;
using eHttpRecvDataResultSrc = HttpRecvDataBase.RCode;

[RequireComponent(typeof(CreateUserGameObject))]
[RequireComponent(typeof(CreateUserProgress))]

public class CreateUserMain : MonoBehaviour {

	#region Step

	public enum CreateStep {
		None,
		Step1,
		Step2,
		Step3,
		Step4,
		Step5,
		SendHttp,
		ScencEnd
	};

	#endregion

	#region Private Field

	CreateUserGameObject cUserGameObject;

	public CreateStep nowStep;
	/// <summary>
	/// Starts as Step1 while nowStep is None, so the first idle Update starts step 1.
	/// </summary>
	public CreateStep requestStep	= CreateStep.Step1;
	public GameScene		nextScene;

	/// <summary>
	/// Set to 1 to 3 by the step 3 buttons and wrapped within that range by the step 4 arrows.
	/// </summary>
	public	int		selectCharacterNo;
	/// <summary>
	/// Allows only one HTTP request at a time; each callback resets it.
	/// </summary>
	bool	isSendHttp	= false;

	#endregion
	// Use this for initialization
	void Awake(){

		// If initialization fails, the GameObject is destroyed and cUserGameObject is never
		// assigned.
		if (!InitializeMain.Initialize())
		{
			Destroy(this.gameObject);
			return;
		}
		cUserGameObject 	= GetComponent<CreateUserGameObject>();
	}

	void OnDestroy(){
		Debug.Log("Destroy");
	}

	// Use this for initialization
	void Start() {

		// Fades in only when the fade controller is not in its waiting state.
		if (!SingletonMonoBehaviour<Fadecontroller>.instance.IsWaitCheck) {
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn ();
		}
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0005);
	}

	/// <summary>
	/// Ignored while busy. nextScene must be set before RequestStep, because UpdateStep reads it on
	/// reaching ScencEnd.
	/// </summary>
	void EndWork( GameScene next){
		if( cUserGameObject.IsActive )
			return;

		nextScene		= next;
		RequestStep( CreateStep.ScencEnd );
		cUserGameObject.EndScene();
		KotodamaSound.StopBGM();
	}

	#region ButtonClick
	public void  BackButtonClick(){
		Debug.Log("BackButtonClick");
		
		// Moves one step back. Step1 and the non-step states do nothing.
		switch( nowStep ){
		case CreateStep.Step1:
			break;
		case CreateStep.Step2:
			RequestStep(CreateStep.Step1);
			break;
		case CreateStep.Step3:
			RequestStep(CreateStep.Step2);
			break;
		case CreateStep.Step4:
			RequestStep(CreateStep.Step3);
			break;
		case CreateStep.Step5:
			RequestStep(CreateStep.Step4);
			break;
		}
	}

	/// <summary>
	/// Step 1 advances only through the name-check callback, never directly.
	/// </summary>
	public void Step1ButtonClick() {
		CheckNGWord ();
	}

	public void Step2ButtonClick() {
		RequestStep(CreateStep.Step3);
	}
	public void Step2CheckButtonClick() {
		CheckCode();
	}

	public void Step3ch01ButtonClick(){
		selectCharacterNo = 1;
		RequestStep(CreateStep.Step4);
	}
	public void Step3ch02ButtonClick(){
		selectCharacterNo = 2;
		RequestStep(CreateStep.Step4);
	}
	public void Step3ch03ButtonClick(){
		selectCharacterNo = 3;
		RequestStep(CreateStep.Step4);
	}

	public void Step4ButtonClick(){
		RequestStep (CreateStep.Step5);
	}
	/// <summary>
	/// Wraps forward, so 3 becomes 1. It is skipped while a character change is still running.
	/// </summary>
	public void Step4Right4uttonClick(){
		if(cUserGameObject.IsActive)
			return;
		selectCharacterNo++;
		if (selectCharacterNo > 3) {
			selectCharacterNo = 1;
		}
		cUserGameObject.ChangStep4Character (selectCharacterNo);
	}
	public void Step4LeftButtonClick(){
		if(cUserGameObject.IsActive)
			return;
		// Wraps backward, so 1 becomes 3.
		selectCharacterNo--;
		if (selectCharacterNo < 1) {
			selectCharacterNo = 3;
		}
		cUserGameObject.ChangStep4Character (selectCharacterNo);
	}

	public void Step5ButtonClick() {
		CheckUserCreate ();
	}

	public void Step5ResetButtonClick() {
		RequestStep(CreateStep.Step1);
	}

	#endregion

	#region private 

	// Update is called once per frame
	void Update() {
		if (isSendHttp) {
			return;
		}
		// 演出中？
		if (cUserGameObject.IsActive) {
			return;
		}

		UpdateStep ();
	}

	/// <summary>
	/// Ignored while busy, so a click during an animation is dropped rather than queued. Success
	/// and end transitions use different sound effects.
	/// </summary>
	void RequestStep(CreateStep change_step){
		if (cUserGameObject.IsActive) {
			return;
		}

		switch (nowStep) {
		case CreateStep.Step1:
			cUserGameObject.EndStep1();
			break;
		case CreateStep.Step2:
			cUserGameObject.EndStep2();
			break;
		case CreateStep.Step3:
			cUserGameObject.EndStep3();
			break;
		case CreateStep.Step4:
			cUserGameObject.EndStep4();
			break;
		case CreateStep.Step5:
			cUserGameObject.EndStep5();
			break;
		}

		requestStep = change_step;

		if (requestStep == CreateStep.ScencEnd) {
			KotodamaSound.PlaySE (KotodamaSound.SeList.FixOk);
		} else {
			KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
		}
	}

	public void UpdateStep() {
		// Acts only when a new step is pending. ScencEnd leaves this screen by calling nextScene
		// through GameMain.
		if( requestStep == nowStep )
			return;

		nowStep		= requestStep;

		switch( nowStep ){
		case CreateStep.Step1:
			cUserGameObject.ChangStep1();
			break;
		case CreateStep.Step2:
			cUserGameObject.ChangStep2();
			break;
		case CreateStep.Step3:
			cUserGameObject.ChangStep3();
			break;
		case CreateStep.Step4:
			cUserGameObject.ChangStep4(selectCharacterNo);
			break;
		case CreateStep.Step5:
			cUserGameObject.ChangStep5(selectCharacterNo);
			break;
		case CreateStep.ScencEnd:
			SingletonMonoBehaviour<GameMain>.instance.CallScene( nextScene );
			break;
		}
	}
	#endregion

	#region HTTP

	///
	///  NG ワードチェック
	/// 
	void CheckNGWord() {
		if (isSendHttp) {
			return;
		}
		isSendHttp = true;
		KotodamaHttpAccessor.start_NameCheck(cUserGameObject.userName, cUserGameObject.officeName, OnFinishchara_NGWord);
	}

	/// <summary>
	/// The error labels are updated whatever the result, and the flow moves to Step2 only on
	/// Success. The return value is always 0.
	/// </summary>
	int OnFinishchara_NGWord( HttpRecvData_start_NameCheck recvData ){
		isSendHttp	= false;

		cUserGameObject.Step1ErrorLabelSetting(recvData.ngName,recvData.ngProductionName,recvData.duplicateProductionName);
		if (recvData.r == eHttpRecvDataResultSrc.Success) {
			RequestStep(CreateStep.Step2);
		}
		return 0;
	}

	/// 
	/// 招待コードチェック
	/// 

	void CheckCode() {
		if (isSendHttp) {
			return;
		}
		// An empty code sends nothing.
		if (cUserGameObject.codeText.Length == 0) {
			return;
		}
		isSendHttp = true;
		KotodamaHttpAccessor.start_InviteCheck (cUserGameObject.codeText,OnFinishchara_Invite);
	}

	int OnFinishchara_Invite( HttpRecvData_start_InviteCheck recvData ){
		isSendHttp	= false;
		if (recvData.r != eHttpRecvDataResultSrc.Success) {
			cUserGameObject.step2CheckError ();
		} else {
			cUserGameObject.step2CheckOK ();
		}
		return 0;
	}

	void CheckUserCreate() {

		// Refuses to register while a step change is still pending.
		if (nowStep != requestStep) {
			return;
		}
		if (isSendHttp) {
			return;
		}
		isSendHttp	= true;
		// The invite code is included only if step 2 verified it.
		if (cUserGameObject.IsCodeText) {
			KotodamaHttpAccessor.start_Regist(cUserGameObject.userName, cUserGameObject.officeName, selectCharacterNo, cUserGameObject.codeText,OnFinishchara_StartRegist);
		} else {
			KotodamaHttpAccessor.start_Regist(cUserGameObject.userName, cUserGameObject.officeName, selectCharacterNo, OnFinishchara_StartRegist);
		}
	}

	int OnFinishchara_StartRegist( HttpRecvData_start_Regist recvData ){
		isSendHttp	= false;

		// On failure the flow returns to Step1, where the labels set here show which field was
		// rejected.
		cUserGameObject.Step1ErrorLabelSetting(recvData.ngName,recvData.ngProductionName,recvData.duplicateProductionName);
		if (recvData.r == eHttpRecvDataResultSrc.Success) {
			EndWork(GameScene.first_download);
		} else {
			RequestStep(CreateStep.Step1);
		}
		return 0;
	}

	/// 
	/// 引継処理
	/// 

	public void ShiftOkButtonClick() {
		if (isSendHttp) {
			return;
		}
		// Both the office name and the pass must be filled in before the request is sent.
		if ((cUserGameObject.shiftOfficeName.Length == 0) || (cUserGameObject.shiftPassName.Length == 0)) {
			return;
		}

		isSendHttp = true;
		TutorialSystem.TutorialStepUpdateCheck( GameScene.create_user );
		KotodamaHttpAccessor.account_Restore(cUserGameObject.shiftOfficeName, cUserGameObject.shiftPassName, OnFinishaccount_Restore);
	}
	int OnFinishaccount_Restore( HttpRecvData_account_Restore recvData ){
		isSendHttp	= false;
		if (recvData.r == eHttpRecvDataResultSrc.Success) {
			// The scene ends only from the window callback account_RestoreOK; a failure just shows
			// a different window.
			cUserGameObject.systemWindow.SystemWindowOpen (50908040, account_RestoreOK);
			return 0;
		}
		cUserGameObject.systemWindow.SystemWindowOpen (50908041);
		return 0;
	}

	void account_RestoreOK(int prm) {
		EndWork(GameScene.first_download);
	}

	#endregion
}
