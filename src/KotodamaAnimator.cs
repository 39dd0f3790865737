/*
 * Loads an animator controller asynchronously, then plays motions by trigger name. Until loading
 * finishes, PlayMotion, SetBool and SetInteger do nothing, and the timing properties return 0.
 * SetAnimator must be called first. A playInitMotion call made before loading finishes is
 * remembered, so the initial trigger fires when the controller arrives.
 */
using UnityEngine;

/// <summary>
/// 体のモーション。素体のアニメーターにコントローラー（リソース）を読み込み、モーションはトリガー名で再生する（30フレーム/秒）。表情 (KotodamaAnimator2) も同じ読み込みと再生
/// </summary>
public class KotodamaAnimator : MonoBehaviour
{
	public const string INIT_MOTION = "MT00000_00_trg";
	const float FRAME_RATE = 30f;

	Animator animator;
	bool isLoaded, isInitRequest;

	/// <summary>
	/// コントローラーを読み込んだ（モーションを再生できる）
	/// </summary>
	public bool IsStart { get { return isLoaded; } }

	/// <summary>最初のモーションのトリガー</summary>
	protected virtual string InitMotion { get { return INIT_MOTION; } }

	public void SetAnimator(Animator anim, string controller_name)
	{
		animator = anim;
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(controller_name, res => {
			// Skips the assignment if this component was destroyed while the load was pending.
			if (!this) return;
			animator.runtimeAnimatorController = res.obj as RuntimeAnimatorController;
			isLoaded = true;
			if (isInitRequest) PlayMotion(InitMotion);
		});
	}

	/// <summary>
	/// 最初のモーション（素体を読み込む前なら読み込んでから）
	/// </summary>
	public void playInitMotion()
	{
		isInitRequest = true;
		PlayMotion(InitMotion);
	}

	public void PlayMotion(string trg_name) { if (isLoaded) animator.SetTrigger(trg_name); }
	public void SetBool(string name, bool flag) { if (isLoaded) animator.SetBool(name, flag); }
	public void SetInteger(string name, int param) { if (isLoaded) animator.SetInteger(name, param); }

	public float NormalizedTime { get { return isLoaded ? animator.GetCurrentAnimatorStateInfo(0).normalizedTime : 0f; } }
	public float TotalFrame { get { return isLoaded ? animator.GetCurrentAnimatorStateInfo(0).length * FRAME_RATE : 0f; } }
	/// <summary>
	/// Example: normalizedTime 0.5 in a 2-second state gives TotalFrame 60, so NowFrame is 30.
	/// </summary>
	public float NowFrame { get { return NormalizedTime * TotalFrame; } }
}
