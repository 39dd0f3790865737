/// <summary>
/// Application.persistentDataPath 下のファイル入出力 (暗号化ファイルは共通鍵)
/// </summary>
public static class KotodamaFileManager
{
	/// <summary>
	/// KEY and IV are passed with every encrypted read and write, so a file written by writeEncFile
	/// can be read by readEncFile only with this same pair.
	/// </summary>
	private const string KEY = "COMMON_KEY_PLACEHOLDER";
	private const string IV = "COMMON_IV_PLACEHOLDER";

	/// <summary>
	/// Every method forwards to CommonFileManager with the same directory and file name. Only the
	/// encrypted pair adds arguments.
	/// </summary>
	public static bool fileExists(string dir, string fileName) { return CommonFileManager.fileExists(dir, fileName); }
	public static bool dirExists(string dir) { return CommonFileManager.dirExists(dir); }
	public static void delDir(string dir) { CommonFileManager.delDir(dir); }

	public static void writeTextFile(string text, string dir, string fileName) { CommonFileManager.writeTextFile(text, dir, fileName); }
	public static string readTextFile(string dir, string fileName) { return CommonFileManager.readTextFile(dir, fileName); }

	public static void writeBinFile(byte[] binData, string dir, string fileName) { CommonFileManager.writeBinFile(binData, dir, fileName); }
	public static byte[] readBinFile(string dir, string fileName) { return CommonFileManager.readBinFile(dir, fileName); }

	public static void writeEncFile(object objData, string dir, string fileName) { CommonFileManager.writeEncFile(objData, dir, fileName, KEY, IV); }
	public static T readEncFile<T>(string dir, string fileName) { return CommonFileManager.readEncFile<T>(dir, fileName, KEY, IV); }
}
