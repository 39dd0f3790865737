/*
 * Drives one row of a work list. Init stores the user and master work and derives its state
 * through WorkCalc.GetState. It also hooks the sibling UiButtonPressed and shows the matching
 * panel. SetPanel picks the Temp or Lock panel from listMode, or in Work mode an End, Now or Wait
 * panel from the state. In Work mode, Update rechecks the state once per second and rebuilds the
 * panel when it changes. Clicks and presses are passed back with listMode and userWork.
 */
using UnityEngine;
using UniLinq;


public class WorkTopComponent : MonoBehaviour {

public delegate void WorkTopComponentDelegate(WorkListMode mode, u_Work u_work);

    WorkTopComponentDelegate	pressedDelegate;
	WorkTopComponentDelegate	clickDelegate;

	const string PANEL_TITLE_LABEL = "LabelTitle";
	const string PANEL_INFO_LABEL = "LabelInfo";
	const string PANEL_LOCK_PRICE_LABEL = "LabelCount";

	public GameObject	PanelEnd;
	public GameObject	PanelNow;
	public GameObject	PanelWait;
	public GameObject	PanelTemp;
	public GameObject	PanelLock;

	public const string PANEL_WORK_DOING_ICON = "DoingIcon";

	public WorkListMode		listMode;
	public WorkCalc.State	workMode;

	public u_Work	userWork;
	public m_Work	masterWork;


	/// <summary>
	/// Seconds since the last state check; waitTime is the check interval.
	/// </summary>
	float	waitCount;
	float	waitTime = 1.0f;

	GameObject		panelObj;
	UiLabelTextId	titleLabel;
	UiLabelTextId	infoLabel;
	UiLabelTextId	lockPriceLabel;

	UiButtonPressed uiBtnPressed;

	public void Init(WorkListMode mode , u_Work uw, m_Work mw, WorkTopComponentDelegate click_delegate, WorkTopComponentDelegate pressed_delegate)
	{
		userWork = uw;
		masterWork = mw;
		listMode = mode;
        workMode = WorkCalc.GetState(userWork);

        if (uw != null) Debug.Log("workMode=" + workMode + "/uw.state=" + uw.state);
        
		clickDelegate   = click_delegate;
		pressedDelegate = pressed_delegate;

		uiBtnPressed = GetComponent<UiButtonPressed>();
		uiBtnPressed.clickAction = ButtonClick;
		uiBtnPressed.pressedAction = ButtonPressed;

		SetPanel();
	}
    /// <summary>
    /// パネルの作成
    /// </summary>
	void SetPanel()
	{
		switch (listMode) {
		case WorkListMode.Temp:
			InitTemp();
			break;
		case WorkListMode.Lock:
			InitLock();
			break;
		case WorkListMode.Work:

			// Hides the previous panel before the state switch picks another, so only one Work
			// panel shows after a change. A state missing from the switch leaves none active.
			if (panelObj != null) panelObj.SetActive(false);

			switch (workMode) {
			// End, Story and AllEnd share PanelEnd and differ only in info text number 1, 2 or 3.
			case WorkCalc.State.End:  InitEnd(1); break;
			case WorkCalc.State.Now:  InitNow();  break;
			case WorkCalc.State.Wait: InitWait(); break;
			case WorkCalc.State.Story:InitEnd(2); break;
			case WorkCalc.State.AllEnd:InitEnd(3); break;
			}
			break;
		}

		// titleLabel is null for Temp and Lock rows, so they get no title.
		if (titleLabel != null)
		{
			titleLabel.SetTextId(masterWork.textId);
		}

	}

	/// <summary>
	/// Makes target the current panel and binds its LabelTitle and LabelInfo children, which must
	/// both exist on it.
	/// </summary>
	void PanelSelectSetting(GameObject target_panel)
	{
		this.panelObj = target_panel;
		this.panelObj.SetActive(true);
		this.titleLabel = this.panelObj.transform.FindChild(PANEL_TITLE_LABEL).GetComponent<UiLabelTextId>();
		this.infoLabel  = this.panelObj.transform.FindChild(PANEL_INFO_LABEL ).GetComponent<UiLabelTextId>();
		this.titleLabel.SetTextId(masterWork.textId);
	}

	void InitEnd(int info_text_no)
	{
		PanelSelectSetting(PanelEnd);
		this.infoLabel.SetTextNo(info_text_no);
	}

	void InitNow()
	{
		PanelSelectSetting(PanelNow);
		this.panelObj.transform.FindChild(PANEL_WORK_DOING_ICON).gameObject.SetActive(true);
		this.infoLabel.SetTextId(56001031);
        this.infoLabel.SetTextMode(UiLabelTextId.TextMode.AutoTimeLimit);
		// Switches the info label to AutoTimeLimit and passes it the value of
		// WorkCalc.Now2EndTime.
		this.infoLabel.LabelDateTime(WorkCalc.Now2EndTime(this.userWork));
	}

	void InitWait()
	{
		PanelSelectSetting(PanelWait);
		this.panelObj.transform.FindChild(PANEL_WORK_DOING_ICON).gameObject.SetActive(false);
		this.infoLabel.SetTextMode(UiLabelTextId.TextMode.Normal);
		this.infoLabel.SetTextId(56001032);
	}

	void InitTemp()
	{
		this.panelObj   = this.PanelTemp;
		this.panelObj.SetActive(true);
		this.titleLabel = null;
		this.infoLabel  = null;
	}

	void InitLock()
	{
		this.panelObj   = this.PanelLock;
		this.panelObj.SetActive(true);
		this.titleLabel = null;
		this.infoLabel  = null;
		// Shows KotodamaDataManager.m_general.scheduleLimitUpPrice in the panel's LabelCount
		// child.
		this.lockPriceLabel = this.panelObj.transform.FindChild(PANEL_LOCK_PRICE_LABEL).GetComponent<UiLabelTextId>();
		this.lockPriceLabel.LabelReplaceP1ReWrite(KotodamaDataManager.m_general.scheduleLimitUpPrice);
	}

	void ButtonClick()
	{
		if (this.clickDelegate != null) this.clickDelegate(this.listMode , this.userWork);
	}

	void ButtonPressed()
	{
		if (this.pressedDelegate != null) this.pressedDelegate(this.listMode , this.userWork);
	}

	void Start () {
	
	}

	void Update () {
		waitCount += Time.deltaTime;
		if (waitCount < waitTime){
			return;
		}
		// Subtracting waitTime instead of zeroing keeps leftover time. A count of 1.3 s triggers a
		// check and carries 0.3 s into the next interval.
		waitCount -= waitTime;

		if (this.listMode == WorkListMode.Work)
		{
			WorkCalc.State tmp = WorkCalc.GetState(userWork);
			if (this.workMode != tmp)
			{
				this.workMode = tmp;
				SetPanel();
			}
		}
	}

}
