// Stands in for the NGUI kit: the event camera, with the touch and typing entry points the device stand-in uses.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Where NGUI sends touches that hit no widget.
	public static GameObject fallThrough;

	// A finger pressed and lifted on go: OnPress(true), OnPress(false), then OnClick. A hidden object is not hit.
	public static void Tap(GameObject go)
	{
		if (!go.activeInHierarchy)
			return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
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
