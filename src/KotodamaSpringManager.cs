/*
 * In LateUpdate, after animation has posed the model, updates every active KotodamaSpringBone
 * under this object, unless IsActiveSystem is false.
 */
using UnityEngine;

/// <summary>
/// モデルの揺れもの（KotodamaSpringBone）をまとめて動かす
/// </summary>
public class KotodamaSpringManager : MonoBehaviour
{
	/// <summary>
	/// false の間はどのモデルも揺れの計算を止める
	/// </summary>
	public static bool IsActiveSystem = true;

	void LateUpdate()
	{
		if (!IsActiveSystem) return;
		foreach (KotodamaSpringBone bone in GetComponentsInChildren<KotodamaSpringBone>()) bone.UpdateSpring();
	}
}
