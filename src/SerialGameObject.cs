/*
 * Holds the serial-code screen's widgets and forwards its four buttons to the SerialMain on the
 * same object. CheckSerialCode sends the typed code to the server, and OnFinishserial_Use turns
 * the result code into a message dialog, clearing the input on success. IsActive reports whether
 * the UI root animator or the dialog is busy, and SerialMain uses it to ignore input in the
 * meantime.
 */
using UnityEngine;

public class SerialGameObject : MonoBehaviour {

	private const int HELP_TEXT_ID = 50607001;
	private SerialMain serialMain;

	//表示系
	public AnimatorPlayController uiRootAnimCtrl;

	//汎用ダイアログ
	public SystemWindowController systemWindow;

    //Web展開
    public KotodamaWebViewer webViewer;

    //押せるボタン
    public UIButton backButton;
	public UIButton selectButton;
	public UIButton campaignButton;
	public UIButton historyButton;

    public UIInput serialcodeInput;
    public string serialcodeText{
    	get{
    		return serialcodeInput.value;
    	}
    }

    public UiLabelScroll helpBar;
	private int HelpTextId(int ex_id) { return HELP_TEXT_ID + ex_id; }

	public bool IsActive {
		get {

			if (uiRootAnimCtrl.IsActive) { return true; }
			if (systemWindow.IsActive) { return true; }
			return false;
		}
	}

	void Awake() {
		// SerialMain must sit on the same GameObject, since its handlers are bound here.
		serialMain = GetComponent<SerialMain>();

		EventDelegate.Add(backButton.onClick, serialMain.BackButtonClick);
		EventDelegate.Add(selectButton.onClick, serialMain.SelectButtonClick);
		EventDelegate.Add(campaignButton.onClick, serialMain.CampaignButtonClick);
		EventDelegate.Add(historyButton.onClick, serialMain.HistoryButtonClick);
	}

	void Start() {
	   helpBar.SetText(HELP_TEXT_ID);
	}

	void Update() {
	}

	public void CheckSerialCode(){
		// Empty or null input is ignored and nothing is sent.
		if (!string.IsNullOrEmpty(serialcodeText)){
			Debug.Log(serialcodeText);
			KotodamaHttpAccessor.serial_Use(serialcodeText,OnFinishserial_Use);
		}
	}
	private int OnFinishserial_Use( HttpRecvData_serial_Use recvData ) {
		if (recvData.r != HttpRecvDataBase.RCode.Success){
			switch(recvData.r){
				case HttpRecvData_serial_Use.RCode.SerialBlocking:
					OpenSystemWindow(60007062);//すいません。使用できないシリアルコードです。
					break;
				case HttpRecvData_serial_Use.RCode.SerialNotExist:
					OpenSystemWindow(60007061);//該当するシリアルが見つかりませんでした。
					break;
				case HttpRecvData_serial_Use.RCode.SerialUsed:
					OpenSystemWindow(60007063);//該当するシリアルはすでに利用済みです。
					break;
				case HttpRecvData_serial_Use.RCode.SerialDuplicate:
					OpenSystemWindow(60007064);//このシリアルは同一キャンペーンでは利用できません。
					break;
				// Result codes not listed above show the same text as SerialNotExist.
				default:
					OpenSystemWindow(60007061);//該当するシリアルが見つかりませんでした。
					break;
			}
		}else{
			OpenSystemWindow(60007060);//シリアルを認証しました。
			serialcodeInput.value = null;
		}
		Debug.Log("IABTEST: FINISH " + LitJson.JsonMapper.ToJson( recvData ));
		return 0;
	}
	// ==================================================================
	// システムウィンドウ処理
	// ==================================================================
	
	public void OpenSystemWindow(int textID) {
		// The three strings come from columns 1, 2 and 3 of the same text id in AllCsvList.
		systemWindow.SystemWindowOpen(
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(textID, 1),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(textID, 2),
			SingletonMonoBehaviour<AllCsvList>.instance.GetText(textID, 3));
	}

}
