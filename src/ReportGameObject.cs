/*
 * Runs the report and present screen with two tabs. Awake wires every button to ReportMain, and
 * ChangeReportStep or ChangePresentStep stores the tab in nowStep and requests that tab's prize
 * list from the server. When the list arrives, OnFinishReport_List moves received entries to the
 * end and rebuilds the tab's scroll view. Clicking a row opens a detail popup filled by
 * ReportInfomationItem. Receive and delete actions change uPrize states locally, send ids to the
 * server and redraw. The handlers share uPrize and nowStep, and they assume row i of the scroll
 * view shows uPrize[i].
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;
using LitJson;

public class ReportGameObject : MonoBehaviour {
	/// <summary>
	/// Matches the integer state on each u_Prize, which the code compares through int casts:
	/// Registerd rows keep their new icon, Looked rows have it hidden, and Received rows are shown
	/// inactive.
	/// </summary>
	public enum State{
		Registerd = 1,
		Looked = 2,
		Received = 3,
	}

	/// <summary>
	/// Values for nowStep and the animator's Step_int parameter; any other nowStep, such as the
	/// initial 0, makes scrollView return the present view.
	/// </summary>
	const int REPORT = 1;
	const int PRESENT = 2;
	const string STEP_INT_NAME = "Step_int";
	const string POP_OPEN_NAME = "Open_bool";
	const string BUTTONVISIBLE = "ButtonVisible_int";
	/// <summary>
	/// ReportTextId adds its argument to this base, so 4001 gives 50604001 for the help bar.
	/// </summary>
	const int BASE_TEXT_ID = 50600000;
    

	ReportMain					reportMain;
	ReportProgress				reportProgress;
	ReportInfomationItem		reportInfo;

    public UIButton	backButton;
	public UIButton	homeButton;
	public UIButton	presentButton;
	public UIButton	reportButton;
	public UIButton deleteReadButton;
	public UIButton	lumpReceiveButton;
	public UIButton deleteReadButton2;
	public UIButton	lumpReceiveButton2;

	public ScrollViewItemControll presentScrollView ;
	public ScrollViewItemControll reportScrollView;

	/// <summary>
	/// Resolves to the view of the current tab, and every list action goes through it, so nowStep
	/// must match the tab on screen.
	/// </summary>
	[HideInInspector] public ScrollViewItemControll scrollView{
		get{
			if(nowStep == REPORT)
				return reportScrollView;
			else
				return presentScrollView;
		}
	}
	public WindowController giftReportCtrl;
	public UIButton	receiveGiftButton;

	public SystemWindowController systemWindow;

	public UiLabelScroll helpBar;

	public GameObject reportUnclaimedObj;
	public UiLabelTextId reportUnclaimed;
	public GameObject presentUnclaimedObj;
	public UiLabelTextId presentUnclaimed;

	/// <summary>
	/// Prizes of the current tab in display order. Index i is the data behind row i of
	/// scrollView.ItemList, so any reorder must be followed by SetScrollList.
	/// </summary>
	List<u_Prize>				uPrize = new List<u_Prize>();

	int nowStep;
	int ReportTextId(int ex_id){
		return BASE_TEXT_ID + ex_id;
	}

	//ある一定条件を満たしたらActiveにする

	public bool IsActive {
		// True while any owned animator, either scroll view, the gift popup or the system window
		// reports itself active.
		get {
			if(uiRootAnimCtrl.IsActive) return true;
			if(presentScrollView.IsActive) return true;
			if(reportScrollView.IsActive) return true;
			if(giftReportAnimCtrl.IsActive) return true;
			if(giftReportCtrl.IsActive) return true;
			if(systemWindow.IsActive) return true;
			return false;
		}
	}

	public AnimatorPlayController uiRootAnimCtrl;
	public AnimatorPlayController giftReportAnimCtrl;

    public RewardWindowController2 rewardWindow;

	void Awake () {
		reportMain = GetComponent<ReportMain>();
		reportProgress = GetComponent<ReportProgress>();
		reportInfo = GetComponent<ReportInfomationItem>();

		// Both delete-read buttons and both lump-receive buttons route to the same ReportMain
		// handlers.
		EventDelegate.Add(backButton.onClick, reportMain.BackButtonClick);
		EventDelegate.Add(homeButton.onClick, reportMain.HomeButtonClick);	

		EventDelegate.Add(reportButton.onClick, reportMain.ReportButtonClick);
		EventDelegate.Add(presentButton.onClick, reportMain.PresentButtonClick);
		EventDelegate.Add(deleteReadButton.onClick, reportMain.DeleteReadButtonClick);	
		EventDelegate.Add(lumpReceiveButton.onClick, reportMain.LumpReceiveButtonClick);

		EventDelegate.Add(deleteReadButton2.onClick, reportMain.DeleteReadButtonClick);	
		EventDelegate.Add(lumpReceiveButton2.onClick, reportMain.LumpReceiveButtonClick);

		EventDelegate.Add(receiveGiftButton.onClick, reportMain.ReceiveGiftButton);	
	}	

    public void RewardClose()
    {
        // Runs as the reward window's close callback and opens system text 50364015.
        systemWindow.SystemWindowOpen(50364015);
    }

	void Start () {
		
	}
	
	void Update () {
		
	}

	/// <summary>
	/// nowStep is set before the request so that OnFinishReport_List fills the report view. The
	/// present badge is hidden until the response says how many presents are unclaimed.
	/// </summary>
	public void ChangeReportStep(){
		helpBar.SetText(ReportTextId(4001));
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME,REPORT);
		nowStep = REPORT;
		presentUnclaimedObj.SetActive(false);
		KotodamaHttpAccessor.report_List(u_Prize.Cate.Report, OnFinishReport_List );
	}

	public void EndReportStep(){

		// Skips ItemOut when the view has never built its items.
		if(reportScrollView.ItemList != null){
			reportScrollView.ItemOut();
		}
	}

	public void ChangePresentStep(){
		helpBar.SetText(ReportTextId(4001));
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME,PRESENT);
		nowStep = PRESENT;
		reportUnclaimedObj.SetActive(false);
		KotodamaHttpAccessor.report_List(u_Prize.Cate.Present,OnFinishReport_List );
	}

	public void EndPresentStep(){

		if(presentScrollView.ItemList != null){
			presentScrollView.ItemOut();
		}
	}

	/// <summary>
	/// Shows the badge of the other tab. On the present tab it shows the unclaimed report count,
	/// and on the report tab the unclaimed present count. A count of zero hides the badge.
	/// </summary>
	int OnFinishReport_List(HttpRecvData_report_List recvData){

		uPrize = recvData.u_prizeShowArr;
		if(nowStep == PRESENT){
			if(recvData.reportNum > 0){
				reportUnclaimedObj.SetActive(true);
				reportUnclaimed.LabelReplaceP1ReWrite(recvData.reportNum);
			}
			else{
				reportUnclaimedObj.SetActive(false);
			}
		}
		else if(nowStep == REPORT){
			if(recvData.presentNum > 0){
				presentUnclaimedObj.SetActive(true);
				presentUnclaimed.LabelReplaceP1ReWrite(recvData.presentNum);
			}
			else{
				presentUnclaimedObj.SetActive(false);
			}
		}

		// Stable partition: unreceived prizes keep their server order and received ones follow, so
		// states [3,1,2,3] become [1,2,3,3].
		List<u_Prize> readList = new List<u_Prize>();
		List<u_Prize> allList = new List<u_Prize>();

		for(int i=0;i<uPrize.Count;i++){
			if(uPrize[i].state == (int)State.Received){
				readList.Add(uPrize[i]);
				continue;
			}
			allList.Add(uPrize[i]);
		}

		// uPrize refers to the same list object as recvData.u_prizeShowArr, so clearing and
		// refilling reorders that list in place.
		uPrize.Clear();
		for(int i=0;i<allList.Count;i++){
			uPrize.Add(allList[i]);
		}

		for(int i=0;i<readList.Count;i++){
			uPrize.Add(readList[i]);
		}


		SetScrollList(scrollView,uPrize);

		return 0;
	}


	/// <summary>
	/// Recreates one row per prize, using item name reportPrize or presentPrize according to
	/// nowStep. Each row's click is bound to OpenPopWindow, and its look comes from the prize at
	/// the same index.
	/// </summary>
	void SetScrollList(ScrollViewItemControll _scrView,List<u_Prize> _uPrize){

		if(nowStep == REPORT){
			_scrView.CreateScrollViewItem ("reportPrize", _uPrize.Count);
		}
		else{
			_scrView.CreateScrollViewItem ("presentPrize", _uPrize.Count);
		}
		
		_scrView.ItemIn ();
		List<GameObject> viewList = _scrView.ItemList;
		
		// Expects ItemList to hold exactly _uPrize.Count rows after CreateScrollViewItem.
		for (int i = 0; i < viewList.Count; i++) {

			GameObject obj = viewList[i];
			ReportComponent reportComponent = obj.GetComponent<ReportComponent>();
			reportComponent.Init(OpenPopWindow);

			ChangeActive(viewList[i],_uPrize[i]);
			reportProgress.SetValue(viewList[i],_uPrize[i]);
		}
	}

	public GameObject	saveObj;
	/// <summary>
	/// Looks up the clicked row's index in the current view to find its prize. If CheckRead is
	/// true, the popup gets button visibility 1. Otherwise the prize is marked Looked locally, its
	/// new icon is hidden, and visibility 2 is used.
	/// </summary>
	void OpenPopWindow(GameObject _obj){
		Debug.Log("push");
		saveObj = _obj;

		if(saveObj == null )return;
			
		List<GameObject> _listObj = new List<GameObject>();
		_listObj = scrollView.ItemList;

		int index = _listObj.IndexOf(_obj);
		reportInfo.SetInfomation(uPrize[index]);

		if(reportProgress.CheckRead(_obj)){
			giftReportAnimCtrl.SetInteger(BUTTONVISIBLE,1);
		}
		else{
			uPrize[index].state = (int)ReportGameObject.State.Looked;
			reportProgress.HiddenNewIcon(_obj);
			giftReportAnimCtrl.SetInteger(BUTTONVISIBLE,2);
		}
		giftReportCtrl.Open();
	}

	/// <summary>
	/// Applies a prize state to its row. Registerd stays active with the icon untouched, Looked
	/// stays active with the icon hidden, Received turns inactive with the icon hidden. Any other
	/// state leaves the row as it is.
	/// </summary>
	public void ChangeActive(GameObject _obj,u_Prize _prize){

		if(_obj == null) return;

		if(_prize.state == (int)State.Registerd){
			reportProgress.ChangeActive(_obj,true);
			return;
		}
		else if(_prize.state == (int)State.Looked){
			reportProgress.ChangeActive(_obj,true);
			reportProgress.HiddenNewIcon(_obj);
			return;
		}
		else if(_prize.state == (int)State.Received){
			reportProgress.ChangeActive(_obj,false);
			reportProgress.HiddenNewIcon(_obj);
			return;
		}
	}

	/// <summary>
	/// Lump-receive callback; num 0 returns with nothing changed. Every row is greyed, and each
	/// prize not yet Received is marked Received with its id collected, so one request claims them
	/// all. With nothing to collect, no request is sent, but the list is still redrawn.
	/// </summary>
	public void ReceivedValue(int num){
        
		if (num == 0) return;
		
		List<int> receiveValueList = new List<int>();

		List<GameObject> viewList = scrollView.ItemList;
		if(viewList == null)return;

		for(int i=0;i<viewList.Count;i++){
			reportProgress.ChangeActive(viewList[i],false);
			if(uPrize[i].state != (int)State.Received){
				uPrize[i].state = (int)State.Received;
				receiveValueList.Add(uPrize[i].id);
			}
		}

		if(receiveValueList.Count > 0){
		if(nowStep == REPORT)
			KotodamaHttpAccessor.report_Receive(u_Prize.Cate.Report,receiveValueList, OnFinishreport_Receive );
		else if(nowStep == PRESENT)
			KotodamaHttpAccessor.report_Receive(u_Prize.Cate.Present,receiveValueList, OnFinishreport_Receive );
		}

		SetScrollList(scrollView,uPrize);
	}

	/// <summary>
	/// Claims one row: it marks the prize Received, sends its single id for the current tab, and
	/// updates the row text. Then the prize moves to the end of uPrize and the list is redrawn, so
	/// with four prizes and row 1 claimed the order becomes 0, 2, 3, 1.
	/// </summary>
	public void ReceivedValue (GameObject _obj){
		if(_obj == null) return;

		reportProgress.ChangeActive(_obj,false);

		List<GameObject> _currentList = new List<GameObject>();
		if(nowStep == REPORT){
			_currentList = reportScrollView.ItemList;
		}
		else if(nowStep == PRESENT){
			_currentList = presentScrollView.ItemList;
		}
		int index = _currentList.IndexOf(_obj);

		uPrize[index].state = (int)State.Received;
		List<int> receiveValueList = new List<int>();
		receiveValueList.Add(uPrize[index].id);

		 
		if(nowStep == REPORT){
			KotodamaHttpAccessor.report_Receive(u_Prize.Cate.Report,receiveValueList, OnFinishreport_Receive );
		}
		else if(nowStep == PRESENT){
			KotodamaHttpAccessor.report_Receive(u_Prize.Cate.Present,receiveValueList, OnFinishreport_Receive );
		}

		reportProgress.ReceivedTextLabel(_obj,uPrize[index]);

		u_Prize tmp = uPrize[index];
		uPrize.Remove(uPrize[index]);
		uPrize.Add(tmp);

		SetScrollList(scrollView,uPrize);
	}

	/// <summary>
	/// Delete confirmation callback. It walks indices from the last row down so that removals do
	/// not shift indices still to be visited. It drops Received prizes locally, asks the server to
	/// delete for the current tab, and redraws the shorter list.
	/// </summary>
	public void DeleteValue(int num){
		if (num == 0) return;

		List<GameObject> _currentList = scrollView.ItemList;
		if(_currentList.Count < 0)return;

		for(int i=_currentList.Count - 1;i>= 0;i--){
			if(uPrize[i].state == (int)State.Received){
				uPrize.Remove(uPrize[i]);
			}
		}

		if(nowStep == REPORT){
			KotodamaHttpAccessor.report_Delete(u_Prize.Cate.Report,OnFinishreport_Delete);
		}
		else if(nowStep == PRESENT){
			KotodamaHttpAccessor.report_Delete(u_Prize.Cate.Present,OnFinishreport_Delete);
		}

		SetScrollList(scrollView,uPrize);
	}

	/// <summary>
	/// Counts Received prizes among the shown rows. With none, it opens the three-part notice
	/// 50364017; otherwise it opens the per-tab confirmation, whose callback is DeleteValue.
	/// </summary>
	public void DeleteAlreadyRead(){

		List<GameObject> _currentList = scrollView.ItemList;
		int count = 0;

		for(int i=_currentList.Count - 1;i>= 0;i--){
			if(uPrize[i].state == (int)State.Received){
				count ++;
			}
		}

		if(count <= 0){
			systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364017, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364017, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364017, 3));
			return;
		}

		if(nowStep == REPORT){
			systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364009, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364009, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364009, 3),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364009, 4),DeleteValue);
		}
		else if(nowStep == PRESENT){
			systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364010, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364010, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364010, 3),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364010, 4) ,DeleteValue);
		}
	}

	/// <summary>
	/// Counts prizes still Registerd or Looked. With none, it shows a per-tab notice; otherwise it
	/// opens confirmation 50364011, whose callback is ReceivedValue.
	/// </summary>
	public void LumpReceive(){

		List<GameObject> _currentList = scrollView.ItemList;

		int count = 0;

		for(int i=_currentList.Count - 1;i>= 0;i--){
			if(uPrize[i].state == (int)State.Looked || uPrize[i].state == (int)State.Registerd){
				count ++;
			}
		}

		if(count <= 0){
			if(nowStep == REPORT){
				systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364018, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364018, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364018, 3));
			}
			else if(nowStep == PRESENT){
				systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364019, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364019, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364019, 3));
			}
			return;
		}

		systemWindow.SystemWindowOpen(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364011, 1),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364011, 2),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364011, 3),SingletonMonoBehaviour<AllCsvList>.instance.GetText(50364011, 4),ReceivedValue);

    }

    /// <summary>
    /// A set notReceived flag opens a system window before the reward window. In both cases the
    /// reward window lists showPrizeArr and calls RewardClose when closed. Only the path without
    /// that flag logs the response as JSON.
    /// </summary>
    int OnFinishreport_Receive(HttpRecvData_report_Receive recvData)
    {
        if (recvData.notReceived)
        {
            systemWindow.SystemWindowOpen("受け取り確認", "一部正しく受け取れないものがありました。", SingletonMonoBehaviour<AllCsvList>.instance.GetText(50300001, 1));

            rewardWindow.Open();
            rewardWindow.SetPrizeList(recvData.showPrizeArr, null, RewardClose);


            return 0;
        }
        rewardWindow.Open();
        rewardWindow.SetPrizeList(recvData.showPrizeArr, null, RewardClose);

        Debug.Log("********** RECEIVE **********");
        Debug.Log(JsonMapper.ToJson(recvData));

        return 0;
    }


    /// <summary>
    /// Replaces uPrize with the server's list but does not rebuild the view. DeleteValue has
    /// already redrawn it from the local removal.
    /// </summary>
    int OnFinishreport_Delete(HttpRecvData_report_Delete deleteData)
    {
        Debug.Log("********** DELETE **********");
        Debug.Log( JsonMapper.ToJson(deleteData));
        
        uPrize = deleteData.u_prizeShowArr;
		
        return 0;
    }
}
