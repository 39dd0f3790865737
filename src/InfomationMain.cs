/*
 * Opens the information top page in the web viewer once the fade has settled, then returns to the
 * home scene when the viewer is no longer active.
 */
using UnityEngine;


public class InfomationMain : MonoBehaviour {

	// =======================================
	// コンポーネント
	// =======================================
	public KotodamaWebViewer webViewer;

	// =======================================
	// main
	// =======================================
	public bool isInit;
	
	// Use this for initialization
	void Start () {
		isInit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!SingletonMonoBehaviour<Fadecontroller>.instance.IsWaitCheck){
			return;
		}
		// isInit makes the page open only once.
		if(!isInit){
			webViewer.OpenWindow(m_BrowserUrl.Id.InfoTop);
			isInit = true;
		}
		
		
		if(!webViewer.IsActive){
			SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home);
			
		}
	}
}
