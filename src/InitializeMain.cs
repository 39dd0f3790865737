/*
 * Drives application start-up as a coroutine: first server access, logo, CSV readiness, asset
 * bundle pre-download (plus the opening movie for new users), then the move to the next scene.
 * Other scenes call the static Initialize, which redirects here when start-up has not run and
 * returns to the calling scene afterwards. Registered users go to the title, or to the
 * first-download scene when many bundles are missing. New users see the opening movie and go on to
 * user creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kotodama;

[RequireComponent(typeof(InitializeGameObject))]
public class InitializeMain : MonoBehaviour {
	
	private static bool debugBackSceneMode = false;
	public static bool IsInit {get;private set;}
	
	/// <summary>
	/// Sceneが使用できる状態かどうかのチェック
	/// sceneに飛んで無い場合には、InitializeシーンにApplication.LoadLevelする
	/// </summary>
	/// <returns><c>true</c>, if init was ised, <c>false</c> otherwise.</returns>
	private static string BackSceneName = string.Empty;
	/// <summary>
	/// Returns true once start-up is done. Otherwise it records the current scene, loads the
	/// initialize scene, sets return mode and returns false so the caller can stop. The static
	/// fields persist across the load.
	/// </summary>
	public static bool Initialize()
	{
		if(IsInit == true){
			return true;
		}
		BackSceneName = Application.loadedLevelName;
		Application.LoadLevel(KotodamaCommon.GameSceneName(GameScene.initialize));
		Debug.Log ("InitializeMain.IsInit:"+BackSceneName);
		debugBackSceneMode = true;
		return false;
	}
	
	private InitializeGameObject initGameObject;
	private void Awake()
	{
		// These singletons are initialized in Awake, before the Start coroutine runs.
		initGameObject = GetComponent<InitializeGameObject>();
		SingletonMonoBehaviour<Controller>.instance.Init();
		SingletonMonoBehaviour<SoundPlayer>.instance.Init();
		SingletonMonoBehaviour<KotodamaUiAccess>.instance.Init();
		SingletonMonoBehaviour<Fadecontroller>.instance.Init();
	}

	/// <summary>
	/// 初回起動かどうか
	/// </summary>
	public bool sendFirstAccess = false;
	/// <summary>
	/// ユーザー登録済みかどうか
	/// </summary>
	public bool isUserFlag;
	
	/// <summary>
	/// AssetBundleCount
	/// </summary>
	public int AssetBundleCount = 0;

	/// <summary>
	/// MovieDlCount
	/// </summary>
	public int MovieDlCount = 0;

	/// <summary>
	/// AssetBundleMax
	/// </summary>
	public int AssetBundleMax = 0;

	private IEnumerator Start ()
	{
		SingletonMonoBehaviour<Controller>.instance.AutoSleepOff();
		Debug.Log ("Start");
		while(DebugAccessSetting.IsActive){
			yield return 0;
		}
		sendFirstAccess = false;
		// The callback sets sendFirstAccess and isUserFlag; the loop below waits until it has run.
		KotodamaVersionUp.FirstAccess(OnFinishFirstAccess);
		while(sendFirstAccess == false){
			yield return 0;
		}

		// In return mode no logo is shown, so the loading animation can start at once.
		if(debugBackSceneMode == false){
			if(isUserFlag){
				initGameObject.LogoStart(true);
			}else{
				initGameObject.LogoStart(false);
			}
		}
		while(SingletonMonoBehaviour<AllCsvList>.instance.IsInit == false)
		{
			yield return 0;
		}
		
		// Initializeで行うダウンロード処理
		List<m_AbVer.DlType> dl_type_list = new List<m_AbVer.DlType>();
		BundleDownload.DownloadWork dl_work = null;
		bool downLoad_is_next_scene = false;
		if(isUserFlag){
			int ab_num = SingletonMonoBehaviour<ResourceLoader>.instance.CountNotCachedBundleNum();
			// More than 30 uncached bundles defers the download to the first-download scene; 30 or
			// fewer are fetched here.
			if(ab_num > 30)
			{
				downLoad_is_next_scene = true;
			}
			
			// ダウンロードの対象を入力
			if(downLoad_is_next_scene == false){
				AssetBundleMax = 0;
				dl_type_list.Add(m_AbVer.DlType.First);
				dl_type_list.Add(m_AbVer.DlType.AfterUserRegist);
				dl_work = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest(BundleDownload.UPDATE_DOWN_LOAD, dl_type_list);
			}
		}else{
			// For new users the movie counts as one unit of the max, and MovieDlCount stays 1
			// until the MovieReady callback clears it.
			AssetBundleMax = 1;
			MovieDlCount = 1;
			KotodamaMovie.MovieReady(()=>{MovieDlCount=0;});
			dl_type_list.Add(m_AbVer.DlType.First);
			dl_work = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest(BundleDownload.FIRST_DOWN_LOAD, dl_type_list);
		}
		
		if(downLoad_is_next_scene == false){
			// ダウンロードのリスト作成があるまで待つ
			while(dl_work.IsStart == false){
				yield return 0;
			}
			
			// 母数の追加 監視する数値
			AssetBundleMax += dl_work.dlMax;
			// Zero is possible only for registered users with everything cached; the progress wait
			// and the cache clear are then skipped.
			if(AssetBundleMax > 0)
			{
				AssetBundleCount = 0;
				LoadingAnimation l_anim = null;
				while(dl_work.IsEnd == false){
					// The animation starts once the logo and terms are done, and progress updates
					// from the next frame. Example: a registered user with 5 of 20 bundles done
					// gets 0.25.
					if(initGameObject.IsActive == false && l_anim == null){
						l_anim = initGameObject.StartLoadAnim();
					}else if(l_anim != null){
						AssetBundleCount = dl_work.dlNum;
						Debug.Log ("m_AbVer Load..."
						           + MovieDlCount +"/"
						           + AssetBundleCount + "/"
						           + AssetBundleMax);
						l_anim.loadProgress = (float)(AssetBundleCount + MovieDlCount)/ (float)AssetBundleMax;
					}
					yield return 0;
				}
				Debug.Log ("m_AbVer LoadEnd1");

				// The movie is waited for separately, because the end of the bundle job does not
				// cover it.
				while(MovieDlCount > 0){
					yield return 0;
				}
				Debug.Log ("m_AbVer LoadEnd2");
				
				// キャッシュをクリアする
				SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear();
			}
		}
		
		// インスタンス初期化終了
		initGameObject.LogoSkip();
		// Set before any scene change, so Initialize called from the next scene returns true.
		IsInit = true;
		SingletonMonoBehaviour<KotodamaSound>.instance.Init();

		yield return 0;

		SingletonMonoBehaviour<Controller>.instance.AutoSleepOn(30.0f);

		if(debugBackSceneMode){
			Debug.Log("BackSceneName!" + BackSceneName);
			// Return mode reloads the scene recorded by Initialize and skips the logo wait and the
			// scene choice.
			Application.LoadLevel(BackSceneName);
		}else{

			// ウェイト（ロゴ終了のチェック）
			while(initGameObject.IsActive){
				yield return 0;
			}
			// 次のシーンによって、遷移を切り替える
			if(isUserFlag) {
				SingletonMonoBehaviour<BundleDownload>.instance.StonDestroy();
				if(downLoad_is_next_scene == false){
					Debug.Log ("title!");
					SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.title);
				}else{
					Debug.Log ("first_download!");
					// The flag is set before the scene change so FirstDownloadMain can read it.
					FirstDownloadMain.IsSecondDownLoad = true;
					SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.first_download);
				}
			}else{
				// The sleep timeout rises from 30 to 180 s before the opening movie.
				SingletonMonoBehaviour<Controller>.instance.AutoSleepOff();
				SingletonMonoBehaviour<Controller>.instance.AutoSleepOn(180.0f);
				KotodamaMovie.FirstMovieOP();
				yield return new WaitForSeconds(1.0f);

				Debug.Log ("create_user!");
				// ユーザーデータを作成させる
				SingletonMonoBehaviour<Fadecontroller>.instance.FadeOutBlack(()=>{
					Application.LoadLevel(KotodamaCommon.GameSceneName(GameScene.create_user));
				});
			}
		}
	}

	/// <summary>
	/// 初回リクエスト完了時コールバック
	/// </summary>
	/// <returns>レスポンスコード</returns>
	/// <param name="registered">ユーザーが作成済みかどうか</param>
	int OnFinishFirstAccess(bool registered){
		// Always returns 0; records whether the user is already registered.
		sendFirstAccess = true;
		isUserFlag = registered;
		return 0;
	}
}
