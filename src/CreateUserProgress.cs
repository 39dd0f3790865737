using UnityEngine;

/// <summary>
/// Required by CreateUserMain; it holds no behaviour itself.
/// </summary>
public class CreateUserProgress : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
