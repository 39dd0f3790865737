/*
 * Adds display text, owned level, per-level type values and model file names on top of the master
 * dress data. The level comes from the user or enemy u_Dress list, chosen by Classification, and
 * TargetLvTypeParam scales the master's eight type values by that level.
 */
namespace Kotodama
{
	/// <summary>
	/// 衣装（名前・レベル・タイプ別パラメータ・モデル名）
	/// </summary>
	public class Dress : DressBase
	{
		public Dress(int dress_id) : base(dress_id)
		{
			DressName = AllCsvList.instance.GetText(TextId, 1);
			DressText = AllCsvList.instance.GetText(TextId, 2);
		}

		public string DressName { get; private set; }
		public string DressText { get; private set; }

		/// <summary>
		/// 所持している衣装のレベル（未所持は0）
		/// </summary>
		public int MyDressLevel { get { return LevelOf(Classification.User); } }
		/// <summary>
		/// Level 3 shows as "Name +3"; level 0 (not owned) shows the bare name.
		/// </summary>
		public string MyDressNameLv { get { return MyDressLevel > 0 ? DressName + " +" + MyDressLevel : DressName; } }

		/// <summary>
		/// 所持レベルでのタイプ別パラメータ
		/// </summary>
		public CharaTypeParam UserTypeParam { get { return TargetLvTypeParam(MyDressLevel); } }

		/// <summary>
		/// 指定レベルのタイプ別パラメータ。1レベルごとに基本値の lvUpRate/BaseCalcRate 倍を加える
		/// （基本値 20、lvUpRate 100 なら Lv2 で 24）
		/// </summary>
		public CharaTypeParam TargetLvTypeParam(int lv)
		{
			CharaTypeParam ret = new CharaTypeParam();
			if (mDress == null) return ret;
			CharaTypeParam base_param = new CharaTypeParam(mDress.happy, mDress.angry, mDress.sorry, mDress.funny, mDress.love, mDress.hate, mDress.desire, mDress.brave);
			// Level 0 gives rate = BaseCalcRate and returns the base values; the multiply runs
			// before the divide, so integer truncation only drops the final fraction.
			int rate = KotodamaCommon.BaseCalcRate + mDress.lvUpRate * lv;
			for (int t = (int)CharaType.Happy; t <= (int)CharaType.Brave; t++) {
				ret.TypeParamSet((CharaType)t, base_param.TypeParamGet(t) * rate / KotodamaCommon.BaseCalcRate);
			}
			return ret;
		}

		/// <summary>
		/// データ種別ごとの衣装レベル（User/Enemyはu_Dress、Npcは0）
		/// </summary>
		public int LevelOf(Classification data_type)
		{
			// Npc data and the empty dress always report level 0, as does a dress missing from the
			// list.
			if (mDress == null || data_type == Classification.Npc) return 0;
			var list = (data_type == Classification.User) ? KotodamaDataManager.getUser<u_Dress>() : KotodamaDataManager.getEnemy<u_Dress>();
			u_Dress ud = list.Find(p => p.dressId == DressId);
			return ud == null ? 0 : ud.lv;
		}

		/// <summary>
		/// 指定キャラのモデルファイル名（空の衣装は空文字）
		/// </summary>
		public string ModelFileName(int chara_no)
		{
			if (mDress == null) return string.Empty;
			return KotodamaCommon.ModelFileName(chara_no, (int)Category, ModelId);
		}
		public string ModelFileName() { return ModelFileName(CharaNo); }

		/// <summary>
		/// 素体モデルのファイル名（カテゴリ0、モデル0）
		/// </summary>
		public static string BaseModelFileName(int chara_no)
		{
			// Category 0 and model 0 select the base body, whatever dress is worn.
			return KotodamaCommon.ModelFileName(chara_no, 0, 0);
		}
	}
}
