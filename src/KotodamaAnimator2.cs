using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 表情のモーション。表情はコピー用の体のアニメーターで再生し、頭から先のボーンの姿勢を毎フレーム素体へ写す
/// </summary>
public class KotodamaAnimator2 : MonoBehaviour
{
	public const string INIT_MOTION = "FMT00000_00_trg";
	const string HEAD_BONE = "bone_Head";

	Animator animator;
	bool isLoaded, isInitRequest;
	List<KeyValuePair<Transform, Transform>> faceBoneList = new List<KeyValuePair<Transform, Transform>>();

	public void SetAnimator(Animator anim, string controller_name)
	{
		animator = anim;
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(controller_name, res => {
			if (!this) return;
			animator.runtimeAnimatorController = res.obj as RuntimeAnimatorController;
			isLoaded = true;
			if (isInitRequest) PlayMotion(INIT_MOTION);
		});
	}

	public void playInitMotion()
	{
		isInitRequest = true;
		PlayMotion(INIT_MOTION);
	}

	public void PlayMotion(string trg_name) { if (isLoaded) animator.SetTrigger(trg_name); }

	/// <summary>
	/// コピー用の体の頭より先のボーンと、素体の同名のボーンを組にする
	/// </summary>
	public void FaceTransformCopy(GameObject base_obj, GameObject copy_obj)
	{
		Dictionary<string, Transform> base_dict = new Dictionary<string, Transform>();
		foreach (Transform t in base_obj.GetComponentsInChildren<Transform>(true)) base_dict[t.name] = t;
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
