/// <summary>
/// オーディションのレッスン　HTTP通信　送信データ
/// </summary>
public class HttpSendData_lesson_Attend : HttpSendDataBase
{
	/// <summary>
	/// The request's resourceType field is a plain int, so it is filled with a cast:
	/// (int)ResourceType.Item gives 2.
	/// </summary>
	public enum ResourceType
	{
		/// <summary>
		/// ポイント
		/// </summary>
		Point = 1,

		/// <summary>
		/// アイテム
		/// </summary>
		Item = 2,
	}

	#region リクエスト定義

	public int lessonId;

	/// <summary>
	/// ResourceType
	/// </summary>
	public int resourceType;
	public int num;

	#endregion
}

/// <summary>
/// オーディションのレッスン　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_lesson_Attend : HttpRecvDataBase
{
	/// <summary>
	/// HttpSendData_lesson_Attend.ResourceType
	/// </summary>
	public int resourceType;

	/// <summary>
	/// レッスンで使用したポイント
	/// </summary>
	public int pointKind;
	/// <summary>
	/// Lesson results come in three display groups: one ShowPrize for the lesson result, and two
	/// ShowPrize lists for serif prizes and for lesson prizes.
	/// </summary>
	public u_Lesson u_lesson;
	public ShowPrize showPrizeLessonResult;
	public System.Collections.Generic.List<ShowPrize> showPrizeSerifPrize;
	public System.Collections.Generic.List<ShowPrize> showPrizeLessonPrize;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public System.Collections.Generic.List<u_Point> u_pointArr;
	public System.Collections.Generic.List<u_Item> u_itemArr;
	public System.Collections.Generic.List<u_Serif> u_serifArr;
	public System.Collections.Generic.List<u_Dress> u_dressArr;
	public System.Collections.Generic.List<u_Prize> u_prizeArr;
	/// <summary>
	/// Two more u_Prize lists sit beside u_prizeArr. All three have the same type, so callers tell
	/// them apart only by field name.
	/// </summary>
	public System.Collections.Generic.List<u_Prize> u_prizeFromSerifArr;
	public System.Collections.Generic.List<u_Prize> u_prizeSerifArr;
	/// <summary>
	/// The removed item is given as a plain id and count, not as a u_Item entry.
	/// </summary>
	public int delItemId;
	public int delItemNum;
}
