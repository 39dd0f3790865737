/*
 * Keeps three character slots as components on this object and shows one of them at a time.
 * Camera, motion, dress and reaction calls are passed on to the active slot. It also turns taps
 * and strokes on the model into reactions. Each frame, Update counts down the entry action and the
 * spring-bone extra-force timer, then runs touch handling. Touches are raycast through the
 * user-model cameras onto numbered collision spheres. Reactions are picked at random from
 * master-table rows filtered by feeling, scene, counts and relationship level, and a small state
 * machine waits for their voice and motion to finish before the camera is restored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Kotodama;
using UniLinq;

//3D表示
//タッチゾーン追加 キャラの部位によって反応を変える
public class CardModelView : MonoBehaviour {
	/// <summary>
	/// Zero means no slot is selected; the valid slot numbers are 1 to 3, which is the range
	/// activeNoCheck tests.
	/// </summary>
	private const int NotActiveNo = 0;

	public GameObject chara01Obj;			//キャラ親 1
	public GameObject chara02Obj;			//キャラ親 2
	public GameObject chara03Obj;			//キャラ親 3
	public GameObject camera3DObj;			//カメラ
	public GameObject effect2dYard;			//2dエフェクトの親
	public GameObject fadeObj;				//フェード用

	/// <summary>
	/// Kept in step with activeChara by EnterCharacter. ExitCharacter sets it back to NotActiveNo
	/// but leaves activeChara pointing at the last slot.
	/// </summary>
	private int activeNo = NotActiveNo;			//アクティブ番号
	[HideInInspector]
	public KotodamaCharaWork activeChara;
	private KotodamaCharaWork chara01;
	private KotodamaCharaWork chara02;
	private KotodamaCharaWork chara03;

	// カメラ関連
	private List<Camera> cameraList = new List<Camera>();

	// 各ボタンをタッチした時のリアクションの動作中かどうか
	private const int ENTRY_WAIT = 2;
	/// <summary>
	/// Set by LoadFinishOneAction and fired from Update once loading is over and EntryWaitCount has
	/// run down; it is cleared after one call.
	/// </summary>
	private Action EntryFinishAction = null;
	private int EntryWaitCount = 0;
	private bool TouchMode = false;							//タッチリアクション中
	private Action<int> TouchAction = null;					//タッチリアクション完了後のアクション
	/// <summary>
	/// A frame count. LoadFinishOneAction sets it to 5, and Update clears
	/// KotodamaSpringBone.InitializeExtraForce when it reaches zero.
	/// </summary>
	private int EntryBoneExtraForceWait = 0;				// 特殊動作で汎用ボーンの力を抑える為の残り時間

	//特殊反応間隔は3秒  通常反応は1.5秒
	private const float ExtraReactionIntervalTime = 3.0f;
	private const float TouchIntervalTime = 1.5f;
	/// <summary>
	/// Created lazily by TouchReactionMode. Until then NowFeeling reads 0, so the touch paths that
	/// use it assume touch mode was entered first.
	/// </summary>
	private TouchFeelingStatus tHateStatus = null;					//感情計算
	/// <summary>
	/// While set, TouchUpdate skips raycasting until three seconds have passed since
	/// TouchReactionTime.
	/// </summary>
	private bool ExtraReactionIntervalFlag = false;					//特殊反応時に次の通常反応を遅らせる処理
	/// <summary>
	/// Written only by PlayReaction2Id, so both intervals count from the last played reaction, not
	/// from the last touch.
	/// </summary>
	private float TouchReactionTime = 0.0f;							//通常反応時の時間カウント
	//反応再生用

	//ステップ
	private enum TouchReactionStep {
		None,
		VoiceWait,
		VoicePlay,
		VoiceEnd,
	}
	//通常反応時の汎用ボーン上限
	private const float HateLimit = -9500f;
	//通常反応時の汎用ボーン減衰値 -1000で10秒で全て開放
	private const float HateOverAddTime = -1000f;
	//衣装変更時のリアクションセットID
	private const int DRESS_FIX_REACTION_SET_ID = 59010;

	/// <summary>
	/// Driven by ReactionStepUpdate: VoiceWait, then VoicePlay, then VoiceEnd, then back to None.
	/// </summary>
	private TouchReactionStep reactionStep = TouchReactionStep.None;// 反応再生用
	private bool defaultSceneTraceMode = false;                           // 通常画面で追跡モードかどうか
	/// <summary>
	/// Read by StrokeResetStop. HateRecoveryCheck clears it once NowFeeling rises above HateLimit.
	/// </summary>
	public		bool			HateLimitOverFlag	= false;//汎用ボーン限界突破
	/// <summary>
	/// AddCount401 raises it and every TouchReactionSet clears it; rows with conditionKind 2 must
	/// match it exactly.
	/// </summary>
	public	int			count401		= 0;	//好感度が足りない反応回数
	/// <summary>
	/// Makes sure the DragEffect resource is requested only on the first switch into touch mode.
	/// </summary>
	private bool IsStrokeEntry = false;
	private AnimatorPlayController strokeAnim = null;	//なでなでエフェクトアニメ
	private KotodamaReactionText reactionText = null;	//「すき~/声
	//タッチ
	public		bool		firstTouch	= false;
	/// <summary>
	/// Region numbers come from CameraRayCheck, and 0 means no hit. firstTouchPos is where the
	/// current press began.
	/// </summary>
	public int firstTouchPos = 0;
	public int nowTouchPos = 0;
	/// <summary>
	/// Set in StrokeAction. No member of this class resets it, so the bust-follow code stays
	/// enabled after that.
	/// </summary>
	private bool pressedHitEx = false;
	public float strokeLength = 0.0f;
	/// <summary>
	/// Zeroed on each new press. StrokeAction reacts on every tenth stroke, and StrokeResetMotion
	/// bases its delay on this count.
	/// </summary>
	public int strokeCount = 0;	//なでた回数
	/// <summary>
	/// True between StrokeReset and the release it schedules. StrokeAction and StrokeResetStop
	/// clear it, which cancels or completes the pending release.
	/// </summary>
	private bool StrokeResetFlag = false;
	/// <summary>
	/// Marks that the bust offset was applied, so Release and StrokeReset run once when the press
	/// ends.
	/// </summary>
	private bool mv = false;

	/// <summary>
	/// Normal of the previous ray hit. Each hit adds the change in normal times the collider radius
	/// to hit_normal_distance, and every 7 units of that counts as one stroke.
	/// </summary>
	private Vector3 hit_normal;
	public float hit_normal_distance = 0.0f;

	/// <summary>
	/// アクティブかどうか 繰り返し使われるので関数化
	/// </summary>
	private bool activeNoCheck {
		get {
			if (activeNo < 1 || activeNo > 3) return false;
			return true;
		}
	}
	/// <summary>
	/// モデルがロードしていたか
	/// </summary>
	public bool IsLoading {
		// Checks activeNo before touching activeChara, so this is false when nothing is active.
		get { return (activeNo != NotActiveNo) && activeChara.IsLoadingCheck; }
	}

	// Use this for initialization
	void Awake () {
		// All three slots sit on this same object. Each Init gets its own parent but shares the
		// camera, effect yard and fade object.
		chara01 = gameObject.AddComponent<KotodamaCharaWork>();
		chara02 = gameObject.AddComponent<KotodamaCharaWork>();
		chara03 = gameObject.AddComponent<KotodamaCharaWork>();

		chara01.Init(chara01Obj, camera3DObj, effect2dYard, fadeObj);
		chara02.Init(chara02Obj, camera3DObj, effect2dYard, fadeObj);
		chara03.Init(chara03Obj, camera3DObj, effect2dYard, fadeObj);

		// Only cameras that render the UserModel layer are kept. These are the cameras
		// SetCameraDepth changes and CameraRayCheck casts through, and the search includes
		// inactive children.
		foreach(var cam in camera3DObj.transform.GetComponentsInChildren<Camera>(true).ToList())
		{
			// UserModel レイヤーのみ追加
			if ((cam.cullingMask & (1 << LayerMask.NameToLayer("UserModel"))) != 0) {
				cameraList.Add(cam);
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down one per frame. Five frames after LoadFinishOneAction, the shared extra-force
		// switch is turned off.
		if (EntryBoneExtraForceWait > 0) {
			--EntryBoneExtraForceWait;
			if (EntryBoneExtraForceWait == 0) {
				KotodamaSpringBone.InitializeExtraForce = false;
			}
		}
		// ロード直後のエントリー アクション設定
		if (EntryFinishAction != null && !IsLoading) {
			if (EntryWaitCount > 0) {
				--EntryWaitCount;
			} else {
				EntryFinishAction();
				EntryFinishAction = null;
			}
		}
		TouchUpdate();
	}

	/// <summary>
	/// カメラの深度と画角を設定
	/// </summary>
	public void SetCameraDepth(float depth,float f_view) {
		// Each listed camera gets the same depth and field of view. All three slots refresh their
		// burst camera on each pass, so an empty list skips those calls too.
		foreach(var cam in cameraList)
		{
			cam.depth = depth;
			cam.fieldOfView = f_view;
			chara01.SetDefaultBurstCamera();
			chara02.SetDefaultBurstCamera();
			chara03.SetDefaultBurstCamera();
		}
	}

	/// <summary>
	/// モーション停止
	/// </summary>
	public void DefaultMotion() {
		if (!activeNoCheck) return;
		activeChara.DefaultMotion();
	}

	/// <summary>
	/// デバッグ3D撮影開始
	/// </summary>
	public void DebugModelCaptureStart(string str) {
		if (!activeNoCheck) return;
		activeChara.DebugModelCaptureStart(str);
	}

	/// <summary>
	/// デバッグ3D撮影終了
	/// </summary>
	public bool DebugModelCaptureIsEnd() {
		if (!activeNoCheck) return false;
		return activeChara.DebugModelCaptureIsEnd();
	}

	/// <summary>
	/// カード演出から停止
	/// </summary>
	/// <returns><c>true</c>, if card2 stop was set, <c>false</c> otherwise.</returns>
	/// <param name="card_id">Card identifier.</param>
	public bool SetCard2Stop(int card_id) {
		if (!activeNoCheck) return false;
		return (activeChara.SetCard(card_id));
	}

	/// <summary>
	/// 画面上の衣装変更
	/// </summary>
	/// <returns><c>true</c>, if card stop was set, <c>false</c> otherwise.</returns>
	public bool SetCard2Stop(Card cd) {
		if (!activeNoCheck) return false;
		return (activeChara.SetCard(cd));
	}

	/// <summary>
	/// 画面上の衣装変更
	/// </summary>
	public void SetDressChangenotActive(int chara_no,int dressset_id) {
		// Works on slots whether or not they are active; numbers outside 1 to 3 are ignored.
		switch(chara_no) {
		case 1: chara01.SetDressSetId(dressset_id); break;	//1番キャラを設定
		case 2: chara02.SetDressSetId(dressset_id); break;	//2番キャラを設定
		case 3: chara03.SetDressSetId(dressset_id); break;	//3番キャラを設定
		}

	}

	/// <summary>
	/// 画面上の衣装変更
	/// </summary>
	public void SetDressChange(DressSet dress_set) {
		if (!activeNoCheck) return;
		activeChara.SetDressSet(dress_set);
	}

	// 各キャラロード直後のエントリー アクション設定
	public void LoadFinishOneAction(Action entry_action) {
		Debug.Log("------------------------------------------------------------------------------------LoadFinishOneAction");
		EntryFinishAction = entry_action;
		EntryWaitCount = ENTRY_WAIT;

		// 表情迷わないように
		// BM汎用ボーンも迷わないように
		KotodamaSpringBone.InitializeExtraForce = true;
		EntryBoneExtraForceWait = 5;
	}


	/// <summary>
	/// 特殊動作を停止
	/// </summary>
	public void ExMotionStop() {
		if (!activeNoCheck) return;
		activeChara.StopExMotion();
	}
	
	/// <summary>
	/// 特殊動作を設定
	/// </summary>
	public bool ExMotionSet(string ex_motion,string voice_file) {
		if (!activeNoCheck) return false;
		activeChara.SetExMotion(ex_motion,voice_file);
		return true;
	}
	
	/// <summary>
	/// ループやコマンド実行の設定
	/// </summary>
	public void MotionEndBool(bool flag) {
		if (!activeNoCheck) return;
		activeChara.MotionEndBool(flag);
	}
	
	/// <summary>
	/// 3Dモデル_キャラの交代 特殊動作なし
	/// </summary>
	/// <returns><c>true</c>, if character was entered, <c>false</c> otherwise.</returns>
	/// <param name="chara_no">交代するキャラ番号.</param>
	public bool EnterCharacter(int chara_no) {
		return EnterCharacter(chara_no,string.Empty,string.Empty,null);
	}
	
	/// <summary>
	/// 3Dモデル_キャラの交代 特殊動作つき
	/// </summary>
	/// <returns><c>true</c>, if character was entered, <c>false</c> otherwise.</returns>
	/// <param name="chara_no">交代するキャラ番号.</param>
	/// <param name="ex_motion">登場演出指定.</param>
	public bool EnterCharacter(int chara_no,string ex_motion) {
		return EnterCharacter(chara_no,ex_motion,string.Empty,null);
	}

	/// <summary>
	/// 3Dモデル_キャラの交代 特殊動作 つき に音声登録
	/// </summary>
	/// <returns><c>true</c>, if character was entered, <c>false</c> otherwise.</returns>
	/// <param name="chara_no">交代するキャラ番号.</param>
	/// <param name="ex_motion">登場演出指定.</param>
	public bool EnterCharacter(int chara_no,string ex_motion,string voice_file) {
		return EnterCharacter(chara_no,ex_motion,voice_file,null);
	}
	
	/// <summary>
	/// 3Dモデル_キャラの交代 完了アクションつき
	/// </summary>
	/// <returns><c>true</c>, if character was entered, <c>false</c> otherwise.</returns>
	/// <param name="chara_no">交代するキャラ番号.</param>
	/// <param name="entry_action">完了アクションアクション.</param>
	public bool EnterCharacter(int chara_no,Action entry_action) {
		return EnterCharacter(chara_no,string.Empty,string.Empty,entry_action);
	}

	/// <summary>
	/// 3Dモデル_キャラの交代 特殊動作 音声&完了アクションつき
	/// </summary>
	/// <returns><c>true</c>, if character was entered, <c>false</c> otherwise.</returns>
	/// <param name="chara_no">交代するキャラ番号.</param>
	/// <param name="ex_motion">登場演出指定.</param>
	/// <param name="entry_action">完了アクションアクション.</param>
	public bool EnterCharacter(int chara_no,string ex_motion,string voice_file,Action entry_action) {
		// Asking for the slot already shown returns false, and in that case no entry motion or
		// entry action is set up.
		if (chara_no < 1 || chara_no > 3) return false;	//番号の範囲外
		if (activeNo != chara_no) {
			if (activeNoCheck) activeChara.SetActive(false);//現在表示中のキャラを非表示
			activeNo		= chara_no;				//アクティブキャラを指定
			switch (activeNo) {
			case 1: activeChara = chara01; break;	//1番キャラを設定
			case 2: activeChara = chara02; break;	//2番キャラを設定
			case 3: activeChara = chara03; break;	//3番キャラを設定
			}
			activeChara.SetActive(true);			//指定番号のキャラを表示
			// 登場演出
			if (ex_motion.CompareTo(string.Empty) != 0) StartCoroutine(activeChara.EntrySetExMotion(ex_motion,voice_file));
			// Called even when entry_action is null, so a switch always rearms the two-frame entry
			// wait and the five-frame extra-force window.
			LoadFinishOneAction(entry_action);
			return true;
		}
		return false;
	}

	#region ユーザー
	/// <summary>
	/// userのモデルを表示する
	/// </summary>
	/// <returns><c>true</c> if this instance enter user the specified entry_action; otherwise, <c>false</c>.</returns>
	/// <param name="entry_action">Entry_action.</param>
	public bool EnterUser(Action entry_action) {
		// The load mode is set on the slot before it is entered. If NowCharaNo is out of range,
		// nothing is set and EnterCharacter returns false.
		int charaNo	= KotodamaCommon.NowCharaNo;
		switch(charaNo) {
		case 1: chara01.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;	//1番キャラを設定
		case 2: chara02.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;	//2番キャラを設定
		case 3: chara03.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;	//3番キャラを設定
		}

		return EnterCharacter(charaNo,entry_action);
	}
	#endregion

	#region 分岐用 hate
	public bool EnterEnemy(Action entry_action) {
		//トークで登場するキャラを表示にする
		int charaNo = KotodamaCommon.enemyStatus.GetSeiyu().CharaNo;

		Debug.Log("EnterEnemy="+charaNo);
		// An out-of-range character number falls back to slot 1, so this path always enters a
		// valid slot.
		if (charaNo < 1 || charaNo > 3) {
			charaNo = 1;
		}
		switch(charaNo) {
		case 1: chara01.SetModelAwake(KotodamaModel.AwakeLoadMode.Enemy); break;	//1番キャラを設定
		case 2: chara02.SetModelAwake(KotodamaModel.AwakeLoadMode.Enemy); break;	//2番キャラを設定
		case 3: chara03.SetModelAwake(KotodamaModel.AwakeLoadMode.Enemy); break;	//3番キャラを設定
		}
		return EnterCharacter(charaNo,entry_action);
	}
	//敵データを取得してから表示
	public bool HttpGetAndEnterEnemy(int enemy_id,Action entry_action) {
		// Returns true at once. The entry happens later in the data callback, and the result of
		// EnterEnemy is discarded.
		SingletonMonoBehaviour<GameMain>.instance.GetEnemyData(enemy_id,
		                                                       () => {
			EnterEnemy(entry_action);
		});
		return true;
	}
	#endregion

	
	/// <summary>
	/// 通常画面などでのドレス変更
	/// </summary>
	public void SetUserDressMode() {
		chara01.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		chara02.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		chara03.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
	}

	//演出用3Dモデル_キャラの退場
	public bool ExitCharacter() {
		if (!activeNoCheck) return false;
		activeChara.SetActive(false);			//キャラを非表示
		activeNo = NotActiveNo;					//アクティブキャラを解除
		return true;
	}

	
	/// <summary>
	/// 該当するボーンをアクティブなキャラモデルから探して返す
	/// </summary>
	/// <returns>該当するモデルボーン</returns>
	public GameObject GetModelBornObject (KotodamaModel.ModelBornList m_born) {
		// With no active slot, the camera root is returned instead of a bone, so callers always
		// get an object.
		if (!activeNoCheck) return camera3DObj;
		return activeChara.GetModelBornObject(m_born);
	}
	
	/// <summary>
	/// アニメーションの現在フレーム
	/// </summary>
	public float NowFrame { get { return activeChara.NowFrame; } }
	/// <summary>
	/// アニメーションの長さ
	/// </summary>
	public float TotalFrame { get { return activeChara.TotalFrame; } }
	/// <summary>
	/// アニメーションの管理値
	/// </summary>
	public float NormalizedTime { get { return activeChara.NormalizedTime; } }
	
	#region カメラ動作
	/// <summary>
	/// カメラ動作
	/// </summary>
	/// <param name="trg_str">モーション名</param>
	public void CameraMotion(string trg_str) {
		if (!activeNoCheck) return;
		activeChara.CameraMotion(trg_str);
	}
	
	/// <summary>
	/// カメラ動作
	/// </summary>
	/// <param name="bool_str">モーションID</param>
	public void CameraMotion(string bool_str, bool flag) {
		if (!activeNoCheck) return;
		activeChara.CameraMotion(bool_str, flag);
	}
	
	/// <summary>
	/// カメラ動作
	/// </summary>
	/// <param name="int_str">モーションID</param>
	/// <param name="param">値</param>
	public void CameraMotion(string int_str, int param) {
		if (!activeNoCheck) return;
		activeChara.CameraMotion(int_str, param);
	}

	/// <summary>
	/// 通常画面でカメラモードを追跡モードに変更
	/// </summary>
	public void CameraTraceMode() {
		if (!activeNoCheck) return;
		activeChara.CameraTraceMode();
		defaultSceneTraceMode = true;
	}
	
	/// <summary>
	/// 通常画面でカメラモードを通常モードに変更
	/// </summary>
	public void CameraNormalMode() {
		if (!activeNoCheck) return;
		activeChara.CameraNormalMode();
		defaultSceneTraceMode = false;
	}

	/// <summary>
	/// キャラカメラ値の調整
	/// </summary>
	public void CameraViewSetting() {
		if (!activeNoCheck) return;
		activeChara.CameraViewSetting();
	}

	/// <summary>
	/// キャラカメラ値の調整の終了
	/// </summary>
	public void CameraViewClear() {
		if (!activeNoCheck) return;
		activeChara.CameraViewClear();
	}
	
	/// <summary>
	/// 通常画面カメラon
	/// </summary>
	public void CameraNormalOn() {
		if (!activeNoCheck) return;
		activeChara.BaseCameraSetOn();
	}
	
	/// <summary>
	/// 通常画面カメラoff
	/// </summary>
	public void CameraNormalOff() {
		if (!activeNoCheck) return;
		activeChara.BaseCameraSetOff();
	}
	
	#endregion

	#region タッチ設定

	/// <summary>
	/// 汎用ボーンの数値
	/// </summary>
	private int NowFeeling {
		// The feeling value is truncated to int. With no status object it is 0.
		get { return tHateStatus != null ? (int)tHateStatus.NowFeeling : 0; }
	}

	/// <summary>
	/// 特殊反応の場合反応のクールタイムチェック
	/// </summary>
	private bool ExtraReactionIntervalCheck() {
		// For example, with the last reaction at 10.0 s, this is true at 12.9 s and false at 13.0
		// s because the comparison is strict.
		return ((TouchReactionTime + ExtraReactionIntervalTime > Time.time) ? true : false);
	}

	/// <summary>
	/// 通常反応の場合チェック
	/// </summary>
	private bool TouchIntervalCheck() {
		return ((TouchReactionTime + TouchIntervalTime > Time.time) ? true : false);
	}

	/// <summary>
	/// 好感度が足りない反応の回数チェック
	/// </summary>
	public void AddCount401() {
		++count401;
	}

	/// <summary>
	/// 好感度が足りない反応の回数チェックをクリア
	/// </summary>
	void ClearCount401() {
		count401 = 0;
	}

	//タッチボタンに割り振るリアクションへ入室
	void TouchReactionMode(bool flag,Action<int> reaction_action) {
		// TouchAction is replaced on every call, so turning the mode off also drops the callback.
		TouchMode = flag;
		TouchAction = reaction_action;
		if (tHateStatus == null) {
			tHateStatus = new TouchFeelingStatus();
		}
		if (!IsStrokeEntry) {
			if (flag) {
				IsStrokeEntry = true;
				SingletonMonoBehaviour<ResourceLoader>.instance.
					LoadResourceAsync("DragEffect",CreateStrokeEffect,CacheLevel.Normal);
			}
		}
	}
	/// <summary>
	/// なでた後の光って移動する丸いやつ
	/// </summary>
	void CreateStrokeEffect(ResourceData resData) {
		// Unity's destroyed-object check. The async load can finish after this component is gone.
		if(!this) return; // シーン外
		GameObject obj = Instantiate(resData.obj) as GameObject;
		strokeAnim = obj.GetComponent<AnimatorPlayController>();
		obj.SetActive(true);
	}
	//なでた後の光って移動する丸いやつ
	void SetStrokeEffect() {
		if (strokeAnim == null) return;
		if (!TouchMode) {
			strokeAnim.SetBoolNoCheck("Play_bool",false);
			return;
		}
		Controller ctrl = SingletonMonoBehaviour<Controller>.instance;
		// The effect follows the finger only while the press stays on the nonzero region where it
		// started.
		if (firstTouchPos != 0 && firstTouchPos == nowTouchPos && ctrl.TouchPress) {
			strokeAnim.SetBoolNoCheck("Play_bool",true);
			strokeAnim.gameObject.transform.localPosition = ctrl.TouchWorldPosition;
		} else {
			strokeAnim.SetBoolNoCheck("Play_bool",false);
		}
	}

	/// <summary>
	/// ADV用特殊なタッチ反応モードを開始させる(自動で終了するのでoff処理不要)
	/// </summary>
	/// <param name="reaction_action">アクション完了時に走るアクション</param>
	public void ADVTouchReactionModeOn(Action<int> reaction_action) {
		// Sets NotNguiOff on the Controller singleton before entering touch mode;
		// ADVTouchReactionModeOff sets it back.
		SingletonMonoBehaviour<Controller>.instance.NotNguiOff = true;
		TouchReactionMode(true,reaction_action);
	}
	/// <summary>
	/// ADV用特殊なタッチ反応モードを終了させる
	/// </summary>
	public void ADVTouchReactionModeOff() {
		SingletonMonoBehaviour<Controller>.instance.NotNguiOff = false;
		TouchReactionMode(false,null);
	}
	/// <summary>
	/// タッチ反応モードを終了させる
	/// </summary>
	public void TouchReactionModeOff() {
		TouchReactionMode(false,null);
	}
	/// <summary>
	/// タッチ反応モードを開始させる
	/// </summary>
	/// <param name="reaction_action">アクション完了時に走るアクション</param>
	public void TouchReactionModeOn(Action<int> reaction_action) {
		TouchReactionMode(true,reaction_action);
	}
	/// <summary>
	/// タッチ反応中か
	/// </summary>
	public bool IsTouchReactionMode() {
		return TouchMode;
	}

	/// <summary>
	/// タッチ感触リアクション開始
	/// </summary>
	/// <param name="mda">タッチ動作データ</param>
	void TouchReactionSet(m_DetailAction mda) {
		if (mda == null) return;
		ClearCount401();	//好感度が足りない反応の回数をクリア
		// touchPos is worked out before the interval test but passed to TouchAction only when the
		// reaction is played.
		int touchPos = tHateStatus.GetTouchPosNo(mda);
		// Special actions skip the 1.5 s interval and set ExtraReactionIntervalFlag, which pauses
		// raycasting for 3 s. Ordinary ones that arrive within 1.5 s of the last reaction are
		// dropped.
		if (tHateStatus.IsMdetailActionExtraCheck(mda)) {
			ExtraReactionIntervalFlag = true;//特殊の場合Playを３秒遅らせる(１．５しかかからん)
			Debug.Log("特殊動作割り込み！");
		} else if (TouchIntervalCheck()) {
			Debug.Log("TouchIntervalCheck！");
			return;
		}
		ReactionSet(mda.reactionId);//リアクションセットIDから乱数を出してリアクションを再生する
		if (TouchAction != null) TouchAction(touchPos);
	}
	/// <summary>
	/// リアクション時のセリフ登録
	/// </summary>
	public void InitReactionText(KotodamaReactionText reaction_text) {
		reactionText = reaction_text;
	}

	/// <summary>
	/// リアクションセットからランダムで選出されたリアクションを再生する
	/// </summary>
	/// <param name="reaction_set_id"></param>
	public void ReactionSet(int reaction_set_id) {
		if (!activeNoCheck) return;
		// Set id 0 is rejected here before any table lookup.
		if (reaction_set_id == 0) {
			Debug.LogWarning("リアクションセットID=0 何もせず終了");
			return;
		}
		var mrs_list = GetReactionSetList(reaction_set_id);
		// An empty filtered list gives reaction id 0, which is passed on to PlayReaction2Id
		// unchanged.
		int reaction_id = GetReactionId(mrs_list);
		PlayReaction2Id(reaction_id);
	}
	/// <summary>
	/// リアクションＩＤのリアクションを編集して設定
	/// </summary>
	/// <param name="reaction_id"></param>
	public void PlayReaction2Id(int reaction_id) {
		// Looks up the first m_Reaction row with this id; no match only logs a warning.
		var tmr = KotodamaDataManager.getMst<m_Reaction>().
					Where(p => p.id == reaction_id)
					.FirstOrDefault();
		if (tmr != null) {
			// Stamping the time here restarts both cooldowns. StrokeResetStop then releases any
			// pending stroke pose straight away instead of waiting for the coroutine.
			TouchReactionTime = Time.time;
			StrokeResetStop();
			Debug.Log("Reaction!id="+reaction_id);
			
			activeChara.DefaultFaceMotionFlagOff();
			ExMotionSet(tmr.motion,tmr.voice);
			if (reactionText != null) reactionText.SetText(tmr.textId);
			// Hands control to ReactionStepUpdate, which restores the camera after the voice and
			// motion end.
			reactionStep = TouchReactionStep.VoiceWait;
			activeChara.CameraViewClear();
		} else {
			Debug.LogWarning("リアクション指定 id=0 何もせず終了");
		}
	}
	int GetReactionId(List<m_ReactionSet> mrs_list) {
		// An empty list yields 0. Random.Range with int arguments excludes the upper bound, so the
		// index stays within the list.
		if (mrs_list.Count == 0) return 0;
		int i = UnityEngine.Random.Range(0,mrs_list.Count);
		return mrs_list[i].reactionId;
	}
	List<m_ReactionSet> GetReactionSetList(int reaction_set_id) {
		var mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(p => p.setId == reaction_set_id && p.charaId == activeChara.BaseSeiyuModelNo)
			.ToList();
		Debug.Log("ReactionSet!id="+reaction_set_id);
		// In the user-creation scene, or when the shown character is not NowCharaNo, every row for
		// the set and character is returned unfiltered.
		if (Application.loadedLevelName.CompareTo(KotodamaCommon.GameSceneName(GameScene.create_user)) == 0 ||//ユーザーメニューは条件外
		    activeChara.BaseSeiyuModelNo != KotodamaCommon.NowCharaNo) {//最後に落とされた画面を見ているキャラを表示しているなら条件外
			return mrs_list; 
		}
		GameSceneStep scene = SingletonMonoBehaviour<GameMain>.instance.GetReactionLastScene();
		List<m_ReactionSet> t_list = new List<m_ReactionSet>();
		int relashipLv = KotodamaCommon.myStatus.GetSeiyu().relashipLv;
		int nowFeeling = NowFeeling;
		foreach(var m_rs in mrs_list) {
			// Equal hateFrom and hateTo turns the feeling test off. Otherwise the range is
			// half-open: with -5000 and 0, a feeling of -5000 passes and 0 does not.
			if(m_rs.hateFrom != m_rs.hateTo &&
				(m_rs.hateFrom > nowFeeling || nowFeeling >= m_rs.hateTo)) continue; // 好感度範囲
			// conditionKind 1 rows need the scene from GetReactionLastScene, and kind 2 rows need
			// count401 to equal conditionPrm. Other kinds are not filtered by these lines.
			if(m_rs.conditionKind == 1 && m_rs.conditionPrm != (int)scene) continue; // 条件が画面のもの以外
			if(m_rs.conditionKind == 2 && m_rs.conditionPrm != count401) continue; // 好感度不足で見られなかった回数
			// Both bounds at zero means any relationship level. Otherwise the level must fall in
			// the half-open range from relashipLvFrom up to relashipLvMax.
			if(m_rs.relashipLvFrom == 0 && m_rs.relashipLvMax == 0) { // 組み合わせ無制限
				t_list.Add(m_rs); // 条件確認なし
			}
			else if(m_rs.relashipLvFrom <= relashipLv && // 好感度最小値 <= 現在の組み合わせ
				     relashipLv < m_rs.relashipLvMax) { // 現在の組み合わせ < 好感度最大値
				t_list.Add(m_rs); // 条件OK！
			}
		}
		return t_list;
	}
	#endregion
	#region 衣装タッチ
	//ADV等　ドレス変更が起こった時のリアクションセット
	public void DressFixReactionSet() {
		if (!activeNoCheck) return;
		Debug.Log("DressFixReactionSet");
		//変更後の衣装で同一グループの最大数を取得
		Dictionary<int,int> num_dictionary = new Dictionary<int, int>();
		foreach(Dress drs in KotodamaCommon.myDressSetList.NowDressSet.GetDressList()) {
			if (!num_dictionary.ContainsKey(drs.ModelId)) {
				num_dictionary.Add(drs.ModelId,0);
			}
			num_dictionary[drs.ModelId]++;
		}
		int max_num = 0;
		foreach(int num in num_dictionary.Values) {
			if(max_num < num) max_num = num;
		}
		Debug.Log("同一衣装グループ最大数="+max_num);
		// First looks for kind 11 rows whose parameter equals the size of the largest same-model
		// group.
		var mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(p => p.setId == DRESS_FIX_REACTION_SET_ID && p.charaId == activeChara.BaseSeiyuModelNo &&
			       p.conditionKind == 11 && p.conditionPrm == max_num)
			.ToList();
		if (mrs_list.Count > 0) {
			PlayReaction2Id(GetReactionId(mrs_list));//リアクションセットから乱数でリアクションを選んで再生
			return;
		}
		//無かったら服だけの判定
		Dress drs2 = KotodamaCommon.myDressSetList.NowDressSet.GetDress(DressBase.DressCategory.Body);
		Debug.Log("無かったので服のReactionIdでチェック="+drs2.ReactionId);
		mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(p => p.setId == DRESS_FIX_REACTION_SET_ID && p.charaId == activeChara.BaseSeiyuModelNo &&
			       p.conditionKind == 12 && p.conditionPrm == drs2.ReactionId)
			.ToList();
		if (mrs_list.Count > 0) {
			PlayReaction2Id(GetReactionId(mrs_list));
			return;
		}
		Debug.Log("リアクションなんてなかった！");
	}

	#endregion
	#region タッチ処理
	//通常反応の汎用ボーン限界突破処理
	void HateRecoveryCheck() {
		if (!HateLimitOverFlag) return;//限界突破してなかったら終了
		// HateLimit is -9500. Once the feeling climbs back above it, the base motion and face are
		// replayed and the flag is cleared.
		if (NowFeeling > HateLimit) {	//汎用ボーン値が上限を超えたら
			//もとに戻す
			activeChara.SetExMotion("@Motion@:0:MT00000_00_trg/@Face@:0:FMT00000_00_trg/",null);
			HateLimitOverFlag = false;
		}
	}
	
	void TouchUpdate() {
		// Outside touch mode, a reaction started by other calls still has its steps advanced.
		if (!TouchMode) {
			ReactionStepUpdate();
			return;
		}
		HateRecoveryCheck();//戻ってくる
		// During the extra interval only the stroke effect is updated. Once the interval ends, the
		// flag clears and raycasting resumes on that same frame.
		if (ExtraReactionIntervalFlag) {
			if (ExtraReactionIntervalCheck()) {
				SetStrokeEffect();//なでなでエフェクトの移動
				return;
			} else {
				ExtraReactionIntervalFlag = false;
			}
		}
		RayCheck();//なでなでチェック
		ReactionStepUpdate();
	}

	void ReactionStepUpdate() {
		SetStrokeEffect();//なでなでエフェクトの移動
		if (reactionStep == TouchReactionStep.None) return;
		// Waits until the sound player reports a voice, so a voice that starts a few frames late
		// is not treated as finished. A reaction with no voice command goes straight to VoiceEnd.
		if (reactionStep == TouchReactionStep.VoiceWait) {//フレームがかかってもいいように
			if (!activeChara.IsExMotionVoiceCommand()) {//ボイス再生を持たなければ
				reactionStep = TouchReactionStep.VoiceEnd;
			} else {
				if (SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice) {//ちゃんと流されたことを確認できたら
					reactionStep = TouchReactionStep.VoicePlay;
				}
			}
		} else if (reactionStep == TouchReactionStep.VoicePlay) {//ボイス再生中
			if (!SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice) {
				reactionStep = TouchReactionStep.VoiceEnd;
			}
		} else if (reactionStep == TouchReactionStep.VoiceEnd) {//ボイスが終了していて反応もなくなったら
			// When the ex motion command finishes, the camera mode chosen through CameraTraceMode
			// or CameraNormalMode is restored and the pressed pose is released.
			if (!activeChara.IsExMotionCommandOver()) {
				if (defaultSceneTraceMode) {
					CameraTraceMode();
				} else {
					CameraNormalMode();//元のカメラ動作に戻す
				}
				activeChara.ReleasePressed(true);
				reactionStep = TouchReactionStep.None;
			}
		}
	}

	// ヒットを調べる
	void RayCheck() {
		Controller ctrl = SingletonMonoBehaviour<Controller>.instance;
		bool touch = false;
		// Cleared every frame, so a frame without a hit reads as region 0.
		nowTouchPos = 0;
	
		//タッチ座標のポジション更新はNGUI未使用時のみ
		if(ctrl.NotNguiPress || ctrl.NotNguiTouchDown || ctrl.NotNguiTouchUp){
			if (activeNoCheck) {
				nowTouchPos = CameraRayCheck();
				// A new press forgets the previous start region and the normal distance
				// accumulated so far.
				if (ctrl.NotNguiTouchDown) {
					firstTouchPos = 0;
					hit_normal_distance = 0f;
				}
				if (nowTouchPos != 0) {
					if (ctrl.NotNguiTouchUp) {
						//タッチ
						if (ctrl.PressMoveLength <= Controller.TouchLengthConvert(50)) {
							//感情を割り振る
							tHateStatus.SetTouch(nowTouchPos);
							TouchReactionSet(tHateStatus.GetLastTouchAction());//汎用ボーンとリアクション演出再生
						//なでてたあとのりセット
						} else if (strokeCount > 0) {
							StrokeReset();
						}
					} else {
						//なで
						touch = true;
						// The first frame of a press only records the start region; strokes are
						// counted on later frames while the ray stays on that region.
						if (ctrl.NotNguiTouchDown) {
							strokeLength = 0.0f;
							strokeCount = 0;
							firstTouch	= true;
							firstTouchPos = nowTouchPos;
						} else if (nowTouchPos == firstTouchPos) {
							// Each 7 units adds one stroke and the remainder carries over, so 9.5
							// becomes 2.5. At most one stroke is counted per frame.
							if (hit_normal_distance > 7) {
								hit_normal_distance -= 7;
								++strokeCount;
								tHateStatus.SetStroke(nowTouchPos);
								KotodamaSound.PlaySE(KotodamaSound.SeList.Cancel);
								m_DetailAction mda = tHateStatus.GetStrokeAction(nowTouchPos,strokeCount);
								// A stroke-count action from the status table takes priority;
								// without one, StrokeAction gives the generic pressed reaction.
								if (mda != null) {
									TouchReactionSet(mda);
								} else {
									StrokeAction();//反応
								}
							}
							strokeLength+= ctrl.PressMoveLengthOne;
						}
					}
				}
			}
		}
		// Keeps touch true while the press lasts, even after the ray leaves the model, once the
		// press began on a region.
		if (firstTouchPos != 0 && ctrl.TouchPress) {
			touch = true;
		}

		if (pressedHitEx) {
			if (touch) {
				// Only region 8 drives the bust offset. The vertical offset grows with
				// strokeLength, and the sideways offsets follow the last hit normal.
				if (nowTouchPos == 8) {
					GameObject b_bust = activeChara.GetModelBornObject(KotodamaModel.ModelBornList.Bust);
					LateUpdateTrans lut = b_bust.GetComponent<LateUpdateTrans>();
					lut.IsActive = true;
					lut.addPos.y = 1 * -strokeLength / Controller.TouchLengthConvert(10000);
					lut.addPos.x = lut.limitPos.x * -hit_normal.y * 1.1f;
					lut.addPos.z = lut.limitPos.z * hit_normal.x * 1.05f;
					if(ctrl.TouchDown) {
						lut.Touch();
						lut.delay = true;
						lut.limitAng.y = hit_normal.x * 10;
					}
					mv = true;
				}
			} else {
				// When the press ends, the offset is released once and a pose reset is scheduled.
				if (mv && !touch) {
					GameObject b_bust = activeChara.GetModelBornObject(KotodamaModel.ModelBornList.Bust);
					LateUpdateTrans lut = b_bust.GetComponent<LateUpdateTrans>();
					lut.Release();

					StrokeReset();
					mv = false;
				}
			}
		}
	}

	/// <summary>
	/// なでた回数に応じて反応させる
	/// なでて終了したら元にもどす
	/// </summary>
	void StrokeAction() {
		StrokeResetFlag = false;
		// Reacts only on stroke counts 1, 11, 21 and so on.
		if (strokeCount % 10 != 1) return;
		
		// Regions 8 and 10 use SetPressed until 100 strokes and SetPressed3 after that. Region 8
		// at relationship level 99 or higher also enables the bust-follow code.
		if (firstTouchPos == 8 || firstTouchPos == 10) {
			if (strokeCount < 100) {
				activeChara.SetPressed();//反応開始
			} else {
				activeChara.SetPressed3();//反応開始
				if (firstTouchPos == 8 && KotodamaDataManager.u_chara.relashipLv >= 99) {
					pressedHitEx = true;
				}
			}
		} else {
			activeChara.SetPressed2();//反応開始
		}
	}
	
	/// <summary>
	/// 一定時間なでなでしなかったらもとに戻す
	/// </summary>
	void StrokeResetStop() {
		// Does nothing unless a reset is still pending, so a later stroke or reaction that cleared
		// the flag cancels the delayed release.
		if (!StrokeResetFlag) return;
		activeChara.ReleasePressed(HateLimitOverFlag);
		StrokeResetFlag = false;
	}
	
	void StrokeReset() {
		StrokeResetFlag = true;
		StartCoroutine(StrokeResetMotion());
	}
	
	IEnumerator StrokeResetMotion() {
		// The delay grows with the stroke count: 15 strokes wait 3 seconds, and zero strokes
		// release on the next frame.
		float wait = strokeCount * 0.2f;
		while (wait > 0.0f) {
			wait -= Time.deltaTime;
			yield return null;
		}
		StrokeResetStop();
	}
	
	/// <summary>
	/// タッチ位置からレイキャストし、当たったコリジョンの番号を返す
	/// </summary>
	/// <returns>タッチしているレイキャス地点のあたり判定に設定された数字 触っていない場合はゼロ</returns>
	int CameraRayCheck() {
		Controller ctrl = SingletonMonoBehaviour<Controller>.instance;
		// Uses the same input test as RayCheck, so outside a press, touch-down or touch-up frame
		// it returns 0.
		if (!ctrl.NotNguiPress && !ctrl.NotNguiTouchUp && !ctrl.NotNguiTouchDown) return 0;
		foreach(var camera in cameraList)
		{
			// Cameras are tried in list order, and the first enabled, active camera whose ray hits
			// anything decides the result.
			if (camera.enabled && camera.gameObject.activeInHierarchy) {
				Ray ray = camera.ScreenPointToRay(ctrl.TouchPosition);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit)) {
					GameObject touchObj = hit.collider.gameObject; // タッチしている箇所
					// 増えた場合はここを変更
					string str = touchObj.name.Replace("TouchCollision",string.Empty);
					int ret = int.Parse(str) / 10;
					// Every collider the ray can hit here must carry a SphereCollider, since its
					// radius scales the change in normal added to the stroke distance.
					SphereCollider col = touchObj.GetComponent<SphereCollider>();
					hit_normal_distance+= (Vector3.Distance(hit.normal,hit_normal) * col.radius);
					hit_normal = hit.normal;
					return ret;
				}
			}
		}
		return 0;
	}
	
	#endregion
}
