/*
 * Forwards clicks from the attached UiButtonPressed to a delegate given in Init, passing this
 * GameObject along.
 */
using UnityEngine;

public class ShopComponent : MonoBehaviour {

	//クリックイベント取得用のデリゲート
	public delegate void ShopComponentDelegate(GameObject _obj);
    private ShopComponentDelegate clickDelegate;

    private UiButtonPressed uiBtnPressed;

	public void Init(ShopComponentDelegate click_Delegate) {

        clickDelegate = click_Delegate;

        uiBtnPressed = GetComponent<UiButtonPressed>();
        // Clicks are hooked up only once Init has run, and ButtonClick skips a null delegate.
        uiBtnPressed.clickAction = ButtonClick;

        
    }
    
    private void ButtonClick() {
        if (clickDelegate != null)
            clickDelegate(gameObject);
    }


    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }
}
