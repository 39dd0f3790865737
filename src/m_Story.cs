/// <summary>
/// m_Story テーブルの構造体
/// </summary>
public class m_Story {
	public int id;
	/// <summary>
	/// A StoryKind number: 1 Main, 2 Sub, 3 Event.
	/// </summary>
	public int kind;
	public int charaId;
	public int storyNo;
	public int partNo;
	public int scriptId;
	public int textId;
	public int enable;
	/// <summary>
	/// The four need fields name a story id, an audition id and two levels.
	/// </summary>
	public int needStoryId;
	public int needAuditionId;
	public int needCharaLv;
	public int needRelashipLv;
	public int exPointKind;
	public int exPointVol;
}
