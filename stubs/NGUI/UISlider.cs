// Stands in for the NGUI kit: a slider holding a 0..1 value; a finger held on its thumb (a child) moves it by the finger's sideways travel over the screen's width.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
	bool held;
	float fromX, fromValue;

	void Update()
	{
		GameObject on = UICamera.selectedObject;
		bool now = Input.mouseHeld[0] && on != null && on.transform.parent == transform;
		if (now && !held) { fromX = Input.mousePosition.x; fromValue = value; }
		if (held = now) value = Mathf.Clamp01(fromValue + (Input.mousePosition.x - fromX) / Screen.width);
	}
}
