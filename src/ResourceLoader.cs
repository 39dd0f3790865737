/*
 * Keeps one persistent loader that caches ResourceData entries by file name and hands them to
 * callers, either straight from Resources or through coroutines that load asset bundles. Each
 * async entry point first asks ExistLoadedResource whether a finished entry exists. On a miss it
 * works out the main bundle's dependencies from the AssetBundleManifest, starts loads for those
 * not yet finished, then registers the main entry through GetResourceData and starts its
 * coroutine. Dependency bundles are tracked in static dictionaries on ResourceData that all loads
 * share, and the CacheLevel on each entry decides what the clear methods unload.
 */
using UnityEngine;
using System.Collections.Generic;

//リソースデータ
public class ResourceLoader : SingletonMonoBehaviour<ResourceLoader>
{
    //デバッグ用：Bundle未使用フラグ
    public bool debug_bundle_unuse_flag = false;

    //assetBundleFileName , リソースデータ
    public Dictionary<string, ResourceData> resourceDict = new Dictionary<string, ResourceData>();

    //ロード中オブジェクト
    private List<GameObject> LoadingObject = new List<GameObject>();

    /// <summary>
    /// Runs before any loading: it keeps a single surviving instance across scene loads and caches
    /// the loading-indicator prefabs that the target-object overload of LoadResourceAsync
    /// instantiates from index 0.
    /// </summary>
    void Awake()
    {
        // Any copy other than the singleton instance destroys its whole GameObject and returns
        // before adding anything to LoadingObject.
        if (this != instance) {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad( this.gameObject );

        //ロード中オブジェクトのロード
        LoadingObject.Add( LoadResource("Loading0001", CacheLevel.MostImportant) as GameObject );
        // Both prefabs go through the synchronous LoadResource with MostImportant level; only
        // LoadingObject[0] is instantiated in this class.
        LoadingObject.Add( LoadResource("LoadingBar0001", CacheLevel.MostImportant) as GameObject );
    }

	// Update is called once per frame
	void Update () {
	
	}

    //リソースを削除
    public void ResourceClear()
    {
        //リソースのアンロード
        foreach (ResourceData rd in resourceDict.Values) {
            // Each entry is unloaded before the dictionary forgets it, so no loaded data is left
            // without an owner.
            rd.UnLoad();
        }

        resourceDict.Clear();

        //不要なAssetのアンロード
        Resources.UnloadUnusedAssets ();
    }

    //リソースが指定レベル以下の物を削除
    public void ResourceClear(CacheLevel c_lv)
    {
        // Keys are collected first and removed afterwards because removing from a Dictionary while
        // enumerating it throws InvalidOperationException.
        List<string> delete_list = new List<string>();
        //削除対象のリソースを探す
        foreach (KeyValuePair<string,ResourceData> kvp in resourceDict) {
            // Compares the enum by underlying value, so every entry whose CacheLevel is greater
            // than or equal to c_lv is unloaded; the declaration order of CacheLevel decides which
            // entries survive.
            if (kvp.Value.cacheLevel >= c_lv) {
                kvp.Value.UnLoad();
                delete_list.Add( kvp.Key );
            }
        }

        //削除対象のリソースを削除
        foreach (string n in delete_list) {
            resourceDict.Remove( n );
        }

        //不要なAsset削除
        Resources.UnloadUnusedAssets ();
    }

    //指定のリソースのキャッシュレベル変更
    public bool SetResourceLevel(string file_name, CacheLevel c_lv)
    {
        // An unknown name is reported with false and no entry is created for it.
        if (resourceDict.ContainsKey(file_name) == false) {
            return false;
        }

        resourceDict[file_name].cacheLevel = c_lv;
        return true;
    }

    //指定のリソースレベル以上のものを変更
    public void ChangeSetResourceLevel(CacheLevel before_lv, CacheLevel after_lv)
    {
        // Only entries exactly equal to before_lv change; writing a field on the value does not
        // touch the keys, so changing it during enumeration is allowed.
        foreach ( KeyValuePair<string, ResourceData> kvp in resourceDict) {
            if ( kvp.Value.cacheLevel == before_lv) {
                kvp.Value.cacheLevel = after_lv;
            }
        }
    }

    //リソースデータ取得
    ResourceData GetResourceData(string file_name, LoadingMode load_mode, CacheLevel c_lv = CacheLevel.Normal)
    {
        // On a miss a new entry is built with the given mode and level; on a hit the existing
        // entry is returned and load_mode and c_lv are ignored, e.g. a name first loaded as Normal
        // stays Normal even when asked for MostImportant.
        if(resourceDict.ContainsKey(file_name) == false) {
            Debug.Log( "<color=#4682b4>リクエスト済み同一リソース無し リソース名="+file_name+"</color>\n" );
            //辞書に登録
            resourceDict.Add(file_name , new ResourceData(file_name, load_mode, c_lv));
        }else{
            Debug.Log( "<color=#4682b4>リクエスト済みの同一リソースあり リソース名="+file_name+"</color>\n" );
        }

        return resourceDict[file_name];
    }

    //本体＆依存バンドルロード ＆ 本体リソース読み ＆ 該当関数ロード（引数に本体Object）
    public void LoadResourceAsync(string file_name, System.Action<ResourceData> load_delegate, CacheLevel c_lv = CacheLevel.Normal)
    {
        //すでにあるならすぐ該当処理を呼ぶ
        if( ExistLoadedResource(file_name) ==  true) { //すでにロード済み　すぐ該当処理を呼ぶ
            Debug.Log( "<color=#4682b4>受付 バンドル優先 リソースキャッシュあり 終了 コールバック呼出 リソース名="+file_name+"</color>\n" );
            // The callback runs synchronously, before this method returns.
            load_delegate(resourceDict[file_name]);
            return;
        }
        Debug.Log( "<color=#4682b4>受付 バンドル優先 リソースキャッシュ無し リソース名="+file_name+"</color>\n" );

        //リソース本体のバンドル名を取得
        List<m_AbVer> dependAbverList = new List<m_AbVer>();

        //「バンドル依存チェック」
        if(debug_bundle_unuse_flag == false) {
            // Dependency lookup is skipped entirely when debug_bundle_unuse_flag is set.
            dependAbverList = GetDependMAbVerList( file_name );
            //依存するバンドルあり
            if(dependAbverList.Count > 0) {
                CollectDependencies( dependAbverList );
            }
        }
        
        //リソース本体をロード登録
        Debug.Log( "<color=#4682b4>本体ロード登録 リソース名="+file_name+"</color>\n" );
		// If an earlier entry exists but is unfinished or failed, GetResourceData returns that
		// same entry and its LoadResource coroutine is started again on it.
		ResourceData rd = GetResourceData(file_name, LoadingMode.AutoAsync, c_lv);
		StartCoroutine( rd.LoadResource(load_delegate) );
    }

    //本体＆依存バンドルロード ＆ 本体リソース読み ＆ 該当関数ロード（引数に本体Object）
    public void LoadResourceAsync(string file_name, System.Action<GameObject, ResourceData> load_delegate, GameObject target_obj, CacheLevel c_lv = CacheLevel.Normal)
    {
        // Unity's bool conversion is false for null and for destroyed objects alike; in both cases
        // nothing is loaded and the delegate is never called.
        if(!target_obj) {
            return;
        }

        //ロード中オブジェクトを作成
        GameObject loadingObject = Instantiate(LoadingObject[0]) as GameObject;
        loadingObject.name="LoadingObj";
        // The indicator is parented under target_obj before the cache is checked, so on a cache
        // hit it is created and destroyed in the same call.
        NguiSupport.SetParent( loadingObject,target_obj.transform );

        //すでにあるならすぐ該当処理を呼ぶ
        if( ExistLoadedResource(file_name) ==  true) { 
            Debug.Log( "<color=#4682b4>受付 バンドル優先（アニメ付） リソースキャッシュあり チェックして終了 コールバック呼出 リソース名="+file_name+"</color>\n" );
            if(!target_obj && loadingObject) {
                Debug.LogError(
                    "<color=#4682b4>RL_ERR load error:target_obj deleted リソース名＝"+file_name+"</color>\n" );
            }
            if(loadingObject != null) {
                Destroy( loadingObject );
                loadingObject = null;
            }
            load_delegate(target_obj, resourceDict[file_name]);
            return;
        }
        Debug.Log( "<color=#4682b4>受付 バンドル優先（アニメ付） リソースキャッシュ無し リソース名="+file_name+"</color>\n" );

        //リソース本体のバンドル名を取得
        List<m_AbVer> dependAbverList = new List<m_AbVer>();

        //「バンドル依存チェック」
        if(debug_bundle_unuse_flag == false) {
            dependAbverList = GetDependMAbVerList( file_name );
            //依存するバンドルあり
            if(dependAbverList.Count > 0) {
                CollectDependencies( dependAbverList );
            }
        }
        
        //リソース本体をロード登録
        Debug.Log( "<color=#4682b4>本体ロード登録 リソース名="+file_name+"</color>\n" );
		ResourceData rd = GetResourceData(file_name, LoadingMode.AutoAsync, c_lv);
		// The coroutine receives the indicator along with target_obj, so removing it after a load
		// is left to ResourceData.LoadingResource.
		StartCoroutine( rd.LoadingResource(load_delegate, target_obj, loadingObject) );
    }

    //メモリ圧迫対策
    //本体＆依存バンドルファイルを先読みするが、本体リソースは読み込まない
    //デリゲートを指定せず、キャッシュレベルによって開放動作を変更可能
    public void LoadResourceRequestAsync(string file_name, CacheLevel c_lv = CacheLevel.Normal)
    {
        //すでにあるなら何もしない
        if( ExistLoadedResource(file_name) ==  true) {
            // Prefetch only: with no delegate, a cached entry needs no further work.
            Debug.Log( "<color=#4682b4>受付 リソースキャッシュ用 リソースキャッシュあり 終了 リソース名="+file_name+"</color>\n" );
            return;
        }
        Debug.Log( "<color=#4682b4>受付 リソースキャッシュ用 リソースキャッシュキャッシュ無し リソース名="+file_name+"</color>\n" );

        //リソース本体のバンドル名を取得
        List<m_AbVer> dependAbverList = new List<m_AbVer>();

        //「バンドル依存チェック」
        if(debug_bundle_unuse_flag == false) {
            dependAbverList = GetDependMAbVerList( file_name );
            //依存するバンドルあり
            if(dependAbverList.Count > 0) {
                CollectDependencies( dependAbverList );
            }
        }
        
        //リソース本体をロード登録
        Debug.Log( "<color=#4682b4>本体ロード登録 リソース名="+file_name+"</color>\n" );
		ResourceData rd = GetResourceData(file_name, LoadingMode.AutoAsync, c_lv);
		// The null delegate means nothing is notified when this load completes.
		StartCoroutine( rd.LoadResource(null) );
    }

	//Resoucesからリソース本体を同期読み込む。デリゲートあり。
	public void LoadResource(string file_name, System.Action<ResourceData> load_delegate, CacheLevel c_lv = CacheLevel.Normal)
    {
        Debug.Log( "<color=#4682b4>受付 Resourcesから同期読み リソース名="+file_name+"</color>\n" );
		// The entry is registered with LoadingMode.Resource, but the delegate is still run from a
		// coroutine rather than before this method returns.
		ResourceData rd = GetResourceData(file_name, LoadingMode.Resource, c_lv);
		StartCoroutine( rd.LoadResource(load_delegate) );
    }

    //Resoucesからリソース本体を同期読み込む。戻り値。
    public Object LoadResource(string file_name, CacheLevel c_lv = CacheLevel.Normal)
    {
        Debug.Log( "<color=#4682b4>受付 Resourcesから同期読み（戻り値） リソース名="+file_name+"</color>\n" );
        // No coroutine is started, so the result is whatever rd.obj holds right after
        // GetResourceData; on a cache hit that is the existing entry's object even if it was
        // registered for async loading.
        ResourceData rd = GetResourceData(file_name, LoadingMode.Resource, c_lv);
        return rd.obj;
    }

    /// <summary>
    /// The ResourceData built here is not added to resourceDict, so every call starts a fresh load
    /// and nothing is cached by name.
    /// </summary>
    public void BundleCahce( m_AbVer m_abver , System.Action<ResourceData> load_delegate) {
        Debug.Log( "<color=#4682b4>受付 事前ダウンロード バンドルパス="+m_abver.bundlePath+"</color>\n" );

        //アセットバンドルデータの作成        
        ResourceData rd = new ResourceData( m_abver );
        StartCoroutine( rd.LoadResource(load_delegate) );
    }

    //リソースが成功ステータスかつwww失敗してない場合true
    bool ExistLoadedResource(string file_name)
    {
        // All three must hold; an entry still loading or one with a WWW error counts as not
        // loaded, so callers start another load.
        if(resourceDict.ContainsKey(file_name) == true
            && resourceDict[file_name].loadingState == ResourceData.LoadState.Success
            && resourceDict[file_name].wwwErrorOccured == false
          ) {
            return true;
        }
        return false;
    }

    //依存バンドルリストを返す
    List<m_AbVer> GetDependMAbVerList( string file_name ) {
        Debug.Log( "<color=#4682b4>依存バンドル 検索開始 元リソース名="+file_name+"</color>\n" );
        // A null bundlePath means the name is not bundled and gets no dependencies.
        string bundlePath = KotodamaDataManager.getAbVer( file_name ).bundlePath;

        //バンドル登録されてない場合
        if( bundlePath == null ) {
            Debug.Log( "<color=#4682b4>バンドル未登録 リソース名="+file_name+"</color>\n" );
            return new List<m_AbVer>();
        }


        //マニフェストの取得  
        AssetBundleManifest manifest = ABManifest.instance.manifest;

        //依存バンドルのバンドル名Dictionaryを作成。最初に本体バンドル名を登録。
        Dictionary<string,bool> bundlePathDict = null;
        // The main bundle is seeded into the dictionary so the recursion never adds it again if a
        // dependency leads back to it, and is removed afterwards; e.g. A needing B and C, with B
        // needing C, gives {A,B,C} and then [B,C].
        bundlePathDict = new Dictionary<string, bool>(){{bundlePath,false}};
        bundlePathDict = GetDependBundlePathDict( bundlePath,manifest,bundlePathDict );
        //本体を消しておく
        bundlePathDict.Remove(bundlePath);

        //依存バンドルパスをListに登録
        List<string> dependBundles = new List<string>(bundlePathDict.Keys);

        //依存バンドルから、m_AbVerを探す
        List<m_AbVer>  dependMab = new List<m_AbVer>();
        foreach(string dependBundle in dependBundles) {
            // Each dependency path is mapped back to its m_AbVer, in the order the dictionary
            // returns its keys.
            dependMab.Add( KotodamaDataManager.getAbVerByBundlePath( dependBundle ) );
        }

        Debug.Log( "<color=#4682b4>依存バンドル 検索終了 元リソース名="+file_name+" 元バンドルパス="+bundlePath+" 先バンドルパス="+LitJson.JsonMapper.ToJson(dependBundles)+"</color>\n" );
        return dependMab;
    }

    //依存バンドルのリストを再帰的に作成して返す
    Dictionary<string, bool> GetDependBundlePathDict(string bundlePath,AssetBundleManifest manifest,Dictionary<string, bool> bundlePathDict ){
        //依存バンドルのバンドルパスを取得
        string[] dependBundles = manifest.GetAllDependencies(bundlePath);

        //依存先が無ければ終了
        if( dependBundles.GetLength(0) == 0 ) {
            // A bundle with no dependencies ends this branch of the recursion.
            Debug.Log( "<color=#4682b4>依存バンドル再帰検索 終了 依存先無し 元バンドルパス="+bundlePath+"</color>\n" );
            return bundlePathDict;
        }

        //依存先があるならチェックして終配列に登録。次を再帰的に探す
        foreach(string dependBundle in dependBundles) {
            //まだ登録されていない
            if(!bundlePathDict.ContainsKey(dependBundle)) {
                Debug.Log( "<color=#4682b4>依存バンドル再帰検索 依存先あり 依存先リストへ追加 元バンドルパス="+bundlePath+" 先バンドルパス="+dependBundle+"</color>\n" );
                // The path is added before recursing into it, so a cycle between bundles ends
                // instead of recursing forever; the bool value is not read here.
                bundlePathDict.Add(dependBundle, false);
                bundlePathDict = GetDependBundlePathDict(dependBundle,manifest , bundlePathDict);
            }
            else {
                Debug.Log( "<color=#4682b4>依存バンドル再帰検索 依存先あり 依存先リストへ既に追加済み 元バンドルパス="+bundlePath+" 先バンドルパス="+dependBundle+"</color>\n" );
            }
        }

        Debug.Log( "<color=#4682b4>依存バンドル再帰検索 終了 依存先あり 元バンドルパス="+bundlePath+" 先バンドルパス="+LitJson.JsonMapper.ToJson(bundlePathDict)+"</color>\n" );
        return bundlePathDict;
    }

    //依存バンドルをロードする
    void CollectDependencies( List<m_AbVer> m_abVerList) {
        // Finished bundles without an error are skipped; bundles still in progress or failed are
        // started again.
        foreach (m_AbVer m_abVer in m_abVerList) {
            //すでに読み込みが終わってるならスキップ
            if(ResourceData.wwwDependDict.ContainsKey( m_abVer.bundlePath ) && ResourceData.wwwDependDict[ m_abVer.bundlePath ].isDone==true  && string.IsNullOrEmpty( ResourceData.wwwDependDict[ m_abVer.bundlePath ].error ) ) {
                Debug.Log( "<color=#4682b4>依存バンドルロード登録 既にロード済み 先バンドルパス="+m_abVer.bundlePath+"</color>\n" );
                continue;
            }
            Debug.Log( "<color=#4682b4>依存バンドルロード登録 開始 先バンドルパス="+m_abVer.bundlePath+"</color>\n" );

            //依存バンドル名の登録
            if(!ResourceData.dependBundleNameDict.ContainsKey(m_abVer.bundlePath)) {
                // Registers the path once in the shared static dictionary.
                ResourceData.dependBundleNameDict.Add(m_abVer.bundlePath , false);
            }
            // The dependency's ResourceData is not kept in resourceDict; only the static
            // dictionaries on ResourceData track it.
            ResourceData rd = new ResourceData(m_abVer, false);
            StartCoroutine( rd.LoadResource(null) );
        }
    }

    //未ダウンロードのリソースカウント
    public int CountNotCachedBundleNum() {
        //バンドルリストを作成
        Dictionary < string , m_AbVer > m_AbVerList = KotodamaDataManager.getBAbVerDict();
        //未ダウンロードバンドルの数をカウント
        int count = 0;

        //バンドルをチェック
        foreach (m_AbVer bundle in m_AbVerList.Values) {
            //ダウンロードチェック
            if(!Caching.IsVersionCached( bundle.bundleUrl ,bundle.ver ) ) {
                // A bundle counts as missing when Caching has no copy of its URL at that exact
                // version.
                count++;
            }
        }
        return count;
    }
}
