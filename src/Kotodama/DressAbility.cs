/*
 * Pairs a dress id with an ability id and looks up the ability's m_Ability row once, at
 * construction. DeleteCost reads its crystal from that row, so it needs a row to have been found.
 */
namespace Kotodama
{
	/// <summary>
	/// 衣装に付いたアビリティ（u_Ability + m_Ability）
	/// </summary>
	public class DressAbility
	{
		public DressAbility(int dress_id, int ability_id)
		{
			DressId = dress_id;
			AbilityId = ability_id;
			MstAbility = KotodamaDataManager.getMst<m_Ability>().Find(p => p.id == ability_id);
		}

		public int DressId { get; private set; }
		public int AbilityId { get; private set; }
		public m_Ability MstAbility { get; private set; }
		/// <summary>
		/// 外す時のクリスタル
		/// </summary>
		public int DeleteCost { get { return MstAbility.delCrystal; } }
	}
}
