using System.Security;
using System.Collections.Generic;

/// <summary>
/// ゲーム内　着替え　HTTP通信　送信データ
/// </summary>
public class HttpSendData_dress_ChangeDress : HttpSendDataBase
{
	#region リクエスト定義

	/// <summary>
	/// 変更後のコーデ番号
	/// </summary>
	public int no;

	/// <summary>
	/// 変更後のコーデのドレスID
	/// </summary>
	public List<int> dressIdArr;

	/// <summary>
	/// 変更後の選択番号
	/// </summary>
	public int defNo;

	#endregion
}

/// <summary>
/// ゲーム内　着替え　HTTP通信　受信データ
/// </summary>
public class HttpRecvData_dress_ChangeDress : HttpRecvDataBase
{
	/// <summary>
	/// コーデ番号
	/// </summary>
	public int no;
	/// <summary>
	/// Outfit as stored after the change.
	/// </summary>
	public u_Coordi u_coordi;

	/// <summary>
	/// 選択番号
	/// </summary>
	public int defNo;
}
