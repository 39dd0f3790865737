using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// リソースデータ.
/// </summary>
public class ResourceData {

	/// <summary>
	/// When true, StartLoadBundleAsync returns before creating any WWW and UpdateLoading skips all
	/// WWW and bundle work, so a BundleAsync load finishes as Failed with obj null, because nothing
	/// assigns obj on that path.
	/// </summary>
	static public bool debug_bundle_unuse_flag = false;		//	デバッグのためassetBundleを完全に無効にする
	/// <summary>
	/// Keyed by bundlePath, so every instance loading the same bundle shares one WWW; the entry is
	/// removed in UpdateLoading once its count drops to zero.
	/// </summary>
	static private Dictionary<string, WwwManage> wwwManageDict = new Dictionary<string, WwwManage>();
	/// <summary>
	/// Normal loads (BundleAsync and CollectDependencies); element 0 is the item whose download
	/// runs, and this queue is served before bundleDataQueue.
	/// </summary>
	static private List<ResourceData> resourceDataQueue = new List<ResourceData>();
	/// <summary>
	/// BundleCacheOnly predownloads, started only when the normal queue is empty.
	/// </summary>
	static private List<ResourceData> bundleDataQueue = new List<ResourceData>();
	/// <summary>
	/// Static, so one stall timer serves all loads: reset when a fresh download starts, on retry,
	/// and whenever observed progress changes.
	/// </summary>
	static private float wwwStartTime;
	static private float wwwProgress;

	/// <summary>
	/// バンドル依存データ構築中に読まれたbundleName.
	/// </summary>
	static public Dictionary<string, bool> dependBundleNameDict = new Dictionary<string, bool>();

	/// <summary>
	/// バンドルデータ依存解決用WWWテンポラリキャッシュ.
	/// </summary>
	static public Dictionary<string, WWW> wwwDependDict = new Dictionary<string, WWW>();


	/// <summary>
	/// WWWのマネージャクラス.
	/// </summary>
	class WwwManage {
		public WWW www = null;					//	WWW
		/// <summary>
		/// Incremented by each StartLoadBundleAsync for this path and decremented when a load
		/// finishes in UpdateLoading.
		/// </summary>
		public int count = 0;						//	使用数
	};

	/// <summary>
	/// WWWキャッシュをクリアする.
	/// </summary>
	static public void WwwManageClear()
	{
		// Drops all shared WWW entries and their counts without unloading any bundle.
		wwwManageDict.Clear();
		wwwManageDict = new Dictionary<string, WwwManage>();
	}

	/// <summary>
	/// Abdownload dictionary.
	/// キー=assetBundleのパス パスは<バージョン>/os2</バージョン>
	/// データ=assetBundle.Load時のバージョン
	/// </summary>
	public class ABdownloadDict {
		/// <summary>
		/// The dict.
		/// キー=assetBundleのパス パスは<バージョン>/os2</バージョン>
		/// データ=assetBundle.Load時のバージョン
		/// </summary>
		public Dictionary<string, int > dict = new Dictionary<string, int >();

		/// <summary>
		/// ディクショナリ内容を表示（デバッグ用）.
		/// </summary>
		public void debugDump()
		{
			foreach(KeyValuePair<string, int > pair in dict)
			{
				Debug.Log( pair.Key + " /ver=" + pair.Value);
			}
		}

		/// <summary>
		/// 追加もしくは更新チェック.
		/// </summary>
		/// <param name="m_abver">Key</param>
		public bool ListCheck( m_AbVer m_abver )
		{
			//	情報ファイルに無い
			if( !dict.ContainsKey(m_abver.bundlePath) )
			{
				// True only when the path is present with the same version, e.g. stored 3 and
				// requested 4 gives false.
				return false;
			}
			
			//	バージョン違い
			if( dict[m_abver.bundlePath] != m_abver.ver )
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 追加.
		/// </summary>
		/// <param name="m_abver">Key</param>
		public void AddCheck( m_AbVer m_abver )
		{
			//	情報ファイルに無い
			if( !dict.ContainsKey(m_abver.bundlePath) ) {
				// A new path is inserted; a known path with a different version has its stored
				// version overwritten.
				dict.Add(m_abver.bundlePath, m_abver.ver );
			} else {
				//	バージョン違いなら更新
				if( dict[m_abver.bundlePath] == m_abver.ver ) {
					return;
				}
				dict[m_abver.bundlePath] = m_abver.ver;
			}
		}
	};

	
	/// <summary>
	/// ロード状態.
	/// </summary>
	public enum LoadState {
		None = 0,
		Loading,
		Success,
		Failed,
	};

	/// <summary>
	/// 削除予定リソースか.
	/// </summary>
	public bool deleteFlag;

	public CacheLevel cacheLevel;

	/// <summary>
	/// Stays None for queued bundle loads until their download is started; both coroutines wait on
	/// that.
	/// </summary>
	public LoadState loadingState = LoadState.None;
	/// <summary>
	/// While set, UpdateLoading returns false at once, so the coroutine keeps waiting until
	/// onHttpError starts a retry.
	/// </summary>
	public bool wwwErrorOccured = false;
	bool waitingUserChice = false;	//	待機中
	LoadingMode loadMode;

	public string resourceName { get; private set; }

	/// <summary>
	/// リソースから取得するオブジェクト.
	/// </summary>
	public UnityEngine.Object obj { get; private set; }
	ResourceRequest resReq;
	float loadProgress;

	/// <summary>
	/// assetBundleダウンロードに使用するデータ.
	/// </summary>
	private string url { get; set;}
	public m_AbVer m_abVer;
    WWW www;
	public AssetBundle assetBundle
	{
		get
		{
			// Reads from the shared WWW, so it throws if www is still null, as after a cache-hit
			// predownload.
			return www.assetBundle;
		}
	}
	/// <summary>
	/// Held across frames between LoadAssetAsync and its completion, then reset to null.
	/// </summary>
	AssetBundleRequest abRequest;


	/// <summary>
	/// Resourceから同期ロード.
	/// </summary>
	/// <param name="resource_name"></param>
	/// <param name="load_mode"></param>
	public ResourceData( string resource_name, LoadingMode load_mode, CacheLevel c_lv ){
		cacheLevel = c_lv;
		resourceName = resource_name;
		loadMode = load_mode;
		
		// Modes other than Resource and AutoAsync start nothing here, leaving loadingState at
		// None.
		switch ( loadMode ){
		case LoadingMode.Resource:
			Debug.Log("<color=#4682b4>コンストラクタ（通常版）リソース同期モード リソース名=" + resource_name + "</color>\n");
			StartLoadResource();
			break;
		case LoadingMode.AutoAsync:
			m_abVer = KotodamaDataManager.getAbVer(resource_name);
			// readType 0 goes to Resources asynchronously; any other value goes through the bundle
			// queue.
			if( m_abVer.readType == 0 )
			{
				Debug.Log("<color=#4682b4>コンストラクタ（通常版）リソース非同期モード リソース名=" + resource_name + "</color>\n");
				loadMode = LoadingMode.ResourceAsync;
				StartLoadResourceAsync();
			}
			else
			{
				Debug.Log("<color=#4682b4>コンストラクタ（通常版）バンドルモード リソース名=" + resource_name + "</color>\n");
				loadMode = LoadingMode.BundleAsync;
				ResourceDataQueueAdd();
			}
			break;
		}
	}

	/// <summary>
	/// プリロード用のContrstructor
	/// m_AbVerのassetBundleダウンロード.
	/// </summary>
	/// <param name="m_abver">バンドル情報</param>
	public ResourceData( m_AbVer m_abver ){
		cacheLevel = CacheLevel.Normal;
		m_abVer = m_abver;
		resourceName = m_abver.assetPath;
		loadMode = LoadingMode.BundleCacheOnly;
		// assetBundle のロード (キャッシュスロットを指定しない場合)
		if(UnityEngine.Caching.IsVersionCached(m_abver.bundleUrl, m_abver.ver)){
			Debug.Log("<color=#4682b4>既にローカルにキャッシュファイルあり</color>\n");
			loadingState = LoadState.Success;
		}else{
			Debug.Log("<color=#4682b4>ローカルにキャッシュファイル無し</color>\n");
			ResourceDataQueueAdd();
		}
	}

		/// <summary>
	/// プリロード用のContrstructor
	/// m_AbVerのassetBundle依存取得.
	/// </summary>
	/// <param name="m_abver">バンドル情報</param>
	/// <param name="dummy">呼び分け用引数。未使用。</param>
	public ResourceData( m_AbVer m_abver, bool dummy )
	{
		cacheLevel = CacheLevel.Normal;
		m_abVer = m_abver;
		resourceName = m_abver.assetPath;
		loadMode = LoadingMode.CollectDependencies;
		// Queued in the normal queue; UpdateLoading treats this mode as download-only, so obj ends
		// null.
		ResourceDataQueueAdd();
	}
	

	/// <summary>
	/// Resourcesから読み込む.
	/// </summary>
	void StartLoadResource(){
		loadingState = LoadState.Loading;
		// Blocks until loaded; a null result is reported as Failed.
		obj = Resources.Load(resourceName);

		if(obj){
			loadingState = LoadState.Success;
		}else{
			loadingState = LoadState.Failed;
		}
	}

	/// <summary>
	/// Resourcesから非同期読み込み開始.
	/// </summary>
	void StartLoadResourceAsync(){
		loadingState = LoadState.Loading;
		// Completion and progress are checked each frame in UpdateLoading.
		resReq = Resources.LoadAsync(resourceName);
	}

	/// <summary>
	/// assetBundle.ダウンロード経由で読み込み開始.
	/// </summary>
	void StartLoadBundleAsync(){
		loadingState = LoadState.Loading;

		if( debug_bundle_unuse_flag ) {
			Debug.Log("<color=#4682b4>エディタモードでロード処理開始 バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
			// The manifest path only changes the log level; both branches return without
			// downloading.
			if( m_abVer.bundlePath == "os1" ){
				Debug.LogError("<color=#4682b4>マニフェストファイルのため読込せず バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
				return;
			}
			//	本来の処理は回せない。回しても意味無い
			return;
		}

		url = m_abVer.bundleUrl ;
		WwwManage m;
		//	WWWキャッシュ作成・取得
		if( !wwwManageDict.ContainsKey(m_abVer.bundlePath) ) {
			wwwManageDict.Add( m_abVer.bundlePath, new WwwManage() );
			m = wwwManageDict[m_abVer.bundlePath];
			if( wwwDependDict.ContainsKey(m_abVer.bundlePath) ) {
				Debug.Log("<color=#4682b4>WWW開始 依存解決用WWWキャッシュ使用 バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
				m.www = wwwDependDict[m_abVer.bundlePath];
			} else {
				Debug.Log("<color=#4682b4>WWW開始 LoadFromCacheOrDownload使用 バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
				m.www = WWW.LoadFromCacheOrDownload( url, m_abVer.ver );
				wwwStartTime = Time.time;
				wwwProgress = 0.0f;
			}
		} else {
			// Later loaders of the same path reuse the running WWW without resetting the timer.
			m = wwwManageDict[m_abVer.bundlePath];
			Debug.Log("<color=#4682b4>WWW開始 通常用WWWキャッシュ使用 バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
		}
		//	依存解決用のwwwを登録
		if( dependBundleNameDict.ContainsKey(m_abVer.bundlePath) && !wwwDependDict.ContainsKey(m_abVer.bundlePath) ) {
			Debug.Log("<color=#4682b4>依存解決用WWWキャッシュ登録 バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
			wwwDependDict.Add(m_abVer.bundlePath, m.www);
		}
		m.count++;
		www = m.www;
	}

	/// <summary>
	/// 読み込み更新.
	/// </summary>
	bool UpdateLoading(){
		// Returns true when this load is finished in any state and false while still waiting; a
		// call on a non-Loading instance just returns true.
		if( wwwErrorOccured ) {
			return false;
		}
		if (loadingState != LoadState.Loading) {
			Debug.Log("<color=#4682b4>UpdateLoading 終了（ロード中でない）リソース名=" + resourceName + "</color>\n");
			return true;
		}

		if(loadMode == LoadingMode.ResourceAsync){
			loadProgress = resReq.progress;
			if(!resReq.isDone){
				return false;
			}
			obj = resReq.asset;
			if(obj){
				loadingState = LoadState.Success;
			}else{
				Debug.LogError("<color=#4682b4>RL_ERR リソース読み失敗　リソース名=" + resourceName + "</color>\n");
				loadingState = LoadState.Failed;
			}
		} else if(loadMode == LoadingMode.BundleAsync || loadMode == LoadingMode.BundleCacheOnly || loadMode == LoadingMode.CollectDependencies) {
			if( !debug_bundle_unuse_flag ) {
				// Progress is read before the Caching.ready check so the loading animation still
				// moves while the cache system prepares.
				loadProgress = www.progress;

				// キャッシュシステムの準備が完了するのを待つ
				if(!Caching.ready) {
					return false;
				}
				// ダウンロード完了チェック
				if(!www.isDone){
					// Any progress change restarts the timer, so only a stall counts: below 0.9
					// for 10 seconds, or at or above 0.9 for 30 seconds, e.g. stuck at 0.95 from
					// 12.0 to 42.0 seconds triggers the second check.
					if( wwwProgress != www.progress ) {
						wwwProgress = www.progress;
						wwwStartTime = Time.time;
					}
					if( wwwProgress < 0.9f && Time.time - wwwStartTime >= 10.0f ) {
						Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www タイムアウト< 0.9f） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
						wwwErrorOccured = true;
						Kotodama.KotodamaCommon.uiHttpAccess.AccessStart();
						Kotodama.KotodamaCommon.uiHttpAccess.AccessErrorMessage( this.onHttpError );
					}
					if( wwwProgress >= 0.9f && Time.time - wwwStartTime >= 30.0f ) {
						Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www タイムアウト >= 0.9f） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
						wwwErrorOccured = true;
						Kotodama.KotodamaCommon.uiHttpAccess.AccessStart();
						Kotodama.KotodamaCommon.uiHttpAccess.AccessErrorMessage( this.onHttpError );
					}
					return false;
				}   
	
				Debug.Log("<color=#4682b4>WWW 完了 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
				wwwErrorOccured = false;
				// エラーチェック
				if(!string.IsNullOrEmpty(www.error)){
					Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www 失敗） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + " エラーメッセージ=" + www.error + "</color>\n");
					wwwErrorOccured = true;
					Kotodama.KotodamaCommon.uiHttpAccess.AccessStart();
					Kotodama.KotodamaCommon.uiHttpAccess.AccessErrorMessage( this.onHttpError );
					return false;
				}
			}

			// Cache-only and dependency loads need only the downloaded bundle, so they succeed
			// with obj null.
			if(loadMode == LoadingMode.BundleCacheOnly || loadMode == LoadingMode.CollectDependencies ){
				Debug.Log("<color=#4682b4>ロード不要 バンドルパス=" + m_abVer.bundlePath + "</color>\n");
				loadingState = LoadState.Success;
				obj = null;
			} else {
				// WWW経由でキャッシュに読み込んだアセットバンドルを取得
				if( !debug_bundle_unuse_flag ) {
					// The asset request starts once and is polled on later frames until done.
					if( abRequest == null ) {
						Debug.Log("<color=#4682b4>バンドルからのアセット取出開始 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
						abRequest = assetBundle.LoadAssetAsync(m_abVer.assetFileName);
					}
					if(!abRequest.isDone){
						return false;
					}
					obj = abRequest.asset;
					abRequest = null;
				}
				if( obj ){
					Debug.Log("<color=#4682b4>バンドルからのアセット取出完了 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
					loadingState = LoadState.Success;
				}else{
					Debug.LogError("<color=#4682b4>RL_ERR バンドルからのアセット取出失敗 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
					loadingState = LoadState.Failed;
				}
			}

			//	WWW関連

			if( !debug_bundle_unuse_flag ) {
				//	WWWの解放処理
				WwwManage m = wwwManageDict[m_abVer.bundlePath];
				Debug.Log("<color=#4682b4>通常用WWWキャッシュ 同一WWW待ち数 減算前＝" + m.count + " バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
				// At zero the bundle is unloaded with false, keeping its loaded assets, unless it
				// is held in the dependency cache; the shared entry is then removed.
				m.count--;
				if( m.count <= 0 ) {
					if( !wwwDependDict.ContainsKey(m_abVer.bundlePath) ) {
						Debug.Log("<color=#4682b4>依存バンドルパスリストに登録無し アンロードfalse バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
						assetBundle.Unload( false );
					}

					Debug.Log("<color=#4682b4>通常用WWWキャッシュ 削除 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
					wwwManageDict.Remove(m_abVer.bundlePath);
				}
			}
			// assetBundle のロード次へ（待ち構造があるため）
			//	キューは全ファイルから読み込み一括開始だと重く、ゲームに支障があるので分割読み込みの操作をしてるだけ
			StartLoadBundleAsyncNext();
		}

		// Reached only when the load finished or was not Loading on entry.
		return true ;
	}

	/// <summary>
	/// WWWエラー処理.
	/// </summary>
	void onHttpError( int result )
	{
		// A positive result retries: a new download replaces the shared WWW and any
		// dependency-cache entry, and the timer and flags are reset so the next poll watches the
		// new WWW; anything else quits.
		if( 0 < result ) {
			Debug.Log("<color=#4682b4>通信エラー リトライ URL=" + url + "バージョン=" + m_abVer.ver + "</color>\n");

			wwwManageDict[m_abVer.bundlePath].www = WWW.LoadFromCacheOrDownload( url, m_abVer.ver );
			wwwStartTime = Time.time;
			wwwProgress = 0.0f;
			www = wwwManageDict[m_abVer.bundlePath].www;

			loadingState = LoadState.Loading;
			wwwErrorOccured = false;
			if( wwwDependDict.ContainsKey(m_abVer.bundlePath) ) {
				wwwDependDict[m_abVer.bundlePath] = www;
			}
		} else {
			Debug.Log("<color=#4682b4>通信エラー 実機ならアプリ終了</color>\n");
			Application.Quit();
		}
	}

	/// <summary>
	/// キューを加える(普通のロード).
	/// </summary>
	public void ResourceDataQueueAdd()
	{
		// Reads m_abVer for logging, so it must be set before this call.
		if(loadMode == LoadingMode.BundleCacheOnly) {
			Debug.Log("<color=#4682b4>事前ダウンロード用キュー追加 追加前件数=" + bundleDataQueue.Count + " リソース名＝" + resourceName + " バンドルパス＝" + m_abVer.bundlePath + "</color>\n");
			bundleDataQueue.Add(this);
		}else{
			Debug.Log("<color=#4682b4>通常用キュー追加 追加前件数=" + resourceDataQueue.Count + " リソース名＝" + resourceName + " バンドルパス＝" + m_abVer.bundlePath + "</color>\n");
			resourceDataQueue.Add(this);
		}
		Debug.Log("<color=#4682b4>キュー追加後合計件数=" + (resourceDataQueue.Count+bundleDataQueue.Count) + "</color>\n");
		// Starts a download only when this is the sole queued item; e.g. with one already queued
		// the count becomes 2 and this waits for StartLoadBundleAsyncNext.
		if( resourceDataQueue.Count + bundleDataQueue.Count == 1 ) {
			StartLoadBundleAsync();
		}
	}
	
	/// <summary>
	/// 次のロードをスタートする.
	/// </summary>
	public void StartLoadBundleAsyncNext()
	{
		// Removes itself from its own queue, which lets the next head start below.
		if(loadMode == LoadingMode.BundleCacheOnly) {
			if( bundleDataQueue.Contains(this) ) {
				bundleDataQueue.Remove( this );
			}
		}else{
			if( resourceDataQueue.Contains( this ) ) {
				resourceDataQueue.Remove( this );
			}
		}
		Debug.Log("<color=#4682b4>キュー残り個数 事前ダウンロード用" + resourceDataQueue.Count + "個 通常用" + bundleDataQueue.Count + "個</color>\n");
		//	通常用のキューが優先
		if( 0 < resourceDataQueue.Count ) {
			resourceDataQueue[0].StartLoadBundleAsync();
		} else if( 0 < bundleDataQueue.Count ) {
			bundleDataQueue[0].StartLoadBundleAsync();
		} else {
			Debug.Log("<color=#4682b4>処理待ち無し</color>\n");
			//	キューの処理終わり（通常ロードと事前ダウンロード待ちの両方が終わった、もう読み込みは存在しないことを意味する）
			if( 0 < wwwDependDict.Count ) {
				Debug.Log("<color=#4682b4>依存バンドル解放</color>\n");
				dependBundleNameDict = new Dictionary<string, bool>();
				foreach( KeyValuePair<string, WWW> pair in wwwDependDict ) {
					if(pair.Value.assetBundle) {
						pair.Value.assetBundle.Unload(false);
					}
					else
					{
						Debug.LogError("依存バンドル解放済み:" + pair.Value.url);
					}
				}
				wwwDependDict.Clear();
			}
		}
	}
	
	/// <summary>
	/// リソース読込待機コルーチン.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="load_delegate">Load_dlegate.読込完了時に呼ばれるデリゲート</param>
	public IEnumerator LoadResource(Action<ResourceData > load_delegate){
		Debug.Log("<color=#4682b4>リソース読込待機 開始 リソース名=" + resourceName + "</color>\n");

		// A queued bundle load waits here until its turn starts the download.
		while (loadingState == LoadState.None) {
			yield return 0;
		}

		while (!UpdateLoading()) {
			yield return 0;
		}

		// The callback still runs on failure, so callers must check loadingState or obj.
		if (loadingState == LoadState.Failed) {
			Debug.LogError("<color=#4682b4>RL_ERR ロード失敗 リソース名=" + resourceName + "</color>\n");
		}

		if (load_delegate != null) {
			Debug.Log("<color=#4682b4>リソース読込待機 終了 デリゲート呼出 リソース名=" + resourceName + "</color>\n");
			load_delegate(this);
		}else{
			Debug.Log("<color=#4682b4>リソース読込待機 終了 デリゲート無し リソース名=" + resourceName + "</color>\n");
		}


	}

	/// <summary>
	/// loadingリソースが閉じれる待機コルーチン.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="load_delegate">Load_dlegate.読込完了時に呼ばれるデリゲート</param>
	/// <param name="target_obj">Target_obj. デリゲートに引き渡すオブジェクト</param>
	/// <param name="loading_obj">Loading_obj.サンドグラス表示用オブジェクト</param>
	public IEnumerator LoadingResource(Action<GameObject, ResourceData> load_delegate, GameObject target_obj, GameObject loading_obj ){
		//	読込処理開始を待機
		while (loadingState == LoadState.None) {
			yield return 0;
		}

		//	読込中ならアニメを進める
		if (loadingState == LoadState.Loading ) {
			// Already finished loads skip polling; the animation is fed progress each frame and
			// set to 1.0 at the end.
			var l_anim = loading_obj ? loading_obj.GetComponent<LoadingAnimation>() : null;
			while (!UpdateLoading()) {
				if (l_anim != null) l_anim.loadProgress = loadProgress;
				yield return 0;
			}
			if (l_anim != null) l_anim.loadProgress = 1.0f;
		}

		if (loadingState == LoadState.Failed ) {
			Debug.LogError("<color=#4682b4>RL_ERR ロード失敗 リソース名＝" + resourceName + "</color>\n");
		}

		//	対象オブジェクトが消されてたらゲームオーバー
		if (!target_obj && loading_obj) {
			Debug.LogError("<color=#4682b4>RL_ERR load error:target_obj deleted リソース名＝" + resourceName + "</color>\n");
		}

		if(loading_obj){
			// The loading indicator is destroyed before the callback runs.
			GameObject.Destroy(loading_obj);
			loading_obj = null;
		}
		//	デリゲートが指定されていたら、コールバック。
		if( load_delegate != null ) {
			Debug.Log("<color=#4682b4>リソース取得終了 デリゲート呼び出し リソース名＝" + resourceName + "</color>\n");
			load_delegate( target_obj, this );
		}
	}

	/// <summary>
	/// リソースを解放する.
	/// </summary>
	public void UnLoad() {

		// ロード中なら解放しない.
		if (loadingState == LoadState.Loading) {
			return;
		}

		// 読込キューから抹消.
		if( resourceDataQueue.Contains( this ) ) {
			resourceDataQueue.Remove( this );
		}

		// 確保してなければ解放不要.
		if (loadMode == LoadingMode.None) {
			return;
		}

		// Resourcesなら解放しない.
		if (loadMode == LoadingMode.ResourceAsync) {
			return;
		}

		// www未確保なら解放不要.
		if (www == null) {
			return;
		}

		//	依存解決用WWWキャッシュ対象なら解放不要.
		if(assetBundle && !wwwDependDict.ContainsKey(m_abVer.bundlePath)){
			Debug.Log( "アンロードtrue バンドルパス=" + m_abVer.bundlePath );
			assetBundle.Unload( true );
		}

		// WWWを削除
		www = null;
	}
};
