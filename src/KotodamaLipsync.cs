/*
 * Each LateUpdate copies SoundPlayer's IsActiveVoice into the animator's Lip_bool, and does
 * nothing while no animator is assigned.
 */
using UnityEngine;

/// <summary>
/// 口パク。ボイスが鳴っている間、表情のアニメーターの口を動かす
/// </summary>
public class KotodamaLipsync : MonoBehaviour
{
	const string LIP_BOOL = "Lip_bool";

	public Animator animatorComponent;

	void LateUpdate()
	{
		if (animatorComponent) animatorComponent.SetBool(LIP_BOOL, SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice);
	}
}
