using UnityEngine;

/// <summary>
/// Home button wiring for the Other screen. IsActive always returns false, so this screen never
/// reports itself as busy.
/// </summary>
public class OtherGameObject : MonoBehaviour {

	OtherMain				otherMain;

	public UIButton			homeButton;

	public bool IsActive { get { return false; } }

	void Awake () {
		otherMain = GetComponent<OtherMain> ();
		// Requires an OtherMain on the same GameObject. Without it, otherMain is null when the
		// handler is added.
		EventDelegate.Add(homeButton.onClick, otherMain.HomeButtonClick);	
	}

	void OnDestroy()
	{
		Debug.Log("Destroy");
	}
	// Use this for initialization
	void Start () {
		

	}

	// Update is called once per frame
	void Update () {
		
	}
}
