/*
 * Shows a background material chosen from the m_Bg master and drives a cover widget's alpha toward
 * a target to fade to black or back. A fade request only sets the target and the callback. Update
 * moves alpha by deltaTime / fadeTime each frame and runs the callback once alpha arrives.
 * Background loads are asynchronous, and NowBgId lets a late load for an earlier id be ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Kotodama;

/// <summary>
/// キャラの後ろの背景 (m_Bg の画像をマテリアルで貼る) と、その前を覆う暗転 (fadeCover の不透明度)
/// </summary>
public class KotodamaBG : MonoBehaviour
{
	public Renderer bgRenderer;
	public UIWidget fadeCover;
	/// <summary>暗転・明転の秒数</summary>
	public float fadeTime = 0.3f;

	public int NowBgId { get; private set; }

	/// <summary>覆いの目標の不透明度 (始めは明転に向かう)</summary>
	private float fadeTarget;
	private Action fadeEndAction;

	/// <summary>暗転・明転の途中か</summary>
	public bool IsActive { get { return fadeCover.alpha != fadeTarget; } }

	void Update()
	{
		if (!IsActive) return;
		float step = Time.deltaTime / fadeTime;
		// Example: fadeTime 0.3 and a 0.03 s frame give a step of 0.1, so a fade from 0 to 1 takes
		// about ten frames. The last step snaps exactly to the target so that IsActive can turn
		// false.
		fadeCover.alpha = (Mathf.Abs(fadeTarget - fadeCover.alpha) <= step) ? fadeTarget : fadeCover.alpha + Mathf.Sign(fadeTarget - fadeCover.alpha) * step;
		if (!IsActive) FadeEnd();
	}

	void FadeEnd()
	{
		Action end_action = fadeEndAction;
		// The field is cleared before the callback runs, so a callback that starts another fade
		// keeps its own new end action.
		fadeEndAction = null;
		if (end_action != null) end_action();
	}

	/// <summary>背景画像を読み込んでおく</summary>
	public static void BGImageCahch(int img_id, Action end_action)
	{
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(KotodamaCommon.BGMaterialFileName(img_id), (ResourceData rd) => end_action());
	}

	/// <summary>ルームで選べる背景</summary>
	public List<m_Bg> GetRoomPreviewBgList()
	{
		return KotodamaDataManager.getMst<m_Bg>();
	}

	/// <summary>背景を m_Bg の id のものにする (読み込めたら end_action)</summary>
	public void BGSetting(int bg_id, Action end_action = null)
	{
		NowBgId = bg_id;
		m_Bg bg = KotodamaDataManager.getMst<m_Bg>().First(p => p.id == bg_id);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(KotodamaCommon.BGMaterialFileName(bg.imgId), (ResourceData rd) => {
			if (NowBgId != bg_id) return;
			bgRenderer.material = rd.obj as Material;
			if (end_action != null) end_action();
		});
	}

	/// <summary>ユーザー作成画面: ルームの背景にし、キャラごとのルーム設定 (リアクション) を返す</summary>
	public List<m_RoomBg> UserCreateSceneBGRoom(Action end_action)
	{
		BGSetting(GetRoomPreviewBgList()[0].id, end_action);
		return KotodamaDataManager.getMst<m_RoomBg>();
	}

	/// <summary>暗転してから end_action</summary>
	public void FadeOut(Action end_action = null)
	{
		Fade(1f, end_action);
	}

	/// <summary>明転してから end_action</summary>
	public void FadeIn(Action end_action = null)
	{
		Fade(0f, end_action);
	}

	/// <summary>すぐ暗転 (途中のフェードは終わったことにする)</summary>
	public void FadeOutNoWait()
	{
		fadeCover.alpha = fadeTarget = 1f;
		FadeEnd();
	}

	void Fade(float target, Action end_action)
	{
		fadeTarget = target;
		fadeEndAction = end_action;
		if (!IsActive) FadeEnd();
	}
}
