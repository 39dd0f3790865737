/*
 * Runs the start-up screen's visuals for InitializeMain: the logo, then a terms-of-use page if
 * needed, then a loading animation. Update moves from the logo to the terms check when the logo
 * sequence finishes. It records acceptance when the web viewer closes. IsActive stays true through
 * both stages, so callers can wait on it.
 */
using UnityEngine;
using Ionic.Zlib;
using System.Security.Cryptography;
using Kotodama;

public class InitializeGameObject : MonoBehaviour {

	// =======================================
	// GameObject
	// =======================================
	public SequenceAnimatorController logoGameObject;
	public KotodamaWebViewer webViewer;
	public LoadingAnimation loadingAnim;
	[HideInInspector]
	public bool IsDownload;
	public SystemWindowController systemWindowCtrl;

	#region // 表示開始/終了フラグ

	/// <summary>ロゴアクティブ</summary>
	private bool isLogoActive;
	/// <summary>利用規約アクティブ</summary>
	private bool isAreementActive;
	/// <summary>利用規約のチェック</summary>
	private AreementCheck areementCheck;

	/// <summary>
	/// まだ読み込み中かどうか
	/// </summary>
	public bool IsActive{
		get{
			if(isLogoActive)
			{
				return true;
			}
			if(isAreementActive)
			{
				return true;
			}
			return false;
		}
	}
	#endregion

	private void Awake()
	{
		// Stays hidden until StartLoadAnim is called.
		loadingAnim.gameObject.SetActive(false);
	}

	private void Update()
	{
		// The return defers the terms check to the next frame.
		if(isLogoActive && logoGameObject.IsWaitCheck){
			isLogoActive = false;
			OpenAreement();
			return;
		}
		// Closing the viewer counts as agreeing, and the new version is saved.
		if(isAreementActive && !webViewer.IsActive){
			Commitreement();
		}
	}

	#region // ロゴ終了のタイミングを制御
	/// <summary>
	/// ロゴを表示する
	/// ※スキップフラグにより、すでに起動していた場合はスキップする
	/// </summary>
	public void LogoStart(bool skip_flag){
		isLogoActive = true;
		logoGameObject.IsSkip = skip_flag;
		logoGameObject.gameObject.SetActive(true);
	}

	/// <summary>
	/// ロゴをスキップする
	/// </summary>
	public void LogoSkip(){
		logoGameObject.IsSkip = true;
	}
	#endregion

	#region // ダウンロードの開始
	/// <summary>
	/// ダウンロードのためアニメーションを開始する
	/// </summary>
	public LoadingAnimation StartLoadAnim(){
		loadingAnim.gameObject.SetActive(true);
		return loadingAnim;
	}
	#endregion

	/// <summary>
	/// 利用規約のバージョン
	/// </summary>
	private int AreementCheckVersion{
		get{
			return KotodamaDataManager.m_general.legalVer;
		}
	}

	#region 利用規約
	/// <summary>
	/// 利用規約画面を開く
	/// </summary>
	private void OpenAreement()
	{
		// The stored version is compared with legalVer. When they are equal, the page is skipped
		// and IsActive drops right after the logo. Example: stored 2, current 3 shows the page and
		// saves 3 after it closes.
		areementCheck = KotodamaFileManager.readEncFile<AreementCheck>("data", "AreementCheck");
		if(areementCheck != null && areementCheck.version == AreementCheckVersion)
		{
			return;
		}
		if(areementCheck == null)
		{
			areementCheck = new AreementCheck();
		}
		isAreementActive = true;
		areementCheck.version = AreementCheckVersion;
		webViewer.OpenaAreement();
	}
	
	/// <summary>
	/// 利用規約画面の同意
	/// </summary>
	private void Commitreement()
	{
		// The guard makes the file be written once per display.
		if(isAreementActive)
		{
			isAreementActive = false;
			KotodamaFileManager.writeEncFile(areementCheck, "data", "AreementCheck");
		}
	}
	#endregion

	/// <summary>
	/// 利用規約のチェッククラス
	/// </summary>
	private class AreementCheck {
		public int version;
	}
}
