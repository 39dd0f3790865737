// Stands in for the NGUI kit: the base of anything laid out in rectangles (widgets, panels).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// Each edge is set at the same edge of go's widget plus its offset (go taken as the parent;
	// without a widget it is a point). Only a widget is resized.
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		UIWidget self = this as UIWidget;
		UIWidget target = go.GetComponent<UIWidget>();
		if (self == null)
			return;
		self.width = (target != null ? target.width : 0) + right - left;
		self.height = (target != null ? target.height : 0) + top - bottom;
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, transform.localPosition.z);
	}
}
