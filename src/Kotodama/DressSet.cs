/*
 * Keeps at most one Dress per category, filled from a master coordi, a u_Coordi record or single
 * dress changes. DressIdList and SubReactionId walk the categories Hair to AccessoriesFoot.
 * DressTypesParam sums the dresses' type values at levels chosen by the set's Classification. The
 * finish card is found by matching the Body dress to the clothe dress of the coordi that
 * m_SerifChara links to a FinishRare serif.
 */
using System.Collections.Generic;

namespace Kotodama
{
	/// <summary>
	/// 衣装セット（カテゴリごとに1着）。マスターのコーデ(m_Coordi)かユーザーのコーデ(u_Coordi)から作る
	/// </summary>
	public class DressSet
	{
		Classification dataType;
		/// <summary>
		/// Keyed by category, so each category holds at most one dress and Values come out in
		/// category order.
		/// </summary>
		SortedDictionary<DressBase.DressCategory, Dress> dressDict = new SortedDictionary<DressBase.DressCategory, Dress>();

		public DressSet(Classification data_type) { dataType = data_type; }
		public DressSet(Classification data_type, int coordi_id) : this(data_type) { FinishDressSetList(coordi_id); }
		public DressSet(Classification data_type, u_Coordi uc) : this(data_type)
		{
			SetDressIds(uc.hairDressId, uc.clotheDressId, uc.handDressId, uc.legDressId, uc.acceHeadDressId, uc.acceFaceDressId, uc.acceBodyDressId, uc.acceHandDressId, uc.acceLegDressId);
		}

		/// <summary>
		/// u_Coordiの並び（カテゴリ順）で衣装を着る。0は何も着ない
		/// </summary>
		void SetDressIds(params int[] ids)
		{
			foreach (int id in ids) {
				// Each id goes to its own dress's category, not to its position, so if two ids
				// share a category the later one wins.
				if (id != 0) DressChange(id);
			}
		}

		/// <summary>
		/// マスターのコーデを重ねて着る（コーデにないカテゴリは今のまま）
		/// </summary>
		public void FinishDressSetList(int coordi_id)
		{
			m_Coordi mc = KotodamaDataManager.getMst<m_Coordi>().Find(p => p.id == coordi_id);
			// An unknown coordi id logs an error and leaves the set as it was.
			if (mc == null) {
				Debug.LogError("マスターデータ<m_Coordi>に存在しないコーデIDが指定されました。ID=" + coordi_id);
				return;
			}
			SetDressIds(mc.hairDressId, mc.clotheDressId, mc.handDressId, mc.legDressId, mc.acceHeadDressId, mc.acceFaceDressId, mc.acceBodyDressId, mc.acceHandDressId, mc.acceLegDressId);
		}

		/// <summary>
		/// カテゴリ順の衣装IDリスト（全カテゴリ、空は0。u_Coordiの並び）
		/// </summary>
		public List<int> DressIdList()
		{
			List<int> ret = new List<int>();
			// Example: with only hair 101 and body 205 worn, the result is [101, 205, 0, 0, 0, 0,
			// 0, 0, 0].
			for (var c = DressBase.DressCategory.Hair; c <= DressBase.DressCategory.AccessoriesFoot; c++) {
				Dress d = GetDress(c);
				ret.Add(d == null ? 0 : d.DressId);
			}
			return ret;
		}

		public Dress GetDress(DressBase.DressCategory categ)
		{
			Dress d;
			return dressDict.TryGetValue(categ, out d) ? d : null;
		}
		public List<Dress> GetDressList() { return new List<Dress>(dressDict.Values); }

		/// <summary>
		/// 衣装をそのカテゴリに着る（同じカテゴリの衣装と入れ替え）
		/// </summary>
		public void DressChange(int dress_id)
		{
			Dress d = AllCsvList.instance.GetDress2Id(dress_id);
			if (d == null) {
				Debug.LogError("衣装が見つかりません。ID=" + dress_id);
				return;
			}
			// Assigning by key replaces any dress already in that category.
			dressDict[d.Category] = d;
		}
		public void DressDrop(DressBase.DressCategory categ) { dressDict.Remove(categ); }
		public bool DressInDressSet(int dress_id)
		{
			foreach (Dress d in dressDict.Values) {
				if (d.DressId == dress_id) return true;
			}
			return false;
		}

		/// <summary>
		/// 中身をコピーする（データ種別はそのまま）
		/// </summary>
		public void DressSetCopy(DressSet src) { dressDict = new SortedDictionary<DressBase.DressCategory, Dress>(src.dressDict); }

		/// <summary>
		/// 同じ衣装の組み合わせならtrue
		/// </summary>
		public bool CompareTo(DressSet other)
		{
			// With equal counts, finding every key of this set in other with the same id proves
			// both hold the same dresses; dataType is not compared.
			if (dressDict.Count != other.dressDict.Count) return false;
			foreach (var kv in dressDict) {
				Dress d = other.GetDress(kv.Key);
				if (d == null || d.DressId != kv.Value.DressId) return false;
			}
			return true;
		}

		/// <summary>
		/// このセットから after に着替えた時のリアクションID（最初に変わったカテゴリの新しい衣装。脱いだだけなら0）
		/// </summary>
		public int SubReactionId(DressSet after)
		{
			for (var c = DressBase.DressCategory.Hair; c <= DressBase.DressCategory.AccessoriesFoot; c++) {
				Dress now = GetDress(c);
				Dress next = after.GetDress(c);
				// Missing dresses count as id 0. Example: if hair stays 101 and body goes from 205
				// to none, Body is the first change and the result is 0, even if a later category
				// also changed.
				if ((now == null ? 0 : now.DressId) != (next == null ? 0 : next.DressId)) {
					return next == null ? 0 : next.ReactionId;
				}
			}
			return 0;
		}

		/// <summary>
		/// 衣装のタイプ別パラメータの合計（衣装レベルはデータ種別ごと）
		/// </summary>
		public CharaTypeParam DressTypesParam
		{
			get {
				CharaTypeParam ret = new CharaTypeParam();
				foreach (Dress d in dressDict.Values) {
					// Each dress is leveled by this set's dataType, so Npc sets always use level 0
					// values.
					ret.TypeParamAdd(d.TargetLvTypeParam(d.LevelOf(dataType)));
				}
				return ret;
			}
		}

		/// <summary>
		/// とどめ札のマスター。服(Body)がコーデの服と同じとどめ札(FinishRare)のうち、最初のもの
		/// （chara_no が 0 ならキャラを問わない）
		/// </summary>
		m_Serif FinishSerif(int chara_no)
		{
			Dress body = GetDress(DressBase.DressCategory.Body);
			if (body == null) return null;
			// Scans every FinishRare serif against every m_SerifChara row and returns the first
			// match in master order.
			foreach (m_Serif ms in KotodamaDataManager.getMst<m_Serif>()) {
				if (ms.rarity != (int)CardBase.Rarity.FinishRare) continue;
				foreach (m_SerifChara msc in KotodamaDataManager.getMst<m_SerifChara>()) {
					if (msc.directionId != ms.directionId || (chara_no != 0 && msc.charaId != chara_no)) continue;
					m_Coordi mc = KotodamaDataManager.getMst<m_Coordi>().Find(p => p.id == msc.coordiId);
					if (mc != null && mc.clotheDressId == body.DressId) return ms;
				}
			}
			return null;
		}

		/// <summary>
		/// この衣装セットのとどめ札（なければnull）。レベルは所持していればそのレベル、なければ1
		/// </summary>
		public Card FinishCard(int chara_no)
		{
			m_Serif ms = FinishSerif(chara_no);
			if (ms == null) return null;
			int lv = 1;
			// Npc sets, and serifs not owned for User or Enemy, keep level 1.
			if (dataType != Classification.Npc) {
				var list = (dataType == Classification.User) ? KotodamaDataManager.getUser<u_Serif>() : KotodamaDataManager.getEnemy<u_Serif>();
				u_Serif us = list.Find(p => p.serifId == ms.id);
				if (us != null) lv = us.lv;
			}
			return new Card(chara_no, ms.id, lv);
		}

		/// <summary>
		/// 決め手のパラメータ（とどめ札のタイプ別得点。なければ0）
		/// </summary>
		public CharaTypeParam FinishTypesParam
		{
			get {
				CharaTypeParam ret = new CharaTypeParam();
				// Passing 0 matches the serif for any chara.
				m_Serif ms = FinishSerif(0);
				if (ms != null) ret.TypeParamAdd(AllCsvList.instance.GetCardInfo2Id(ms.id).FinishScoreAddParam);
				return ret;
			}
		}
	}
}
