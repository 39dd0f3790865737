/*
 * Connects a button or scroll item to the tutorial system. A click advances the sub-step under
 * BtnName. Whenever the step or sub-step changes, it asks TutorialSystem for this name's control
 * entry. With an entry, input is enabled and a pointer arrow is shown. Without one, input is
 * disabled and the arrow hidden. When the tutorial flag turns off, it hides the arrow and
 * re-enables input once. The arrow prefab is loaded on first need and then only shown or hidden.
 */
using UnityEngine;

/// <summary>
/// チュートリアルに登録されているボタンで listの指定をここからセットする
/// 矢印を連動して適用する
/// </summary>
public class TutorialButtonSet : MonoBehaviour {

	public const string N_510_List01 = "510_List01";
	public const string N_520_List01 = "520_List01";
	public const string N_600_List01 = "600_List01";
	public const string N_610_List01 = "610_List01";
	public const string N_620_List01 = "620_List01";
	public const string N_700_List01 = "700_List01";
	public const string N_701_List01 = "701_List01";
	public const string N_710_List01 = "710_Easy";
	public const string N_720_List01 = "720_List01";
	public const string N_1001_List01 = "1001_List01";
	public const string N_1100_DeckEdit = "1100_DeckEdit";
	public const string N_1110_FirstCard = "1110_FirstCard";
	public const string N_1111_FirstCard = "1111_FirstCard";

	public string BtnName="NotCtrl";
	public UIButton uiBtn;
	public ScrollViewItemMove svItem;
	private GameObject tgtGobj;
	/// <summary>
	/// Starts at -1 so the first Update with the tutorial on always evaluates this button.
	/// </summary>
	private int thisStep=-1;
	private int thisSubStep=-1;

	void Awake () {
		if( !uiBtn ){
			uiBtn = GetComponent<UIButton>();
		}

		// A disabled UIButton is treated as absent, and the ScrollViewItemMove hook is used
		// instead, letting IsClickAction gate its clicks; with neither, the component removes
		// itself.
		if( uiBtn && uiBtn.enabled){
			tgtGobj = uiBtn.gameObject;
			EventDelegate.Add( uiBtn.onClick, TutoButtonOnClick );
		}else{
			uiBtn = null;
			svItem = GetComponent<ScrollViewItemMove>();
			if( svItem ){
				tgtGobj = svItem.gameObject;
				svItem.tutorialExDelegate = TutoButtonOnClick;
			}else{
				Debug.Log("!UIButtonComponent! DeleteThis");
				Destroy(this);
				return;
			}
		}
	}
	 
	void TutoButtonOnClick(){
		Debug.Log("onclick");
		TutorialSystem.SubStepAdd( BtnName );
	}

	void Start () {
	}

	private const string ArrowName = "TutorialArrow";
	GameObject ArrowObj;
	bool ArrowCreateFlag = false;
	private void CreateArrow( m_TutorialButtonControl mtb ){
		// The flag is set before loading, so a call during a pending load neither reloads nor
		// shows anything, and the first call's entry decides the placement.
		if (ArrowCreateFlag == true) {
			if (ArrowObj != null) {
				ArrowObj.SetActive (true);
			}
			return;
		} else {
			ArrowCreateFlag = true;
		}

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource(ArrowName, (ResourceData resData) =>{
			LoadFinishDelegate(resData,mtb);
		}, CacheLevel.Normal);
	}
	private void DeleteArrow(){
		if( ArrowObj != null ){
			ArrowObj.SetActive( false );
		}
	}

	//ロードしたアイテムをここに到達した時点でArrowObjに代入
	void LoadFinishDelegate(ResourceData resData,m_TutorialButtonControl mtb){
		// Skips results that arrive empty or after this component is destroyed.
		if(!resData.obj || !this){
			return;
		}
		ArrowObj = Instantiate( resData.obj ) as GameObject;
		
		NguiSupport.SetParent( ArrowObj, tgtGobj.gameObject.transform);
		
		// An all-zero entry means aim by world position: Atan2(-x, y) in radians times 57.29578
		// gives degrees, so a target at (1, 1) gives -45.
		if (mtb.targetPosX == 0 &&
		    mtb.targetPosY == 0 &&
		    mtb.targetPosZ == 0 &&
		    mtb.targetAngle == 0 ){
			Vector3 vec = tgtGobj.gameObject.transform.position;
			float an = Mathf.Atan2(-vec.x, tgtGobj.gameObject.transform.position.y) ;
			
			an *= 57.29578f;
			
			Vector3 euler = new Vector3(0,0,an);
			ArrowObj.transform.rotation = Quaternion.Euler(euler);
		}
		else{

			ArrowObj.transform.localPosition = new Vector3(mtb.targetPosX, mtb.targetPosY, mtb.targetPosZ);
			Vector3 euler2 = new Vector3(0, 0, mtb.targetAngle);
			ArrowObj.transform.rotation = Quaternion.Euler(euler2);
			
		}
		
		//UIパネルは描画順に描画するので、矢印と優先度のある深さをUiPAnelかWidgetのコンポーネントから取得して設定する、以下2行
		UIWidget uiPanel = tgtGobj.gameObject.GetComponent<UIWidget>();
		UIWidget uiTex = ArrowObj.transform.FindChild("Tex").gameObject.GetComponent<UIWidget>();
		if( uiPanel && uiTex ){
			// The offset of 100 makes the arrow draw above the target widget.
			uiTex.depth = uiPanel.depth + 100;
		}
	}
	
	bool isSettingFlag = false;
	void Update () {
		if(TutorialSystem.TutorialFlag == false){
			if( isSettingFlag == true ){
				isSettingFlag = false;
				DeleteArrow();
				if( uiBtn ){
					uiBtn.isEnabled = true;
				}
				if( svItem ){
					svItem.IsClickAction = true;
				}
			}
			return;
		}
		// Re-evaluates only when the step or sub-step changes, not every frame.
		if( thisStep == TutorialSystem.TutorialStep && 
			thisSubStep == TutorialSystem.SubStep ){
			return;
		}
		thisStep = TutorialSystem.TutorialStep;
		thisSubStep = TutorialSystem.SubStep;
		
		isSettingFlag = true;

		m_TutorialButtonControl mtb = TutorialSystem.ButtonControl( BtnName );

		if(mtb != null){
			CreateArrow(mtb);
			if( uiBtn ){
				uiBtn.isEnabled = true;
			}
			if( svItem ){
				svItem.IsClickAction = true;
			}
		}else{
			if( uiBtn ){
				uiBtn.isEnabled = false;
			}
			if( svItem ){
				svItem.IsClickAction = false;
			}
			DeleteArrow();
		}
	}
}
