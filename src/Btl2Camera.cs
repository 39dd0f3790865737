/*
 * Holds three string constants, each equal to its own field name.
 */
using UnityEngine;

class Btl2Camera {
    public static string CameraState_int = "CameraState_int";
	public static string RightView_bool = "RightView_bool";
	public static string SinglePlay_bool = "SinglePlay_bool";
}
