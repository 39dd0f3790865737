/*
 * Logs the Name of the Seiyu from KotodamaCommon.myStatus on wake, caches the sibling
 * OtherGameObject, and loads the home scene through the GameMain singleton when the home button
 * fires.
 */
using UnityEngine;
using Kotodama;


[RequireComponent (typeof (OtherGameObject))]
public class OtherMain : MonoBehaviour {
		OtherGameObject	otherGameObject;

	void Awake () {
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		Debug.Log(seiyu.Name);
		otherGameObject = GetComponent<OtherGameObject> () as OtherGameObject;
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
		if (otherGameObject.IsActive) return;
	}

	public void HomeButtonClick()
	{
		SingletonMonoBehaviour<GameMain>.instance.CallScene (GameScene.home);
	}

}
