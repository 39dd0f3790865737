/*
 * Eases a Vector3, or a float kept in x, toward a target. The float overloads write only x and
 * zero y and z, and the integer and string readers round x.
 */
using UnityEngine;

/// <summary>
/// 数値 (または位置) を目標値まで時間をかけて動かす。
/// ResetTarget で今の値を置き、UpdateParam(目標) で動き出し、毎フレーム UpdateParam() で進める。
/// Timer: WaitTime 秒待ってから Speed 秒で目標に着く
/// </summary>
public class ParamChange
{
	public enum CalcMode
	{
		Timer,
	}

	public CalcMode mode;
	/// <summary>目標まで掛ける秒数</summary>
	public float Speed;
	/// <summary>動き出すまでの秒数</summary>
	public float WaitTime;

	private Vector3 startParam, nowParam, tgtParam;
	private float time;
	/// <summary>1フレームで進める時間の上限 (0 で無制限)</summary>
	private float frameRateLimit;

	public ParamChange(CalcMode calc_mode, float speed = 1f, float wait_time = 0f)
	{
		mode = calc_mode;
		Speed = speed;
		WaitTime = wait_time;
	}

	/// <summary>
	/// Unity's Vector3 != is approximate, so a gap too small to matter already counts as arrived.
	/// </summary>
	public bool IsActive { get { return nowParam != tgtParam; } }
	public bool IsParamUpdate { get { return IsActive; } }

	/// <summary>進み具合 0..1</summary>
	public float Normalized { get { return (Speed <= 0f) ? 1f : Mathf.Clamp01((time - WaitTime) / Speed); } }

	public Vector3 NowParam { get { return nowParam; } }
	public float NowParamF { get { return nowParam.x; } }
	/// <summary>
	/// Mathf.RoundToInt rounds a half to the even neighbour, so 2.5 shows as 2.
	/// </summary>
	public int NowParamI { get { return Mathf.RoundToInt(nowParam.x); } }
	public string NowParamString { get { return NowParamI.ToString(); } }
	public int TgtParamI { get { return Mathf.RoundToInt(tgtParam.x); } }

	public void SetFrameRateLimits(float limit)
	{
		frameRateLimit = limit;
	}

	/// <summary>今の値と目標をその値に置く (止まる)</summary>
	public void ResetTarget(Vector3 param)
	{
		startParam = nowParam = tgtParam = param;
	}
	public void ResetTarget(float param) { ResetTarget(new Vector3(param, 0f, 0f)); }

	/// <summary>今の値から tgt へ動き出す</summary>
	public void UpdateParam(Vector3 tgt)
	{
		startParam = nowParam;
		tgtParam = tgt;
		time = 0f;
	}
	public void UpdateParam(float tgt) { UpdateParam(new Vector3(tgt, 0f, 0f)); }

	/// <summary>1フレーム進める</summary>
	public void UpdateParam()
	{
		if (!IsActive) return;
		float dt = Time.deltaTime;
		// A long frame is capped at frameRateLimit so that a stall can't jump the value ahead.
		if (frameRateLimit > 0f && dt > frameRateLimit) dt = frameRateLimit;
		time += dt;
		// Example: with Speed 1 and WaitTime 0.5, time 1.0 gives Normalized 0.5, which is halfway.
		// Before 0.5 s it clamps to 0, and at 1 the target is copied exactly, so IsActive turns
		// false.
		nowParam = (Normalized >= 1f) ? tgtParam : Vector3.Lerp(startParam, tgtParam, Normalized);
	}
}
