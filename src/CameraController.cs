/*
 * Turns the camera about the Y axis by the horizontal drag distance; for example, 50 pixels at 0.2
 * gives 10 degrees. lastPos is stored every frame, so a new touch starts from its own position.
 */
using UnityEngine;

/// <summary>
/// 3Dカメラのタッチ操作。横にドラッグするとカメラが回る（TouchControllOff の間はキャラへのタッチを優先して止める）
/// </summary>
public class CameraController : MonoBehaviour
{
	public static bool TouchControllOff;

	public float rotateRate = 0.2f;	// 1ドットあたりの角度

	Vector3 lastPos;

	void Update()
	{
		Controller ctrl = SingletonMonoBehaviour<Controller>.instance;
		Vector3 pos = ctrl.TouchPosition;
		if (!TouchControllOff && ctrl.NotNguiPress && !ctrl.NotNguiTouchDown) {
			transform.localRotation = Quaternion.Euler(new Vector3(0f, (pos.x - lastPos.x) * rotateRate, 0f)) * transform.localRotation;
		}
		lastPos = pos;
	}
}
