using System.Security;
using System.Collections.Generic;

/// <summary>
/// ストーリー・プロフィール　HTTP通信　送信データ
/// </summary>
public class HttpSendData_story_ClearedList : HttpSendDataBase
{
	#region リクエスト定義
	#endregion
}

/// <summary>
/// ストーリー　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_story_ClearedList : HttpRecvDataBase
{
	/// <summary>
	/// One list of cleared story ids per character slot.
	/// </summary>
	public List<int> chara1;
	public List<int> chara2;
	public List<int> chara3;
}
