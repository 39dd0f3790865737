// Stands in for the NGUI kit: its helper functions.
using UnityEngine;

public static class NGUITools
{
	// Widgets here keep no link to a panel, so a new parent leaves nothing to refresh.
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	// The first camera that draws the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & (1 << layer)) != 0)
				return cam;
		return null;
	}
}
