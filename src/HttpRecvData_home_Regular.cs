using System.Security;
using System.Collections.Generic;

/// <summary>
/// ホーム　HTTP通信(定期)　受信データ
/// </summary>
public class HttpRecvData_home_Regular : HttpRecvDataBase
{

	/// <summary>
	/// ログインボーナス
	/// </summary>
	public List<u_LoginBonus> u_loginBonusArr;

	/// <summary>
	/// レポートに新しい結果が届いているか
	/// </summary>
	public bool reportNew;

	/// <summary>
	/// レポートの件数
	/// </summary>
	public int reportNum;

	/// <summary>
	/// プレゼントの件数
	/// </summary>
	public int presentNum;

	/// <summary>
	/// フレンドのオファーに新着があるか
	/// </summary>
	public bool friendOfferNew;

	/// <summary>
	/// フレンドのオファー件数
	/// </summary>
	public int friendOfferNum;

	/// <summary>
	/// Home counters, grouped per entry.
	/// </summary>
	public List<u_HomeParameter> u_homeParameterArr;
	/// <summary>
	/// Friend counts.
	/// </summary>
	public u_Friend u_friend;
}
