/// <summary>
/// u_Work テーブルの構造体
/// </summary>
public class u_Work{

	public enum State{		//enumで型定義する
		Working = 0,//作業中
		DuringEvent = 10,//休憩イベント中
		AllEnd = 20	//完了済み
	}

	/// <summary>
	/// Player work record id, as sent in u_workId.
	/// </summary>
	public int id;
	public int charaId;
	public int workId;
	public int endTime;
	public int endState;
	public int storyId;
	/// <summary>
	/// Typed as the enum, unlike most state fields here, which are ints.
	/// </summary>
	public State state;
	public bool instructed;

}
