/// <summary>
/// ホーム画面データ　用のパラメータ
/// </summary>
public class u_HomeParameter
{
	/// <summary>
	/// レポートに新規データあり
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
	/// フレンドオファーに新規データあり
	/// </summary>
	public bool friendOfferNew;

	/// <summary>
	/// フレンドオファーの件数
	/// </summary>
	public int friendOfferNum;
}
