/*
 * Downloads the asset bundle manifest once per app run through a persistent singleton and hands
 * control back to KotodamaVersionUp. load starts the ieLoad coroutine. Every exit of that
 * coroutine calls onFinishLoadManifest, including the no-version case and a download error, and
 * manifest stays null when nothing was loaded.
 */
using UnityEngine;
using System.Collections;

public class ABManifest : SingletonMonoBehaviour<ABManifest> {
	public AssetBundleManifest manifest;               // マニフェスト

	//=============================
	// MonoBehaviourメソッド
	//============================
	void Awake () {
		// Keeps only the first registered instance, so reloading a scene cannot create a second
		// downloader.
		if (this != ABManifest.instance) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
	}

    //=============================
    // 公開処理
    //=============================
    public void load()
    {
        Debug.Log("初期通信 マニフェスト取得開始");
        this.StartCoroutine("ieLoad");
    }
    
    //=============================
    // コルーチン
    //=============================
	IEnumerator ieLoad() {
        string bundleName = "os" + 1.ToString();
        m_AbVer abVer = KotodamaDataManager.getAbVerByBundlePath(bundleName);

		if ( abVer.ver == 0 ) {
			// マニフェストが無いなら、空のままコールバック呼出し
			KotodamaVersionUp.onFinishLoadManifest ();
			yield break;
		}

		// Caching systemのロード完了やダウンロード失敗を調べるための変数が用意されています
		Caching.maximumAvailableDiskSpace = 1024 * 1024 * 1024;
		while (!Caching.ready) {
			yield return null;
		}
		// LoadFromCacheOrDownload() でダウンロードとキャッシュへの格納
		// バージョン番号付きでAssetBundleをダウンロード 
		WWW www = WWW.LoadFromCacheOrDownload(abVer.bundleUrl, abVer.ver);
		yield return www;
		if (www.error != null) {
			Debug.LogError("WWW download had an error:" + www.error);
			KotodamaVersionUp.onFinishLoadManifest ();
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		// manifestをアプリ起動時に一度ダウンロードする
		manifest = bundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
		// Unload(false) frees the bundle's data while the manifest object already loaded from it
		// stays usable.
		www.assetBundle.Unload(false);
        KotodamaVersionUp.onFinishLoadManifest();
	}
}
