/*
 * Builds a fixed list of five dress sets for one character, one per saved slot, and tracks which
 * slot is used for auditions. A slot with no saved coordinate record falls back to the character's
 * initial dress set. UserSet or EnemySet must run before the accessors, because NowDressSet,
 * SelDressSet and BattleDressSet index the list they fill. AdvDressSet and MyDressCategoryList
 * read user data directly rather than this list. SaveServer sends one slot's dress ids together
 * with the current audition slot.
 */
using System;
using System.Collections.Generic;

namespace Kotodama
{
	/// <summary>
	/// キャラの衣装セット一覧。0が今の衣装、1～4が保存したセット（u_Coordi.no）。
	/// 保存がない番号はキャラの初期衣装
	/// </summary>
	public class DressSetList
	{
		public const int DRESS_SET_MAX = 5;

		/// <summary>
		/// After Setting, holds exactly DRESS_SET_MAX entries in slot order, so index i matches
		/// u_Coordi.no i. It stays empty until UserSet or EnemySet runs.
		/// </summary>
		List<DressSet> dressSetList = new List<DressSet>();
		int charaNo;

		public DressSet NowDressSet { get { return dressSetList[0]; } }
		public DressSet SelDressSet(int idx) { return dressSetList[idx]; }

		/// <summary>
		/// オーディションで着るセット（u_Chara.defCoordiNo）
		/// </summary>
		public int BattleDressIdx { get; private set; }
		/// <summary>
		/// BattleDressIdx comes straight from defCoordiNo with no range check, so it must lie in
		/// 0..4 for this indexer to work.
		/// </summary>
		public DressSet BattleDressSet { get { return dressSetList[BattleDressIdx]; } }
		public void ChangeBattleSetIdx(int idx) { BattleDressIdx = idx; }

		public void UserSet(Seiyu seiyu)
		{
			Setting(seiyu, Classification.User, KotodamaDataManager.getUser<u_Coordi>(), KotodamaDataManager.u_chara.defCoordiNo);
		}
		public void EnemySet(Seiyu seiyu)
		{
			Setting(seiyu, Classification.Enemy, KotodamaDataManager.getEnemy<u_Coordi>(), KotodamaDataManager.getEnemy<u_Chara>()[0].defCoordiNo);
		}

		void Setting(Seiyu seiyu, Classification data_type, List<u_Coordi> uc_list, int def_no)
		{
			charaNo = seiyu.CharaNo;
			dressSetList.Clear();
			for (int i = 0; i < DRESS_SET_MAX; i++) {
				u_Coordi uc = uc_list.Find(p => p.charaId == charaNo && p.no == i);
				// Example: with saved records only for no 0 and no 2, slots 0 and 2 are built from
				// those records, while slots 1, 3 and 4 use InitDressSetId.
				dressSetList.Add((uc == null) ? new DressSet(data_type, seiyu.InitDressSetId) : new DressSet(data_type, uc));
			}
			BattleDressIdx = def_no;
		}

		/// <summary>
		/// ADVで指定キャラが着る自分の衣装（今のキャラは今の衣装、他は保存した0番、なければ初期衣装）
		/// </summary>
		public DressSet AdvDressSet(int chara_no)
		{
			if (chara_no == charaNo) return NowDressSet;
			u_Coordi uc = KotodamaDataManager.getUser<u_Coordi>().Find(p => p.charaId == chara_no && p.no == 0);
			if (uc != null) return new DressSet(Classification.User, uc);
			return new DressSet(Classification.User, AllCsvList.instance.GetSeiyu2Id(chara_no).InitDressSetId);
		}

		/// <summary>
		/// 所持している衣装のうち指定カテゴリのもの
		/// </summary>
		public List<Dress> MyDressCategoryList(DressBase.DressCategory categ)
		{
			List<Dress> ret = new List<Dress>();
			foreach (u_Dress ud in KotodamaDataManager.getUser<u_Dress>()) {
				Dress d = AllCsvList.instance.GetDress2Id(ud.dressId);
				if (d != null && d.Category == categ) ret.Add(d);
			}
			return ret;
		}

		/// <summary>
		/// 指定番号のセットをサーバーに保存する（オーディション用の番号も送る）
		/// </summary>
		public void SaveServer(int idx, Func<HttpRecvData_dress_ChangeDress, int> func)
		{
			KotodamaHttpAccessor.dress_ChangeDress(idx, SelDressSet(idx).DressIdList(), BattleDressIdx, func);
		}
	}
}
