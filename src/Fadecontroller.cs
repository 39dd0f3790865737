/*
 * A persistent full-screen fade driven by animator triggers. Each fade sets the playback speed
 * from the requested duration, fires its trigger and starts a coroutine that waits until playback
 * ends before calling the callback.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 画面全体のフェード (常駐)。アニメーターのトリガーで暗転・明転し、終わったらコールバックを呼ぶ。
/// IsWaitCheck: フェードしていない待機状態、IsActive: 再生中
/// </summary>
[RequireComponent(typeof(Animator))]
public class Fadecontroller : AnimatorPlayController
{
	public enum FadeOutName
	{
		FadeOut0001_trg,
		FadeOut0002_trg,
	}

	const string FADE_IN_TRG = "FadeIn_trg";
	const string FADE_OUT_BLACK_TRG = "FadeOutBlack_trg";

	void Awake()
	{
		// Only the singleton instance survives; copies in later scenes destroy themselves.
		if (this != SingletonMonoBehaviour<Fadecontroller>.instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		InitAnimatorPlayController();
	}

	void Update()
	{
		UpdateAnimatorPlayController();
	}

	public void Init() { }

	public void FadeIn(float time = 0.5f, Action end_action = null)
	{
		Play(FADE_IN_TRG, time, end_action);
	}

	public void FadeOutBlack(Action end_action)
	{
		Play(FADE_OUT_BLACK_TRG, 0.5f, end_action);
	}

	public void FadeOut(FadeOutName fade_name, float time, Action end_action)
	{
		Play(fade_name.ToString(), time, end_action);
	}

	/// <summary>暗転の種類をランダムに選ぶ</summary>
	public void RandFadeOut(float time, Action end_action)
	{
		Array names = Enum.GetValues(typeof(FadeOutName));
		// The integer Random.Range excludes its upper bound, so every fade name can be picked.
		FadeOut((FadeOutName)names.GetValue(UnityEngine.Random.Range(0, names.Length)), time, end_action);
	}

	/// <summary>time 秒で再生 (クリップは1秒)、終わったら end_action</summary>
	private void Play(string trg_name, float time, Action end_action)
	{
		// The clips last one second, so the speed is the inverse of the time; 0.25 seconds gives
		// speed 4, and zero or negative time plays at normal speed.
		speed = (time > 0f) ? 1f / time : 1f;
		SetTrigger(trg_name);
		StartCoroutine(WaitEnd(end_action));
	}

	private IEnumerator WaitEnd(Action end_action)
	{
		// One frame is skipped so the trigger has started playback before IsActive is checked.
		yield return 0;
		while (IsActive) {
			yield return 0;
		}
		if (end_action != null) end_action();
	}
}
