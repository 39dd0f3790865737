/*
 * Controls one 3D character slot. Init binds the character's model, body animator and
 * special-motion player, plus a shared camera animator. SetActive starts a default load when
 * nothing is loaded, and Update finishes work that waits on loading or playback. SetCard queues a
 * card whose motion script starts only after the dress load completes. When a special motion and
 * its voice end, the face returns to its initial expression unless DefaultFaceMotionFlagOff was
 * called. Camera methods only set parameters on the shared camera animator.
 */
using UnityEngine;
using System.Collections;
using Kotodama;

/// <summary>
/// 3Dキャラ1人分の操作（CardModelView が3人分持つ）。KotodamaModel の読み込み・衣装・モーション・特殊動作と、
/// 共有の3Dカメラの動き（カメラのアニメーターのパラメータ）をまとめる
/// </summary>
public class KotodamaCharaWork : MonoBehaviour
{
	/// <summary>
	/// Plays the initial body trigger and the initial face trigger, both at frame 0, in the script
	/// format KotodamaExMotion parses.
	/// </summary>
	const string DEFAULT_MOTION = "@Motion@:0:" + KotodamaAnimator.INIT_MOTION + "/@Face@:0:" + KotodamaAnimator2.INIT_MOTION + "/";
	const string PRESSED_INT = "Pressed_int";			// なでられ中のポーズ 0:なし 1～3
	const string MOTION_END_BOOL = "MotionEnd_bool";	// モーションの終わりで止める
	const string CAMERA_TRACE_BOOL = "Trace_bool";		// カメラが顔を追う
	const string CAMERA_VIEW_BOOL = "View_bool";		// キャラごとのカメラ位置
	const string CAMERA_BURST_INT = "Burst_int";		// バースト演出のカメラ（0:初期）

	GameObject charaObj;
	GameObject cameraObj;
	Animator cameraAnimator;
	KotodamaModel model;
	KotodamaAnimator bodyAnimator;
	KotodamaExMotion exMotion;

	Card playCard;
	bool isExMotion;
	bool defaultFaceMotionFlag = true;
	bool captureEnd;

	/// <summary>
	/// キャラの親（KotodamaModel）と共有のカメラを設定する。キャラは EnterCharacter まで隠す。
	/// モデル番号が未設定ならスロット順（1～3）
	/// </summary>
	public void Init(GameObject chara_obj, GameObject camera_3d_obj, GameObject effect_2d_yard, GameObject fade_obj)
	{
		charaObj = chara_obj;
		cameraObj = camera_3d_obj;
		charaObj.SetActive(false);
		model = charaObj.GetComponent<KotodamaModel>();
		bodyAnimator = charaObj.GetComponent<KotodamaAnimator>();
		exMotion = charaObj.GetComponent<KotodamaExMotion>();
		cameraAnimator = cameraObj.GetComponent<Animator>();
		// Model number 0 means unset. The slot becomes this component's index in
		// GetComponentsInChildren on its own object plus one, so index 0 becomes model 1.
		if (model.BaseSeiyuModelNo == 0) model.BaseSeiyuModelNo = System.Array.IndexOf(GetComponentsInChildren<KotodamaCharaWork>(true), this) + 1;
	}

	/// <summary>
	/// 最初に表示した時の読み込み方（ユーザー・敵・ADV）。表示前に呼ぶ
	/// </summary>
	public void SetModelAwake(KotodamaModel.AwakeLoadMode mode) { model.awakeLoadMode = mode; }

	/// <summary>
	/// 表示する。何も読み込まれていなければ、そのキャラの初期衣装で読み込む
	/// </summary>
	public void SetActive(bool flag)
	{
		charaObj.SetActive(flag);
		// Hiding, a model that has already started, or a load already in progress each skips the
		// default load, so repeated calls do not reload.
		if (!flag || model.IsStart || model.modelLoadingFlag) return;
		Seiyu seiyu = AllCsvList.instance.GetSeiyu2Id(model.BaseSeiyuModelNo);
		// The base body loads first, then the character's initial dress set as an NPC set. Both
		// animators are then asked for their initial motion, which they defer until their
		// controllers finish loading.
		model.ModelLoad(Dress.BaseModelFileName(model.BaseSeiyuModelNo), KotodamaModel.LoadMode.Base);
		model.DressSetLoad(new DressSet(Classification.Npc, seiyu.InitDressSetId), KotodamaModel.LoadMode.Normal);
		bodyAnimator.playInitMotion();
		charaObj.GetComponent<KotodamaAnimator2>().playInitMotion();
	}

	public bool IsLoadingCheck { get { return !model.IsStart || model.modelLoadingFlag; } }
	public int BaseSeiyuModelNo { get { return model.BaseSeiyuModelNo; } }
	public GameObject GetModelBornObject(KotodamaModel.ModelBornList m_born) { return model.GetModelBornListLink(m_born); }

	void Update()
	{
		// カードの衣装を読み込み終わったらカードの動作
		if (playCard != null && !IsLoadingCheck) {
			// Runs on the first frame after loading finishes, then clears playCard so
			// IsCardPlayActive turns false.
			SetExMotion(playCard.ExMotionScript, null);
			playCard = null;
		}
		// 特殊動作とボイスが終わったら表情を戻す（リアクションで止められていなければ）
		if (isExMotion && !exMotion.IsPlaying && !(exMotion.HasVoice && SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice)) {
			// If the script had a voice, the face also waits for the sound player to finish that
			// voice, not only for the commands to run out.
			isExMotion = false;
			if (defaultFaceMotionFlag) charaObj.GetComponent<KotodamaAnimator2>().PlayMotion(KotodamaAnimator2.INIT_MOTION);
			// The flag is restored every time, so DefaultFaceMotionFlagOff only affects the motion
			// that was playing.
			defaultFaceMotionFlag = true;
		}
	}

	#region カード・衣装
	/// <summary>
	/// カードの衣装に着替え、読み込み後にカードの動作をする（その間 IsCardPlayActive）
	/// </summary>
	public bool SetCard(Card cd)
	{
		if (cd == null) return false;
		// Dresses are reset before the card's dress is applied. A null card leaves the current
		// dress untouched and returns false.
		model.ResetDress();
		model.SetCardDress(cd);
		playCard = cd;
		return true;
	}
	public bool SetCard(int card_id) { return SetCard(AllCsvList.instance.GetCardInfo2Id(card_id)); }
	public bool IsCardPlayActive { get { return playCard != null; } }

	public void SetDressSetId(int dressset_id)
	{
		model.ResetDress();
		model.SetCardDress(dressset_id);
	}
	public void SetDressSet(DressSet dress_set)
	{
		model.ResetDress();
		model.DressSetLoad(dress_set);
	}
	#endregion

	#region モーション
	public void DefaultMotion() { SetExMotion(DEFAULT_MOTION, null); }

	public void SetExMotion(string ex_motion, string voice_file)
	{
		exMotion.SetExMotion(ex_motion, voice_file);
		isExMotion = true;
	}
	/// <summary>
	/// 特殊動作・ボイスの途中なら受け付けない（ボタンの連打で頭から繰り返さないように）
	/// </summary>
	public void SetExMotionLimitation(string ex_motion, string voice_file)
	{
		if (isExMotion) return;
		SetExMotion(ex_motion, voice_file);
	}
	public void StopExMotion() { exMotion.Stop(); }
	/// <summary>
	/// 読み込みを待ってから特殊動作（登場演出）
	/// </summary>
	public IEnumerator EntrySetExMotion(string ex_motion, string voice_file)
	{
		while (IsLoadingCheck) yield return 0;
		// Reached only once the model has started and no load is running, because the loop above
		// yields one frame at a time.
		SetExMotion(ex_motion, voice_file);
	}
	public bool IsExMotionVoiceCommand() { return exMotion.HasVoice; }
	public bool IsExMotionCommandOver() { return exMotion.IsPlaying; }
	/// <summary>
	/// 次の特殊動作の終わりで表情を戻さない（リアクションの表情を残す）
	/// </summary>
	public void DefaultFaceMotionFlagOff() { defaultFaceMotionFlag = false; }
	public void MotionEndBool(bool flag) { bodyAnimator.SetBool(MOTION_END_BOOL, flag); }

	public void SetPressed() { bodyAnimator.SetInteger(PRESSED_INT, 1); }
	public void SetPressed2() { bodyAnimator.SetInteger(PRESSED_INT, 2); }
	public void SetPressed3() { bodyAnimator.SetInteger(PRESSED_INT, 3); }
	/// <param name="motion_keep">false なら通常のモーションに戻す</param>
	public void ReleasePressed(bool motion_keep)
	{
		bodyAnimator.SetInteger(PRESSED_INT, 0);
		// With motion_keep false, the default script replays the initial body and face triggers.
		if (!motion_keep) DefaultMotion();
	}

	public float NowFrame { get { return bodyAnimator.NowFrame; } }
	public float TotalFrame { get { return bodyAnimator.TotalFrame; } }
	public float NormalizedTime { get { return bodyAnimator.NormalizedTime; } }
	#endregion

	#region カメラ
	public void CameraMotion(string trg_str) { cameraAnimator.SetTrigger(trg_str); }
	public void CameraMotion(string bool_str, bool flag) { cameraAnimator.SetBool(bool_str, flag); }
	public void CameraMotion(string int_str, int param) { cameraAnimator.SetInteger(int_str, param); }
	public void CameraTraceMode() { cameraAnimator.SetBool(CAMERA_TRACE_BOOL, true); }
	public void CameraNormalMode() { cameraAnimator.SetBool(CAMERA_TRACE_BOOL, false); }
	public void CameraViewSetting() { cameraAnimator.SetBool(CAMERA_VIEW_BOOL, true); }
	public void CameraViewClear() { cameraAnimator.SetBool(CAMERA_VIEW_BOOL, false); }
	public void BaseCameraSetOn() { cameraObj.SetActive(true); }
	public void BaseCameraSetOff() { cameraObj.SetActive(false); }
	public void SetDefaultBurstCamera() { cameraAnimator.SetInteger(CAMERA_BURST_INT, 0); }
	#endregion

	#region デバッグ
	/// <summary>
	/// 今の画面をファイル（名前.png）に撮る
	/// </summary>
	public void DebugModelCaptureStart(string str)
	{
		CaptureScreenShot capture = GetComponent<CaptureScreenShot>();
		// Adds the capture component on first use and reuses it afterward.
		if (!capture) capture = gameObject.AddComponent<CaptureScreenShot>();
		captureEnd = false;
		capture.Capture(str + ".png", () => captureEnd = true);
	}
	public bool DebugModelCaptureIsEnd() { return captureEnd; }
	#endregion
}
