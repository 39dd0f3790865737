// Stands in for the NGUI kit: the event camera, with the touch and typing entry points the device stand-in uses.
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Where NGUI sends touches that hit no widget.
	public static GameObject fallThrough;
	// The object the last finger went down on.
	public static GameObject selectedObject;

	// A finger pressed and lifted on go: OnPress(true), OnPress(false), then OnClick. A hidden object, or one whose UIButton is disabled (its collider off), is not hit.
	public static void Tap(GameObject go)
	{
		if (!go.activeInHierarchy || go.GetComponentsInChildren<UIButton>().Any(b => b.gameObject == go && !b.isEnabled))
			return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// A finger put down (or lifted) on go, or where no widget is (null: fallThrough): the mouse button follows it, then OnPress.
	public static void Press(GameObject go, bool down)
	{
		Input.mouseHeld[0] = down;
		if (down) selectedObject = go;
		(go ?? fallThrough).SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
	}

	// Text typed into the UIInput on go and submitted: its value is set (running onChange), then onSubmit runs.
	public static void Type(GameObject go, string text)
	{
		UIInput input = go.GetComponent<UIInput>();
		if (!go.activeInHierarchy || !input.enabled)
			return;
		input.value = text;
		EventDelegate.Execute(input.onSubmit);
	}
}
