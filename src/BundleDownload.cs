/*
 * Queues asset bundle download jobs on a singleton that survives scene loads, and drives them from
 * its per-frame Update. DownloadRequest builds a DownloadWork, which on construction collects the
 * uncached bundles of the requested download types, and sets IsRequest so Update starts polling.
 * Each frame, Update starts any job it reaches that has not started yet. The first active job then
 * sends one bundle request, so jobs move forward one after another in request order. A job counts
 * finished bundles through a callback and goes inactive once all have arrived, after which callers
 * see IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アセットバンドルを事前にダウンロードするマネージャー
/// </summary>
public class BundleDownload : SingletonMonoBehaviour<BundleDownload> {

	/// <summary>起動時１回目に使用</summary>
	public const int FIRST_DOWN_LOAD = 1;
	/// <summary>ユーザー作成時に使用</summary>
	public const int USER_CREATE_DOWN_LOAD = 2;
	/// <summary>リソース更新時に使用</summary>
	public const int UPDATE_DOWN_LOAD = 3;
	/// <summary>リクエストの開始フラグ</summary>
	public bool IsRequest;
	/// <summary>ダウンロードのリストは複数処理可能</summary>
	private List<DownloadWork> dlWorkList = new List<DownloadWork>();

	/// <summary>
	/// ダウンロードの一時待機
	/// </summary>
	public void WaitDownLoad(){
		// Clearing the flag only makes Update return early; queued jobs and bundle requests
		// already sent are kept.
		IsRequest = false;
	}

	public void ReStartDownLoad(){
		IsRequest = true;
	}

	/// <summary>
	/// ダウンロードを止めて破棄する (次に使うときは作り直される)
	/// </summary>
	public void StonDestroy(){
		IsRequest = false;
		Destroy(this.gameObject);
	}
	/// <summary>
	/// アセットバンドルのダウンロード処理をリクエストする
	/// </summary>
	/// <returns>ダウンロードのインスタンス</returns>
	public DownloadWork DownloadRequest(int req_no, List<m_AbVer.DlType> dl_type_list) {
		// Jobs are appended and never removed, so a later request with the same number sits behind
		// the earlier one in GetDlWork's search.
		IsRequest = true;
		DownloadWork work = new DownloadWork(req_no, dl_type_list);
		dlWorkList.Add(work);
		return work;

	}

	/// <summary>
	/// DownloadWork
	/// </summary>
	/// <returns>ダウンロードのインスタンス</returns>
	public DownloadWork GetDlWork(int req_no) {
		// Linear search in request order; returns the earliest job with this number, or null when
		// none was requested.
		foreach(DownloadWork work in dlWorkList){
			if(work.requestNo == req_no){
				return work;
			}
		}
		return null;
	}

	/// <summary>
	/// FrameWorkのUpdate
	/// </summary>
	private void Update () {
		if(IsRequest == false){
			return;
		}
		// The return after updating the first active job means a later job is not started until
		// every earlier job has ended.
		foreach(DownloadWork work in dlWorkList){
			if(work.IsStart == false){
				work.DownloadStart();
			}
			if(work.IsActive){
				work.Update();
				return;
			}
		}
		// Reached only when no job is active (all ended, or the list is empty), which stops
		// polling until the next request.
		IsRequest = false;
	}

	private void Awake()
	{
		// Only the instance the singleton base reports is kept; any other copy destroys its whole
		// GameObject.
		if(this != SingletonMonoBehaviour<BundleDownload>.instance ){
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// ダウンロード処理管理クラス
	/// </summary>
	public class DownloadWork {
		
		/// <summary>
		/// リクエスト番号:FIRST_DOWN_LOAD, USER_CREATE_DOWN_LOAD, UPDATE_DOWN_LOAD
		/// </summary>
		public int requestNo;
		/// <summary>
		/// 完了しているバインド数
		/// </summary>
		public int dlNum {
			get ;private set;
		}
		/// <summary>
		/// 最大のバインド数
		/// </summary>
		public int dlMax {
			get ;private set;
		}
		/// <summary>
		/// 開始フラグ
		/// </summary>
		public bool IsStart {
			get ;private set;
		}
		/// <summary>
		/// 処理中かどうか
		/// </summary>
		public bool IsActive {
			get ;private set;
		}
		
		/// <summary>
		/// 全ての処理が完了かどうか
		/// </summary>
		public bool IsEnd {
			get {
				if(IsStart == false){
					return false;
				}
				if(IsActive)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// アセットバンドルのダウンロードリスト
		/// </summary>
		public List<m_AbVer> abList = new List<m_AbVer>();
		//========================================================================
		
		/// <summary>
		/// 生成
		/// </summary>
		public DownloadWork(int req_no, List<m_AbVer.DlType> dl_type_list){
			// The constructor reads the m_AbVer master at once, so master data must be loaded
			// before DownloadRequest is called.
			this.requestNo = req_no;
			this.IsStart = false;
			this.IsActive = false;
			
			// 合計数とダウンロードリストの作成
			dlNum = 0;
			dlMax = 0;
			List<string> bundle_path_list = new List<string>();
			foreach (m_AbVer item in KotodamaDataManager.getMst<m_AbVer>()){
				if(dl_type_list.Contains((m_AbVer.DlType)item.dlType) == false){
					continue;
				}
				// Only the first row for each bundlePath is considered. If rows A v1 (cached) and
				// A v2 both match, nothing is queued for A, because the second row is skipped.
				if(bundle_path_list.Contains(item.bundlePath) == true){
					continue;
				}
				bundle_path_list.Add(item.bundlePath);
				// Only bundles whose URL and version are missing from Unity's cache are queued, so
				// dlMax counts pending downloads, not matching rows.
				if(Caching.IsVersionCached(item.bundleUrl, item.ver) == false){
					abList.Add(item);
					dlMax++;
				}
			}
			
			// With nothing to fetch, the job is finished from the start: IsEnd is true and
			// DownloadStart does nothing.
			if(dlMax == 0)
			{
				this.IsStart = true;
				this.IsActive = false;
			}
		}
		
		/// <summary>
		/// ダウンロードを開始します
		/// </summary>
		public void DownloadStart() {
			if(IsStart){
				return;
			}
			IsActive = true;
			IsStart = true;
		}
		
		/// <summary>
		/// ResourceLoader calls this once per finished bundle. The log shows the count before the
		/// increment. The data is unloaded at once because only the cache is being filled.
		/// </summary>
		private void AssetLoadDelegate(ResourceData resData) 
		{
			Debug.Log("requestNo=" + requestNo + "/bundle Loaded " + dlNum + "/" + dlMax );
			dlNum ++;
			resData.UnLoad();
			
			// Example: with dlMax 5, the job stays active until the fifth callback.
			if(dlNum != dlMax)
			{
				return;
			}
			IsActive = false;
		}
		
		/// <summary>内部利用：ロードアニメーション</summary>
		private LoadingAnimation loadAnim;
		
		/// <summary>
		/// ローディングアニメーションをセットする
		/// </summary>
		public void SetLoadingAnimation(LoadingAnimation load_anim){
			this.loadAnim = load_anim;
		}
		
		/// <summary>
		/// 毎フレーム実行される処理、1つ処理したら終了
		/// </summary>
		public void Update() {
			// One request is sent per frame without waiting for its callback, so several can be
			// pending at once. Once abList is empty, frames only refresh progress.
			if(IsActive == false)
			{
				return;
			}
			if(abList.Count > 0)
			{
				SingletonMonoBehaviour<ResourceLoader>.instance.BundleCahce(
					abList[0],
					(resData)=>AssetLoadDelegate(resData)
				);
				abList.RemoveAt(0);
			}
			// 安全設計
			if(!loadAnim){
				return;
			}
			// Example: 3 of 12 done gives 0.25. dlMax is never 0 here, because such a job never
			// becomes active.
			loadAnim.loadProgress = (float)dlNum / (float)dlMax;
		}
	}
}
