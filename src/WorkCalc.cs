/// <summary>
/// お仕事の状態計算
/// </summary>
public static class WorkCalc
{
	public enum State
	{
		End,	// 終了(結果受け取り待ち)
		Now,	// 作業中
		Wait,	// 待機中(お仕事なし)
		Story,	// 休憩イベント中
		AllEnd,	// 完了済み
	}

	public static State GetState(u_Work uw)
	{
		// No record means Wait.
		if (uw == null) return State.Wait;
		switch (uw.state)
		{
			case u_Work.State.DuringEvent: return State.Story;
			case u_Work.State.AllEnd: return State.AllEnd;
		}
		// Any other state goes by time left: endTime 1000 with nowTime 990 gives 10, so Now; zero
		// or less gives End.
		return (Now2EndTime(uw) > 0) ? State.Now : State.End;
	}

	/// <summary>
	/// 終了までの残り秒数
	/// </summary>
	public static int Now2EndTime(u_Work uw)
	{
		// Negative once endTime has passed.
		return uw.endTime - KotodamaDataManager.nowTime;
	}
}
