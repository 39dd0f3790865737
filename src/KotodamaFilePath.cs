/// <summary>
/// "data" フォルダ下のファイル名
/// </summary>
public static class KotodamaFilePath
{
	/// <summary>
	/// Each value is a bare name with no folder or extension.
	/// </summary>
	public const string MST_TIME = "mstTime";
	public const string CARD_OPTION = "cardOption";
	public const string OPTION = "option";
}
