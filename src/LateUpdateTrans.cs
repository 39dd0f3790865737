/*
 * Offsets and tilts a bone each LateUpdate while IsActive is set. Touch and Release only switch
 * following on and off, so callers must also turn IsActive on. Once a released offset falls below
 * 0.0001, it snaps to rest and IsActive turns itself off.
 */
using UnityEngine;

/// <summary>
/// ボーンに揺れのずれを加える（胸など）。Touch から Release までは addPos（limitPos まで）に追従し、
/// 離すと1フレームごとにずれへ springRate を掛けて（負なら反対側へ振れながら）元の姿勢へ戻る
/// </summary>
public class LateUpdateTrans : MonoBehaviour
{
	public bool IsActive;
	public Vector3 addPos;
	public Vector3 limitPos;
	public Vector3 limitAng;		// ずれが上限の時の角度
	public Vector3 delayLimit;		// 遅れて追従する時の1フレームの移動の上限
	public float springRate;
	public int delay_max;			// 遅れて追従する時、差を何フレームで詰めるか
	public bool delay;

	bool isTouch;
	Vector3 offset, restPos;
	Quaternion restRot;

	void Awake()
	{
		restPos = transform.localPosition;
		restRot = transform.localRotation;
	}

	public void Touch() { isTouch = true; }

	public void Release()
	{
		isTouch = false;
		delay = false;
	}

	void LateUpdate()
	{
		if (!IsActive) return;
		if (isTouch) {
			// Each axis of addPos is clamped to plus or minus the absolute value of limitPos.
			Vector3 tgt = new Vector3(Limit(addPos.x, limitPos.x), Limit(addPos.y, limitPos.y), Limit(addPos.z, limitPos.z));
			if (delay) {
				// Moves 1/delay_max of the gap, capped at delayLimit per axis; Max keeps a
				// delay_max of 0 from dividing by zero. For example, gap 1, delay_max 4 and
				// delayLimit 0.1 give 0.1 this frame.
				Vector3 step = (tgt - offset) / Mathf.Max(delay_max, 1);
				tgt = offset + new Vector3(Limit(step.x, delayLimit.x), Limit(step.y, delayLimit.y), Limit(step.z, delayLimit.z));
			}
			offset = tgt;
		} else {
			offset = offset * springRate;
			if (offset.magnitude < 0.0001f) {
				offset = Vector3.zero;
				IsActive = false;
			}
		}
		transform.localPosition = restPos + offset;
		// Tilt scales with offset over limitPos. The z offset drives x rotation, the x offset
		// drives y and z rotation, and the y offset adds none.
		transform.localRotation = restRot * Quaternion.Euler(new Vector3(Rate(offset.z, limitPos.z) * limitAng.x, Rate(offset.x, limitPos.x) * limitAng.y, Rate(offset.x, limitPos.x) * limitAng.z));
	}

	static float Limit(float v, float lim) { return Mathf.Clamp(v, -Mathf.Abs(lim), Mathf.Abs(lim)); }
	static float Rate(float v, float lim) { return (lim == 0f) ? 0f : v / lim; }
}
