/*
 * Plain data holder with no behaviour: only public fields, set by whoever builds it.
 */
using System.Collections.Generic;

/// <summary>
/// 他ユーザ1人分のデータ (data_GetEnemyData。u_chara は選択中キャラ、他はそのキャラの分)
/// </summary>
public class UserDataSet
{
	/// <summary>自分から見たフレンド状態</summary>
	public enum FriendState
	{
		/// <summary>
		/// Being 0, NO is the default, so an unset friendState reads as NO.
		/// </summary>
		NO = 0,
		OFFER,
		OFFERED,
		FRIEND,
	}

	public u_User u_user;
	public u_Chara u_chara;
	public u_AuditionStat u_auditionStat;
	public List<u_Ability> u_abilityArr;
	public List<u_Coordi> u_coordiArr;
	public List<u_Deck> u_deckArr;
	public List<u_Dress> u_dressArr;
	public u_Friend u_friend;
	public List<u_Serif> u_serifArr;
	public FriendState friendState;
}
