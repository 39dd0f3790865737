/*
 * Moves obj under t_parent with zero local position and unit scale, then tells NGUI its parent
 * changed.
 */
using UnityEngine;

/// <summary>
/// Ngui support functions.
/// </summary>
public class NguiSupport
{

	public static void SetParent( GameObject obj, Transform t_parent )
	{
		obj.transform.parent = t_parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		NGUITools.MarkParentAsChanged(obj);
	}
}
