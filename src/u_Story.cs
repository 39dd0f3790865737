/// <summary>
/// u_Story テーブルの構造体
/// </summary>
public class u_Story {

	public int storyId;
	/// <summary>
	/// Times after which the story can be shown, read and was cleared.
	/// </summary>
	public int showableTime;
	public int readableTime;
	public int clearedTime;
}
