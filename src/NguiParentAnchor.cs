/*
 * On Start, anchors this object's UIRect to its parent object with the inspector offsets, passed
 * as left, bottom, right, top.
 */
using UnityEngine;

public class NguiParentAnchor : MonoBehaviour
{
	public int anchorLeft = 0;
	public int anchorRight = 0;
	public int anchorBottom = 0;
	public int anchorTop = 0;
	// Use this for initialization
	void Start()
	{
		var r = GetComponent<UIRect>();
		r.SetAnchor((transform.parent as Component).gameObject, anchorLeft, anchorBottom, anchorRight, anchorTop);
	}
}
