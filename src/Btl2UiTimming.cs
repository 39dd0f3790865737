/*
 * Wait times in seconds for the battle's effects, tuned on the scene's object; when none is
 * loaded, instance creates one holding these defaults.
 */
using UnityEngine;

/// <summary>
/// バトル演出の待ち時間（秒）。シーン上の値で調整する
/// </summary>
public class Btl2UiTimming : SingletonMonoBehaviour<Btl2UiTimming>
{
	public float SkillEffectTrg_wait = 0.2f;		// 対象札ごとのスキル発動マーク
	public float SkillDrainScoreUp_wait = 1.0f;		// スコア吸収の演出
	public float SkillEffectMoveTime_wait = 0.5f;	// エフェクトがスコア・コストへ飛ぶ時間
	public float SkillEffectWaitTime_wait = 0.2f;	// 飛び始めるまで
	public float CardReload_wait = 0.3f;			// 場の札のスライド
	public float CardMoveFrame_wait = 0.3f;			// 手札から場へ
}
