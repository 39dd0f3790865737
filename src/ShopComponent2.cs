/*
 * Holds inspector references to a posse icon, a posse mark, and name, before and after labels.
 */
using UnityEngine;

public class ShopComponent2 : MonoBehaviour {

	public GameObject posseIcon;
	public GameObject posseMark;
	public UiLabelTextId posseNameText;
	public UiLabelTextId posseBeforeText;
	public UiLabelTextId posseAfterText;

	public void Init() {

        
    }

    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }
}
