/*
 * Drives the first-download scene. Awake wires the end button to FirstDownloadMain, fills the tips
 * text and banner, and hides the end button. UpdateCheckWindowState shows or hides the check
 * window and picks which download work to follow: 3 when the window is shown, otherwise 2. Once a
 * shown window closes, Update calls StartButtonClick a single time. ChangStep2 opens the step-two
 * scene and starts AssetBundleLoad, which keeps the device awake, mirrors progress into the
 * loading animation, clears the downloader and resource loader, and reveals the end button.
 * IsActive reports whether any part is still busy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------
// class FirstDownloadGameObject
//-----------------------------------------
public class FirstDownloadGameObject : MonoBehaviour
{
	private const string END_BOOL_NAME = "End_bool";
	private const int TIPS_TEXT=50906001;				// _TEXT
	private const int FIRST_DOWNLOAD_TEXT=50905010;		// _TEXT
	private const int UPDATE_DOWNLOAD_TEXT=50905011;	// _TEXT

	FirstDownloadMain fDownloadMain;

	public GameObject uiRootObject;
	[HideInInspector]
	public AnimatorPlayController uiRootAnimCtrl;
	public UIButton endBtn;

	public SceneChildControll step2Scene;
	public FirstDownloadCheckWindow fdlWindow;

	public UiLabelTextId tipsLabel;
	public ScrollBanner tipsBanner;
	
	public LoadingAnimation loadingAnim;

	/// <summary>
	/// Set by UpdateCheckWindowState and cleared by Update after it fires.
	/// </summary>
	bool fdl_flag = false; // ダウンロード実行します。

	/// <summary>
	/// Work number passed to GetDlWork; UpdateCheckWindowState switches it between 2 and 3.
	/// </summary>
	int BundleDownloadNo = 2;

	/// <summary>
	/// True only while AssetBundleLoad runs, from after its first frame until the wait and cleanup
	/// are done.
	/// </summary>
	public bool IsDownload{ get; private set; }

	//-----------------------------------------
	public bool IsActive
	{
		get
		{
			// Checks the three parts in order, returns at the first busy one, and logs which one
			// it was.
			if( uiRootAnimCtrl.IsActive )
			{
				Debug.Log("uiRootAnimCtrl.IsActive " + uiRootAnimCtrl.IsActive );
				return true;
			}
			
			if( fdlWindow.IsOpen )
			{
				Debug.Log("fdlWindow.IsOpen " + fdlWindow.IsOpen );
				return true;
			}
			
			if( step2Scene.IsSceneChildActive2 )
			{
				Debug.Log("step2Scene.IsSceneChildActive2 " + step2Scene.IsSceneChildActive2 );
				return true;
			}

			return false;
		}
	}

	// BU [AB再取得/1st-DL/Download/IsDownload/Field]

	//-----------------------------------------
	// Use this for initialization
	void Awake ()
	{
		fDownloadMain = this.GetComponent<FirstDownloadMain>();

		// The controller is added at runtime here, so it is null before Awake.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
		
		EventDelegate.Add( endBtn.onClick, new EventDelegate.Callback( fDownloadMain.EndButtonClick ) );


		tipsLabel.SetText( TIPS_TEXT, 1 );

		TutorialSystem.WindowBannerSet( tipsBanner, TIPS_TEXT );


		// Stays hidden until AssetBundleLoad finishes.
		endBtn.gameObject.SetActive( false );
	}


	//-----------------------------------------
	void OnDestroy()
	{
		Debug.Log ( "Destroy");
	}

	//-----------------------------------------
	void Update()
	{
		// Turns the window's closing into a one-shot trigger. Clearing the flag stops
		// StartButtonClick from being called every frame.
		if( fdl_flag && ! fdlWindow.IsOpen  )
		{
			fDownloadMain.StartButtonClick();
			fdl_flag = false;
		}
	}

	//-----------------------------------------
	public void EndScene()
	{
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, true);
		Debug.Log ( "EndScene");
	}

	//-----------------------------------------
	public void UpdateCheckWindowState( bool flag )
	{
		fdlWindow.gameObject.SetActive( flag );
		fdl_flag = flag;

		if( fdl_flag )
		{
			// BU [AB再取得/1st-DL/Download/BundleDownloadNo/FDL]
			BundleDownloadNo = 3;
		}
		else
		{
			// BU [AB取得/1st-DL/Download/BundleDownloadNo/NA]
			BundleDownloadNo = 2;
		}
	}

	//-----------------------------------------
	public void ChangStep2()
	{
		Debug.Log ( "ChangStep2:" );
		
		step2Scene.StartSceneChild();

		// The coroutine reads BundleDownloadNo when it runs, so UpdateCheckWindowState must be
		// called before this to pick work 3.
		StartCoroutine( AssetBundleLoad() );
	}

	//-----------------------------------------
	public void EndStep2()
	{
		Debug.Log ( "EndStep2" );
		step2Scene.EndSceneChild();
	}

	// ローディング
	//-----------------------------------------
	IEnumerator AssetBundleLoad()
	{
		// Suspends for one frame before any work is done.
		yield return 0;

		// BU [AB再取得/1st-DL/Download/IsDownload/On]
		IsDownload = true;

		Controller.instance.AutoSleepOff();

		// When no work exists for this number, the wait is skipped and the coroutine goes straight
		// to cleanup.
		BundleDownload.DownloadWork dl_work = BundleDownload.instance.GetDlWork( BundleDownloadNo );

		// BU [AB取得/1st-DL/Download/GetDlWork/2nd][AB取得/1st-DL/Download/GetDlWork/3rd]
		if( dl_work!=null )
		{
			while( ! dl_work.IsEnd )
			{
				// Same fraction as in the check window: 30 of 120 gives 0.25. It is refreshed each
				// frame until IsEnd.
				float rate = (float)dl_work.dlNum / (float)dl_work.dlMax;
				loadingAnim.loadProgress = rate;
				yield return 0;
			}
		}

		// BU [AB取得/1st-DL/Download/StonDestroy]
		SingletonMonoBehaviour<BundleDownload>.instance.StonDestroy();
		// Runs after the wait, whether or not a work was found.
		SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear();
		
		Debug.Log("m_AbVer LoadEnd");

		// BU [AB再取得/1st-DL/Download/IsDownload/Off]
		IsDownload = false;

		// The loading animation gives way to the end button only at this point.
		loadingAnim.gameObject.SetActive( false );
		endBtn.gameObject.SetActive( true );

		// BU [AB取得/1st-DL/ApplicationSleepTimeOut/Default]
		Controller.instance.AutoSleepOn( (float)(30) );
	}
}
