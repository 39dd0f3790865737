/*
 * Each UpdateSpring call, driven by KotodamaSpringManager, moves an offset from the rest position
 * in response to the parent's movement. It then writes restPos plus offset as the local position.
 */
using UnityEngine;

/// <summary>
/// 揺れもののボーン。親が動くと慣性で遅れ、stiffness で元の位置へ戻り、drag で揺れが収まる
/// </summary>
public class KotodamaSpringBone : MonoBehaviour
{
	/// <summary>
	/// true の間は揺れを消して元の位置に保つ（登場直後や演出の切り替えで揺れが暴れないように）
	/// </summary>
	public static bool InitializeExtraForce;

	public float stiffness = 0.05f;
	public float drag = 0.2f;

	Vector3 restPos, lastParentPos, offset, velocity;

	void Awake()
	{
		restPos = transform.localPosition;
		lastParentPos = transform.parent.position;
	}

	public void UpdateSpring()
	{
		Vector3 parent_pos = transform.parent.position;
		if (InitializeExtraForce) {
			offset = velocity = Vector3.zero;
		} else {
			// The parent's step pushes against the motion, stiffness pulls the offset back, and
			// drag scales the result. For example, a parent move of +1 on x from rest with drag
			// 0.2 gives velocity -0.8.
			velocity = (velocity - (parent_pos - lastParentPos) - offset * stiffness) * (1f - drag);
			offset += velocity;
		}
		lastParentPos = parent_pos;
		transform.localPosition = restPos + offset;
	}
}
