/// <summary>
/// m_AbVer テーブルの構造体
/// 　m_AbVer は abプロジェクトの AssetTable と対応している
/// </summary>

using System.IO;

public class m_AbVer
{
	/// <summary>
	/// いつダウンロードするか
	/// </summary>
	public enum DlType
	{
		First = 1,
		AfterUserRegist = 2,
		AsRequired = 10,
		Manifest = 99,
	}

	/// <summary>
	/// いかにして扱うか
	/// </summary>
	public enum ReadType
	{
		/// <summary>
		/// CachedAssetBundle or UnityWebRequest
		/// </summary>
		CacheOrDownload = 1,

		/// <summary>
		/// AssetBundle.CreateFromFile
		/// </summary>
		CreateFromFile,
	}

	/// <summary>
	/// Assetパス
	/// </summary>
	public string assetPath;

	/// <summary>
	/// Assetファイル名
	/// </summary>
	public string assetFileName {
		get {
			// Returns the part after the last directory separator, so a path without a folder
			// returns itself.
			return Path.GetFileName( assetPath );
		}
	}

	/// <summary>
	/// AssetBundleパス
	/// </summary>
	public string bundlePath;

	/// <summary>
	/// dl元URL
	/// </summary>
	public string bundleUrl {
		get {
			// bundlePath is appended directly after "os1/", so it should not start with a
			// separator.
			return KotodamaSetting.abUrlBase + "os1/" + bundlePath;
		}
	}

	/// <summary>
	/// dl種別
	/// </summary>
	public int dlType;

	/// <summary>
	/// 取得種別
	/// </summary>
	public int readType;

	/// <summary>
	/// ダウンロードバージョン
	/// </summary>
	public int ver;

}
