/*
 * Wraps the m_Effect master row found by id, so effect_id must exist there for EffectId to be
 * read.
 */
namespace Kotodama
{
	/// <summary>
	/// 撮影エフェクト情報（m_Effect）
	/// </summary>
	public class EffectObj
	{
		m_Effect mEffect;

		public EffectObj(int effect_id)
		{
			mEffect = KotodamaDataManager.getMst<m_Effect>().Find(p => p.id == effect_id);
		}

		public int EffectId { get { return mEffect.id; } }
	}
}
