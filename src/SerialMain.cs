/*
 * Drives the serial-code screen as a small step machine. Requests set requestStep, and Update
 * applies it through UpdateStep only while SerialGameObject reports no busy animation or dialog.
 * Entering ScencEnd calls the scene stored in nextScene. The button handlers bound by
 * SerialGameObject each ignore clicks while it is busy.
 */
using UnityEngine;

/// <summary>
/// Guarantees that the SerialGameObject fetched in Awake exists.
/// </summary>
[RequireComponent(typeof(SerialGameObject))]//何かと利便性考えて
public class SerialMain : MonoBehaviour {

    public enum SerialStep
    {
		None,
        Top,
        SendHttp,

        ScencEnd,

    }
    private SerialGameObject serialGameObject;

    /// <summary>
    /// Starts at None while requestStep is Top, so the first idle Update applies Top, which does
    /// nothing further.
    /// </summary>
    private SerialStep nowStep;
    private SerialStep requestStep = SerialStep.Top;
    private GameScene nextScene;

	void Awake () {
		var myStatus = Kotodama.KotodamaCommon.myStatus;
		Kotodama.Seiyu nowSeiyu = myStatus.GetSeiyu();
		serialGameObject = GetComponent<SerialGameObject>();
	}
        void OnDestroy(){
        Debug.Log("Destroy");
    }

    // Use this for initialization
    void Start () {
		KotodamaSound.PlayBGM( KotodamaSound.BgmList.BGM0001 );
	}

	void Update () {

		if (serialGameObject.IsActive) { return; }

        UpdateStep();
    }

    public void UpdateStep()
    {
        // Each step is applied once; later frames return here until a new request arrives.
        if (requestStep == nowStep) { return; }
        nowStep = requestStep;

        switch (nowStep)
        {

            case SerialStep.Top:
                break;

            case SerialStep.ScencEnd:
                SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                break;

        }
    }

    private void RequestStep(SerialStep change_step)
    {
        //モーダル系が溜まってたらスルー
    	if (serialGameObject.IsActive) { return ; }

        //変更リクエストがなければスルー
        if (requestStep == change_step) return;

        SerialStep nextStep;
        //リクエスト前の画面状態によっての分岐が必要ならここに書く
        switch (nowStep)
        {
            default:
                nextStep = change_step;
                break;
        }

        requestStep = nextStep;
        // Leaving the screen plays the confirm sound, and any other step change plays the select
        // sound.
        if (requestStep == SerialStep.ScencEnd){
			KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
		}else{
			KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
		}
    }



    void EndWork(GameScene next) {

        if (serialGameObject.IsActive) { return ; }
    	serialGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
	
    	//シーン遷移は1個なので、ここで一緒にやってしまう
    	nextScene = next;
		// nextScene is stored before the request so UpdateStep reads the right target when
		// ScencEnd is applied.
		RequestStep(SerialStep.ScencEnd);

    }
	// ==================================================================
	// 画面遷移ボタン
	// ==================================================================    
	public void BackButtonClick() {

		if (serialGameObject.IsActive) { return ; }
		EndWork(GameScene.home);
	}
	
	public void SelectButtonClick() {

		if (serialGameObject.IsActive) { return ; }
		serialGameObject.CheckSerialCode();
	}
	
	public void CampaignButtonClick() {

		if (serialGameObject.IsActive) { return ; }
		// Campaign and history pages open in the web viewer by their m_BrowserUrl id.
		serialGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.SerialCampaign);
	}
	
	public void HistoryButtonClick() {

		if (serialGameObject.IsActive) { return ; }
		serialGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.SerialHistory);
	}
	

}
