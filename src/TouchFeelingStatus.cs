/*
 * Keeps a feeling value that taps push down, strokes push up and time pulls back toward zero, and
 * turns the last tapped position and its tap streak into m_DetailAction ids. Decay runs lazily,
 * only when the value is read or changed.
 */
using System;
using UnityEngine;

/// <summary>
/// タッチによる感情（汎用ボーンの値 -10000～10000）。つつくと下がり、なでると上がり、1秒に1000ずつ0へ戻る。
/// 反応は m_DetailAction で、id = 部位×1000＋番号（0:タップ 1～899:その回数なでた時 900＋n:同じ部位をn回続けてタップした時＝特殊）
/// </summary>
public class TouchFeelingStatus
{
	const float FEELING_MAX = 10000f;
	const float RECOVER_PER_SEC = 1000f;
	const float TOUCH_ADD = -2000f;
	const float STROKE_ADD = 200f;
	const int POS_RATE = 1000;
	const int EXTRA_NO = 900;

	float feeling;
	float feelingTime;
	int lastTouchPos;
	int touchCount;

	public float NowFeeling { get { Recover(); return feeling; } }

	void Recover()
	{
		float sub = (Time.time - feelingTime) * RECOVER_PER_SEC;
		feelingTime = Time.time;
		// Linear decay that stops at zero: -2000 read half a second later gives -1500.
		feeling = (feeling > 0f) ? Math.Max(0f, feeling - sub) : Math.Min(0f, feeling + sub);
	}

	void AddFeeling(float add)
	{
		Recover();
		feeling = Mathf.Clamp(feeling + add, -FEELING_MAX, FEELING_MAX);
	}

	/// <summary>
	/// タップ。同じ部位が続けば連続回数を数える
	/// </summary>
	public void SetTouch(int pos)
	{
		// After a stroke the count is 0, so the next tap counts 1 wherever it lands.
		touchCount = (pos == lastTouchPos) ? touchCount + 1 : 1;
		lastTouchPos = pos;
		AddFeeling(TOUCH_ADD);
	}

	/// <summary>
	/// なで1回。連続タップは途切れる
	/// </summary>
	public void SetStroke(int pos)
	{
		touchCount = 0;
		lastTouchPos = pos;
		AddFeeling(STROKE_ADD);
	}

	/// <summary>
	/// 最後のタップの反応（連続回数の特殊反応があればそちら）
	/// </summary>
	public m_DetailAction GetLastTouchAction()
	{
		// A third tap in a row on position 3 tries id 3903, then falls back to the plain tap id
		// 3000.
		return Find(lastTouchPos * POS_RATE + EXTRA_NO + touchCount) ?? Find(lastTouchPos * POS_RATE);
	}

	/// <summary>
	/// その部位を count 回なでた時の反応（なければnull）
	/// </summary>
	public m_DetailAction GetStrokeAction(int pos, int count)
	{
		return (count < EXTRA_NO) ? Find(pos * POS_RATE + count) : null;
	}

	public int GetTouchPosNo(m_DetailAction mda) { return mda.id / POS_RATE; }
	public bool IsMdetailActionExtraCheck(m_DetailAction mda) { return mda.id % POS_RATE >= EXTRA_NO; }

	static m_DetailAction Find(int id)
	{
		return KotodamaDataManager.getMst<m_DetailAction>().Find(p => p.id == id);
	}
}
