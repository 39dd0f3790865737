/*
 * Reads mouse button 0 each frame into one-frame TouchDown/TouchUp flags and a held TouchPress
 * flag, and adds up drag distance from the press start. It spawns a touch effect where the button
 * is released and counts down a delayed restore of the screen sleep timeout. It also opens an
 * exit-confirm window on Escape. Awake builds a layer-14 overlay camera and a background clear
 * camera on this persistent singleton. The NotNgui flags are filled either by OnPress, which this
 * object receives as NGUI's fall-through target, or by copying the raw flags in Update when
 * NotNguiOff is set.
 */
using UnityEngine;
using System;

/// <summary>
/// コントローラオブジェクト
/// マウスなどのインプットデバイスから入力情報を取得・提供する。
/// また、演出用カメラの管理をする。
/// </summary>
public class Controller : SingletonMonoBehaviour<Controller> 
{
	// rescources
	public GameObject touchEffect;

	// 3D空間に作るエフェクト用カメラ
	public Camera effCamera;

	// タッチボタンの立ち上がり
	public bool TouchUp;

	// タッチボタンの立ち下り
	public bool TouchDown;

	// タッチボタンの押下中
	public bool TouchPress;

	// プレス開始位置
	private Vector3 TouchStartPosition;

	// プレス開始フレーム時位置
	private Vector3 TouchOldPosition;

	// プレス中の移動距離
	public float PressMoveLength;

	// プレス中の移動距離（一回分）
	public float PressMoveLengthOne;

	// NGUIの重複防止
	// NguiOnPress、NguiOnPressMoveなどの先呼び出し後にTouchキー状態を取得する
	[HideInInspector]
	public bool NotNguiOff;

	// NGUIタッチ用キー
	public bool NotNguiTouchUp;
	public bool NotNguiTouchDown;
	public bool NotNguiPress;

    // NGUIのタッチ離した情報が取れるまでに2周ループがまわるので
    // タッチアップ時にフレーム処理をOffにして強制休止している時に、
    // 再開時にタッチ離し情報取得１周目だけ受け取って繰り返すのを防止する。
    // おそらく下記処理の件と同じ現象
    public bool OneWakeupCheckOff;


	/// <summary>
	/// 自動スリープを元の設定に戻す時刻
	/// </summary>
	private float SleepWait = 0;

	/// <summary>
	/// バックキー開いている間はtrue
	/// </summary>
	private bool EscOpen = false;
	
	/// <summary>
	/// Scales a length given for a 640-pixel-wide layout to the current screen width, e.g. 10 on a
	/// 1280-wide screen becomes 20.
	/// </summary>
	public static float TouchLengthConvert(float len)
	{
		float device_w = UnityEngine.Screen.width;
		float conv_ratio = device_w / 640f;
		float ret = len * conv_ratio;
		return ret;
	}
	
	// タッチ位置情報
	public Vector3 TouchPosition
	{
		get { return Input.mousePosition; }
	}
	
	// タッチ位置情報（3D）
	public Vector3 TouchWorldPosition
	{
		// Projects the mouse point to depth 1 in front of effCamera, so effCamera must already
		// exist (Awake creates it).
		get { return effCamera.ScreenToWorldPoint(new Vector3(TouchPosition.x, TouchPosition.y, 1)); }
	}
	
	// タッチ位置情報（プレスの始点からの移動量の現在位置との差分）
	public Vector3 TouchMovePosSub
	{
		// Start minus current, so dragging right gives a negative x; TouchStartPosition is only
		// reset on the frame the button goes down.
		get { return TouchStartPosition - TouchPosition; }
	}
	
	// 初期化
	public void Init(){}

	/// <summary>
	/// 演出用カメラをオフにする（オブジェクトは存在したまま）
	/// </summary>
	public void CameraOff(){
		effCamera.enabled = false;
	}

	/// <summary>
	/// 演出用カメラをオンにする（オブジェクトは存在したまま）
	/// </summary>
	public void CameraOn(){
		effCamera.enabled = true;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// SingletonMonoBehaviour対応
		if (this != SingletonMonoBehaviour<Controller>.instance) {
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// 3D層用のカメラを作成
		effCamera = gameObject.AddComponent<Camera>();
		effCamera.clearFlags = CameraClearFlags.Nothing;
		effCamera.orthographic = true; // Orthographic Cameraの場合に spriteの見た目の大きさがpixel数で設定される
		effCamera.depth = 100;
		effCamera.cullingMask = 1<<14;

		touchEffect = SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource("TouchEffect", CacheLevel.MostImportant)as GameObject;

		// 背景用のカメラを作成
		GameObject effCameraBack = new GameObject();
		Kotodama.KotodamaCommon.SetParent(effCameraBack, transform);
		Camera effCameraBackCamera = effCameraBack.AddComponent<Camera>();
		effCameraBackCamera.clearFlags = CameraClearFlags.SolidColor;
		effCameraBackCamera.backgroundColor = new Color(0f, 0f, 0.1f, 1);
		effCameraBackCamera.depth = -100;
		effCameraBackCamera.cullingMask = 0;

		gameObject.AddComponent<GUILayer>();
	}

	void OnApplicationQuit()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}


	public void AutoSleepOff()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SleepWait = 0;
	}

	/// <summary>
	/// A wait of 0 restores the system sleep setting at once; otherwise Update restores it once
	/// Time.time reaches the stored time, e.g. a call at time 100 with the default 30 restores at
	/// 130.
	/// </summary>
	public void AutoSleepOn(float wait = 30f)
	{
		if (wait == 0){
			SleepWait = 0;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}else{
			SleepWait = Time.time + wait;
		}
	}


	void Update()
	{
		// SleepWait 0 means no restore is pending.
		if (SleepWait > 0){
			if (SleepWait <= Time.time){
				SleepWait = 0;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}

		TouchUp = Input.GetMouseButtonUp(0);
		TouchDown = Input.GetMouseButtonDown(0);
		TouchPress = Input.GetMouseButton(0);
		
		// On release, the per-frame move is zeroed and the effect is spawned at the release point.
		if (TouchUp)
		{
			PressMoveLengthOne = 0;
			CreateTouchEffect();
		}
		
		// The NGUI up and down flags last one frame: each is cleared in any frame where the
		// matching raw event is not happening.
		if (TouchUp == false)
		{
			NotNguiTouchUp = false;
		}
		if (TouchDown == false)
		{
			NotNguiTouchDown = false;
		}

		// ////////////////////
		// ユーザーによるアプリ終了処理
	   	EscapeKeyCheck();
		// ^^^^^^^^^^^^^^^^^^^^
		
		if (TouchPress)
		{
			// On the down frame, both positions are reset to the current point; on later held
			// frames the step since the last frame is added, e.g. (0,0) to (3,4) gives 5 for both
			// lengths.
			if (TouchDown)
			{
				PressMoveLength = 0;
				PressMoveLengthOne = 0;
				TouchOldPosition = TouchPosition;
				TouchStartPosition = TouchPosition;
			}
			else
			{
				PressMoveLengthOne = Vector3.Distance(TouchOldPosition, TouchPosition);
				PressMoveLength += PressMoveLengthOne;
				TouchOldPosition = TouchPosition;
			}
		}
		
		// With NotNguiOff set, the NGUI flags mirror raw input and OnPress leaves them alone.
		if (NotNguiOff)
		{
			NotNguiTouchUp = TouchUp;
			NotNguiTouchDown = TouchDown;
			NotNguiPress = TouchPress;
		}
	}
	
	/// <summary>
	/// The clone is parented to this object, placed at the touch's world point as its local
	/// position, and destroyed after 2 seconds.
	/// </summary>
	private void CreateTouchEffect()
	{
		GameObject o = GameObject.Instantiate(touchEffect) as GameObject;
		o.transform.parent = transform;
		o.transform.localPosition = TouchWorldPosition;
		o.SetActive(true);
		GameObject.Destroy(o, 2.0f);
	}

	/// <summary>
	/// NGUI sends OnPress here for presses that reach the fall-through object; true marks a down
	/// and false an up.
	/// </summary>
	private void OnPress(bool flag)
	{
		if (NotNguiOff){return;}
		
		NotNguiPress = flag;
		
		if (flag){
			NotNguiTouchDown = true;
		}else{
			NotNguiTouchUp = true;
		}
	}

	private void OnEnable()
	{
		// Registers as NGUI's fall-through receiver while enabled; OnDisable clears it.
		UICamera.fallThrough = gameObject;
	}

	private void OnDisable()
	{
		UICamera.fallThrough = null;
	}
	
	
	private void OnApplicationPause(bool pauseStatus)
	{
		// Only resume (pauseStatus false) does anything: a time refresh runs unless
		// OneWakeupCheckOff is set, and the flag is cleared after each resume, so it skips a
		// single refresh.
		if (pauseStatus){
		}else{
            if (OneWakeupCheckOff == false)
            {
                // 更新時間確認(737)
                KotodamaDataManager.updateNowTime(() =>
                {
                    return;
                });
            }
            OneWakeupCheckOff = false;
		}
	}

	/// <summary>
	/// バックキーのチェック
	/// </summary>
	private void EscapeKeyCheck()
	{
		// GetKey is true on every held frame, so EscOpen keeps the window from opening again until
		// its callback clears it; result 1 quits.
		if (Input.GetKey (KeyCode.Escape) && !EscOpen){
			KotodamaWebViewer.WebViewDispOff = true;
			EscOpen = true;
			DebugSettingButton(true);
			Kotodama.KotodamaCommon.uiTutorial.SystemWindowBackKey((int prm) =>{
				DebugSettingButton(false);
				EscOpen = false;
				KotodamaWebViewer.WebViewDispOff = false;
				if (prm == 1){
					Application.Quit();
				}
			});
			return;
		}
	}
	
	
	// /////////////////////////////////////////////////
	// デバッグ情報表示
	// GUIで設定するボタン処理などを入れてデバッグ情報表示を制御する
	// /////////////////////////////////////////////////
	
	// ///////////////////////////////////
	// 表示時の画面サイズ（ＰＢデフォルト
	private float screenSizeW = 640f;
	// ///////////////////////////////////

	/// <summary>
	/// Adjusts the rect.
	/// </summary>
	/// <returns>The rect.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	private Rect AdjustRect(float x,float y,float w,float h)
	{
		// One factor from width alone scales position and size alike, e.g. a 1080-wide screen
		// gives 1.6875.
		float centerW = UnityEngine.Screen.width / this.screenSizeW;
		x *= centerW;
		y *= centerW;
		w *= centerW;
		h *= centerW;
		
		return new Rect (x, y, w, h);
	}
	
	// ///// 変数ここまで ////////////////////////////////////////////////
	
	
	// デバッグ情報表示、OnOff
	private static bool isGui = false;
	
	// デバッグ情報表示のタイミング
	private static Action uz = null;
	
	
	/// <summary>
	/// Debugs the info.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public static void DebugSettingButton(bool flag)
	{
		Controller.isGui = flag;
	}
}
