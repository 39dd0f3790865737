/*
 * Sums the effects of a list of dress abilities. Each ability's master row supplies two effect
 * slots, and each slot adds to a per-type bonus, the finish bonus or the burst bonus, by its kind.
 */
using System.Collections.Generic;

namespace Kotodama
{
	/// <summary>
	/// アビリティ効果の合計。m_Ability の効果(kind, prm1, prm2)は
	/// 1:タイプ加算(prm1=CharaType, prm2=加算値) 2:とどめ札スコア加算(prm1) 3:バースト倍率加算(prm1, BaseCalcRate比)
	/// </summary>
	public class AbilityParam
	{
		const int KIND_TYPE_UP = 1;
		const int KIND_FINISH_UP = 2;
		const int KIND_BURST_SCORE_UP = 3;

		public CharaTypeParam TypeParam { get; private set; }
		public int FinishUp { get; private set; }
		public int BurstScoreUp { get; private set; }

		public AbilityParam() { TypeParam = new CharaTypeParam(); }
		public AbilityParam(List<DressAbility> list) : this()
		{
			foreach (DressAbility da in list) {
				m_Ability ma = da.MstAbility;
				EffectAdd(ma.kind1, ma.prm11, ma.prm12);
				EffectAdd(ma.kind2, ma.prm21, ma.prm22);
			}
		}

		void EffectAdd(int kind, int prm1, int prm2)
		{
			// Kinds other than 1, 2 and 3 match no case and add nothing.
			switch (kind) {
			case KIND_TYPE_UP:
				// Adds on top of the current value: two type-up effects on Happy with 5 and 3
				// leave Happy at 8.
				TypeParam.TypeParamSet((CharaType)prm1, TypeParam.TypeParamGet(prm1) + prm2);
				break;
			case KIND_FINISH_UP:
				FinishUp += prm1;
				break;
			case KIND_BURST_SCORE_UP:
				BurstScoreUp += prm1;
				break;
			}
		}
	}
}
