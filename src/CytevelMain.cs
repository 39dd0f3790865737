/*
 * Hooks the movie start button's click, in Start, to a handler that writes two debug log lines,
 * one of them the stored URL string.
 */
using UnityEngine;

public class CytevelMain : MonoBehaviour {

	public UIButton movieStartButton;
	public UITexture movieTexture;

	string urlLocalAccess = "203.0.113.10:18213/unitymovie/product/opening.ogv";

	// Use this for initialization
	void Start () {
	
		EventDelegate.Add(movieStartButton.onClick, PlayMovie);
	}

	void PlayMovie(){
		Debug.Log ("★PlayMovie");
		Debug.Log ("★url :" + urlLocalAccess);
	}
	
}
