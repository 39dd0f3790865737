/// <summary>
/// m_SerifChara テーブルの構造体
/// </summary>
public class m_SerifChara {
	public int directionId;
	public int charaId;
	/// <summary>
	/// Voice files, motion scripts and motion ids come in numbered pairs, 1 and 2.
	/// </summary>
	public string voiceFile1;
	public string voiceFile2;
	public string motionScript1;
	public string motionScript2;
	public int motionId1;
	public int motionId2;
	public int coordiId;
}
