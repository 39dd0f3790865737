/// <summary>
/// 接続先設定 (DebugAccessSetting が data/domain, data/abDomain, data/env に保存した値)
/// </summary>
public static class KotodamaSetting
{
	/// <summary>バトル結果</summary>
	public enum BattleResult
	{
		Win,
		Lose,
	}

	public static string domain = KotodamaFileManager.readTextFile("data", "domain").Trim();
	public static string abDomain = KotodamaFileManager.readTextFile("data", "abDomain").Trim();
	public static string env = KotodamaFileManager.readTextFile("data", "env").Trim();

	/// <summary>APIのURL基点 (後ろに "grp_Name" を付ける)</summary>
	public static string urlBase { get { return "http://" + domain + "/" + env + "/"; } }

	/// <summary>AssetBundleのURL基点</summary>
	public static string abUrlBase { get { return "http://" + abDomain + "/" + env + "/"; } }
}
