/*
 * Forwards a click from the sibling UiButtonPressed to the callback given to Init, passing this
 * row's GameObject so the owner can tell which row was clicked.
 */
using UnityEngine;

public class ReportComponent : MonoBehaviour {

	public delegate void ReportComponentDelegate(GameObject _obj);
    ReportComponentDelegate		clickDelegate;

	UiButtonPressed 		uiBtnPressed;

	public void Init(ReportComponentDelegate click_Delegate ){
		this.clickDelegate = click_Delegate;

		uiBtnPressed = GetComponent<UiButtonPressed> ();
		uiBtnPressed.clickAction = ButtonClick;
		
	}

	void ButtonClick(){
		if(clickDelegate != null){
			clickDelegate(this.gameObject);
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
