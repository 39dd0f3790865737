/*
 * Collects the abilities attached to owned dresses and skips records whose delTime is nonzero. It
 * answers which abilities belong to one dress or to every dress in a set. SetUserAbility or
 * SetEnemyAbility must run first, and each replaces the whole list from user or enemy data. The
 * parameter methods wrap these lists in an AbilityParam.
 */
using System.Collections.Generic;

namespace Kotodama
{
	/// <summary>
	/// 所持衣装に付いたアビリティ（u_Ability、外したもの(delTime)は除く）
	/// </summary>
	public class UserAbility
	{
		List<DressAbility> abilityList = new List<DressAbility>();

		public void SetUserAbility() { SetAbility(KotodamaDataManager.getUser<u_Ability>()); }
		public void SetEnemyAbility() { SetAbility(KotodamaDataManager.getEnemy<u_Ability>()); }

		void SetAbility(List<u_Ability> ua_list)
		{
			abilityList.Clear();
			foreach (u_Ability ua in ua_list) {
				if (ua.delTime == 0) abilityList.Add(new DressAbility(ua.dressId, ua.abilityId));
			}
		}

		public List<DressAbility> GetDressAbility(Dress drs) { return abilityList.FindAll(p => p.DressId == drs.DressId); }
		public List<DressAbility> GetDressSetAbility(DressSet dress_set)
		{
			List<DressAbility> ret = new List<DressAbility>();
			foreach (Dress drs in dress_set.GetDressList()) ret.AddRange(GetDressAbility(drs));
			return ret;
		}

		public AbilityParam GetDressParam(Dress drs) { return new AbilityParam(GetDressAbility(drs)); }
		public AbilityParam GetDressSetParam(DressSet dress_set) { return new AbilityParam(GetDressSetAbility(dress_set)); }
	}
}
