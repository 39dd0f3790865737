/*
 * Plays facial motions on a separate copy rig and mirrors them onto the base model.
 * FaceTransformCopy pairs every bone under the copy's head bone with the base bone of the same
 * name, and bones with no same-named base bone are left out. LateUpdate then copies local position
 * and rotation across each pair every frame, after animation has run, so the base face follows the
 * copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 表情のモーション。表情はコピー用の体のアニメーターで再生し (読み込みと再生は KotodamaAnimator)、頭から先のボーンの姿勢を毎フレーム素体へ写す。
/// 体の KotodamaAnimator より後に付ける (GetComponent&lt;KotodamaAnimator&gt; が体を取るように: KotodamaModel が Awake で付ける)
/// </summary>
public class KotodamaAnimator2 : KotodamaAnimator
{
	public new const string INIT_MOTION = "FMT00000_00_trg";
	const string HEAD_BONE = "bone_Head";

	List<KeyValuePair<Transform, Transform>> faceBoneList = new List<KeyValuePair<Transform, Transform>>();

	protected override string InitMotion { get { return INIT_MOTION; } }

	/// <summary>
	/// コピー用の体の頭より先のボーンと、素体の同名のボーンを組にする
	/// </summary>
	public void FaceTransformCopy(GameObject base_obj, GameObject copy_obj)
	{
		Dictionary<string, Transform> base_dict = new Dictionary<string, Transform>();
		foreach (Transform t in base_obj.GetComponentsInChildren<Transform>(true)) base_dict[t.name] = t;
		// First throws if the copy has no bone named bone_Head.
		Transform head = copy_obj.GetComponentsInChildren<Transform>(true).First(p => p.name == HEAD_BONE);
		faceBoneList.Clear();
		foreach (Transform t in head.GetComponentsInChildren<Transform>(true)) {
			if (t != head && base_dict.ContainsKey(t.name)) faceBoneList.Add(new KeyValuePair<Transform, Transform>(t, base_dict[t.name]));
		}
	}

	void LateUpdate()
	{
		foreach (var pair in faceBoneList) {
			pair.Value.localPosition = pair.Key.localPosition;
			pair.Value.localRotation = pair.Key.localRotation;
		}
	}
}
