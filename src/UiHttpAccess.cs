/*
 * Shows a full-screen loading overlay while network access runs, plus error, maintenance and
 * update dialogs whose fixed texts come from a CSV TextAsset. AccessStart turns on the window and
 * one loading animation. AccessSEnd turns the animation off at once and hides the window three
 * frames later. Each dialog method stores the caller's callback in one shared slot. Closing goes
 * through SystemCloseAction or SceneChildClose, which end the access state and then invoke that
 * callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UiHttpAccess : MonoBehaviour {
	/// <summary>
	/// Values are used as indices into loadingGameObjList, so the list must hold the Simple
	/// animation at 0 and the Gauge animation at 1.
	/// </summary>
	public enum LoadingAnim
	{
		Simple,
		Gauge
	}

	public GameObject windowObj = null;
	public SystemWindowController systemWindow = null;
	public SceneChildControll maintenanceWindow = null;
	public UILabel maintenanceTitleLabel = null;
	public UILabel maintenanceButtonLabel = null;
	public UILabel maintenanceInfoLabel = null;
	public UILabel maintenanceNoteLabel = null;
	public UILabel maintenanceMainteLabel = null;
	public SceneChildControll updateWindow = null;
	public UILabel updateTitleLabel = null;
	public UILabel updateButtonLabel = null;
	public UILabel updateInfoLabel = null;
	public UILabel updateNoteLabel = null;

	public TextAsset errorMessageCsv = null;

	public List<LoadingAnimation> loadingGameObjList = new List<LoadingAnimation>();
	private CsvLoader csvText = null;
	/// <summary>
	/// Single shared slot: opening another dialog before the first one closes replaces the
	/// callback, so only the latest caller is notified.
	/// </summary>
	private Action<int> userCloseAction = null;

	private bool isInit = false;
	private LoadingAnim nowLoadinAnim = LoadingAnim.Simple;
	/// <summary>
	/// Set by AccessSEnd and cleared by AccessStart, so an AccessStart inside the three-frame wait
	/// cancels the pending hide.
	/// </summary>
	private bool closeTrg = false;

	/// <summary>
	/// Fetches the entry for text_id and no from the CsvLoader created in Init, then turns each
	/// literal backslash-n pair into a real line break, e.g. "A\\nB" becomes two lines.
	/// </summary>
	public string GetText(int text_id, int no){
		string str = csvText.GetParam2Id (text_id, no);
		return str.Replace("\\n","\n");
	}

	/// <summary>
	/// Runs its body once; it adds one CsvLoader component to this GameObject and feeds it the
	/// error message CSV.
	/// </summary>
	private void Init(){
		if (isInit == true) {
			return;
		}
		isInit = true;
		csvText = this.gameObject.AddComponent<CsvLoader> ();
		csvText.CsvSet (errorMessageCsv);
		Debug.Log ("init");
	}

	void Update () {
		if( systemWindow.IsActive )
			return;
	}

	/// <summary>
	/// Each yield return 0 resumes on the next frame, so the window is hidden three frames after
	/// AccessSEnd, and only if no AccessStart cleared the flag in between.
	/// </summary>
	private IEnumerator CloseWait(){
		yield return 0;
		yield return 0;
		yield return 0;
		if( closeTrg )
		{
			closeTrg = false;
			windowObj.SetActive(false);
		}
	}


	//// public

	public void AccessStart(){
		AccessStart (LoadingAnim.Simple);
	}

	/// <summary>
	/// Casts the enum to a list index (Gauge gives 1) and returns that LoadingAnimation so the
	/// caller can drive it further.
	/// </summary>
	public LoadingAnimation AccessStart ( LoadingAnim l_anim ){
		Init ();
		windowObj.SetActive (true);
		closeTrg = false;

		nowLoadinAnim = l_anim;
		loadingGameObjList [(int)nowLoadinAnim].gameObject.SetActive (true);
		return loadingGameObjList [(int)nowLoadinAnim];
	}

	/// <summary>
	/// Hides the animation picked by the last AccessStart immediately; the window itself is left to
	/// CloseWait.
	/// </summary>
	public void AccessSEnd(){
		closeTrg = true;
		loadingGameObjList [(int)nowLoadinAnim].gameObject.SetActive (false);
		this.StartCoroutine (CloseWait ());
	}

	public void SystemErrorMessage( string title, string info , string btn , Action<int> closeAction){
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( title, info , btn ,string.Empty , SystemCloseAction );
	}

	public void SystemErrorMessageSelect( string title, string info , string okbtn , string cancelbtn , Action<int> closeAction){
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( title, info , okbtn , cancelbtn , SystemCloseAction );
	}

	/// <summary>
	/// sel is the button index the system window reports. The WebView and access state are restored
	/// before the callback runs. The debug button is re-enabled only when a callback exists.
	/// </summary>
	private void SystemCloseAction( int sel )
	{
		KotodamaWebViewer.WebViewDispOff = false;//WebView、有効
		AccessSEnd ();
		if (userCloseAction != null) {
			userCloseAction( sel );
			Controller.DebugSettingButton(false);//デバッグボタン、有効
		}
	}
	
	/// <summary>
	/// The WebView and debug button stay hidden while this two-button dialog is open.
	/// SystemCloseAction shows them again. Both button labels come from columns 1 and 2 of entry
	/// 311.
	/// </summary>
	public void AccessErrorMessage( Action<int> closeAction ){
		KotodamaWebViewer.WebViewDispOff = true;//WebView、隠す
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( GetText ( 301 , 1 ) , GetText ( 302 , 1 ) , GetText ( 311 , 1 ) , GetText ( 311 , 2 ) , SystemCloseAction );
		Controller.DebugSettingButton(true);//デバッグボタン、隠す
	}

	public void SystemErrorMessage( Action<int> closeAction ){
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( GetText ( 701 , 1 ) , GetText ( 701 , 2 ) , GetText ( 701 , 3 ) , string.Empty , SystemCloseAction );
	}
	public void SystemErrorMessage2( Action<int> closeAction ){
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( GetText ( 701 , 1 ) , GetText ( 701 , 2 ) , GetText ( 701 , 3 ) , string.Empty , SystemCloseAction );
	}

	/// <summary>
	/// Caller-supplied strings get the same backslash-n conversion as GetText, while the title and
	/// button come from the CSV. Closing goes through SceneChildClose.
	/// </summary>
	public void MaintenanceMessage( string info ,string note , string mainte , Action<int> closeAction ){
		maintenanceTitleLabel.text = GetText ( 101 , 1 );
		maintenanceButtonLabel.text = GetText ( 111 , 1 );
		maintenanceInfoLabel.text = info.Replace("\\n","\n");
		maintenanceNoteLabel.text = note.Replace("\\n","\n"); ;
		maintenanceMainteLabel.text = mainte.Replace("\\n","\n"); ;
		maintenanceWindow.StartSceneChild ();
		maintenanceWindow.endBtnAction = SceneChildClose;
		userCloseAction = closeAction;
	}

	/// <summary>
	/// Shares the update window's labels with MstUpdateMessage; the two differ only in the CSV
	/// entries used, and the note label is blanked.
	/// </summary>
	public void ApkUpdateMessage( Action<int> closeAction ){
		updateTitleLabel.text = GetText ( 201 , 1 );
		updateInfoLabel.text = GetText ( 202 , 1 );
		updateButtonLabel.text = GetText ( 211 , 1 );
		updateNoteLabel.text = string.Empty;
		updateWindow.StartSceneChild ();
		updateWindow.endBtnAction = SceneChildClose;
		userCloseAction = closeAction;
	}

	public void MstUpdateMessage( Action<int> closeAction ){
		updateTitleLabel.text = GetText ( 401 , 1 );
		updateInfoLabel.text = GetText ( 402 , 1 );
		updateButtonLabel.text = GetText ( 411 , 1 );
		updateNoteLabel.text = string.Empty;
		updateWindow.StartSceneChild ();
		updateWindow.endBtnAction = SceneChildClose;
		userCloseAction = closeAction;
	}

	/// <summary>
	/// These scene-child windows report no button choice, so the callback always receives 0.
	/// </summary>
	private void SceneChildClose(){
		AccessSEnd ();
		if (userCloseAction != null) {
			userCloseAction (0);
		}
	}


	/// <summary>
	/// A one-button dialog; the empty cancel label is passed the same way as in the other
	/// single-button messages.
	/// </summary>
	public void TakenOverMessage( Action<int> closeAction ){
		userCloseAction = closeAction;
		systemWindow.SystemWindowOpen( GetText ( 501 , 1 ) , GetText ( 502 , 1 ) , GetText ( 511 , 1 ) , string.Empty , SystemCloseAction );
	}


}
