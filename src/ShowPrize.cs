/*
 * Data returned for showing rewards, with a separate list or field for each kind of record gained
 * or changed, plus the id of the related work.
 */
using System.Collections.Generic;

/// <summary>
/// 報酬表示用データ (各レコードは獲得・変化した分)
/// </summary>
public class ShowPrize
{
	public List<u_Serif> u_serifArr;
	public List<u_Item> u_itemArr;
	public List<u_Point> u_pointArr;
	public List<u_Dress> u_dressArr;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<int> newStoryIdArr;
	public List<int> newReadableStoryIdArr;
	public List<int> newAutidionIdArr;
	/// <summary>仕事時間短縮(秒)</summary>
	public int workShortenTime;
	public int workId;
}
