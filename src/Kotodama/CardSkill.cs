/*
 * Wraps one card skill row from CardSkillBase with its text strings, which the id constructor
 * loads from AllCsvList. It checks whether a player or card meets the skill's trigger and effect
 * rules, maps effect types to state-icon numbers, icon names and a display sign, and fills
 * placeholders in skill text. The static SkillTextReplace is shared by the instance text path and
 * the effect-type text path.
 */
using UnityEngine;

namespace Kotodama
{
	public class CardSkill : CardSkillBase
	{
		public string skillText {
			get;
			private set;
		}
		public string trgName01 {
			get;
			private set;
		}
		public string trgName02 {
			get;
			private set;
		}
		public string trgName03 {
			get;
			private set;
		}
		public string conditionText01 {
			get;
			private set;
		}
		public string conditionText02 {
			get;
			private set;
		}
		public string conditionText03 {
			get;
			private set;
		}
		
		public CardSkill(int skill_id) : base(skill_id)
		{
			// The textId row provides the skill text in column 2 and the three target names in
			// columns 3–5; the conditionTextId row provides the condition texts in columns 1–3.
			skillText = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 2);
			trgName01 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 3);
			trgName02 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 4);
			trgName03 = SingletonMonoBehaviour<AllCsvList>.instance.GetText(textId, 5);
			
			conditionText01 = SingletonMonoBehaviour<AllCsvList>.instance.GetText (conditionTextId, 1);
			conditionText02 = SingletonMonoBehaviour<AllCsvList>.instance.GetText (conditionTextId, 2);
			conditionText03 = SingletonMonoBehaviour<AllCsvList>.instance.GetText (conditionTextId, 3);
		}
		
		/// <summary>
		/// This constructor leaves every text property null; SkillText calls Replace on skillText,
		/// so it needs the skill-id constructor.
		/// </summary>
		public CardSkill()
		{
		}
		
		public bool SkillTrgCheckNone()
		{
			// True only when both trgPlayer and trgRange are zero.
			return (trgPlayer == 0 && trgRange == 0);
		}

		private bool SkillPlayUserCheck(TgtPlayer tgt_player, Btl2Player play_user, Btl2Player tgt_user)
		{
			// My matches when both users are the same, Enemy when they differ, and All always; any
			// other value gives false.
			if ((tgt_player == TgtPlayer.My && play_user == tgt_user) || (tgt_player == TgtPlayer.Enemy && play_user != tgt_user) || (tgt_player == TgtPlayer.All)) {
				return true;
			}
			return false;
		}
		
		public bool SkillPlayUserCheckTrg(Btl2Player play_user, Btl2Player tgt_user)
		{
			return SkillPlayUserCheck(trgPlayer, play_user, tgt_user);
		}

		public bool SkillPlayUserCheckEft(Btl2Player play_user, Btl2Player tgt_user)
		{
			return SkillPlayUserCheck(eftPlayer, play_user, tgt_user);
		}
		
		public Btl2Player CheckTarget(Btl2Player play_user)
		{
			if (eftPlayer == TgtPlayer.All)return Btl2Player.Other;
			if (eftPlayer == TgtPlayer.My)return play_user;
			if (eftPlayer == TgtPlayer.Enemy){
				// Picks the opposite side: a play_user with underlying value 0 gets Player2, and
				// any other value gets Player1.
				if (play_user == 0) {
					return Btl2Player.Player2;
				} else {
					return Btl2Player.Player1;
				}
			}
			return Btl2Player.Other;
		}
		
		public bool IsExtraRoundSub {
			get {
				return (trgExtra == TgtExtra.RoundSub);
			}
		}

		public bool SkillPlayCardChecRoundSub(int my_score, int enemy_score)
		{
			// True when the own score plus the parameter is still below the enemy's, e.g. 10+5<20
			// is true but 15+5<20 is false.
			if (my_score + trgExtraParam < enemy_score){
				Debug.Log("SkillPlayCardCheckScore" + my_score + "/" + trgExtraParam + "/" + enemy_score);
				return true;
			}
			return false;
		}

		public bool SkillPlayCardCheck(Card cd)
		{
			TgtExtra ext_kind = trgExtra;
			int ext_param = trgExtraParam;
			
			// None always matches; each other kind compares one card field with trgExtraParam, and
			// any unlisted kind gives false.
			switch (ext_kind)
			{
			case TgtExtra.None:
			    return true;
			case TgtExtra.Attr:
				if ((int)cd.Attr == ext_param){
					return true;
				}
			    break;
			case TgtExtra.Type:
				if ((int)cd.Ctype == ext_param){
					return true;
				}
			    break;
			case TgtExtra.Cost:
				if (cd.Cost == ext_param){
					return true;
				}
			    break;
			case TgtExtra.CardName:
				if (cd.TextId == ext_param){
					return true;
				}
			    break;
			case TgtExtra.CharacterName:
				if (cd.PgCharaTextId == ext_param){
					return true;
				}
			    break;
			case TgtExtra.Programs:
				if (cd.PgTextId == ext_param){
					return true;
				}
			    break;
			case TgtExtra.CharaNo:
				if (cd.CardCharaNo == ext_param){
					return true;
				}
			    break;
			}
			return false;
		}
		
		public int EftType2StateIconNo()
		{
			// Boost types give 1, Down types give 2, attribute reverse gives 4, and any other type
			// gives 0.
			int state_icon_no = 0;
			switch (eftType)
			{
			case EftType.StateAttrBoost:
			case EftType.StateTypeBoost:
			case EftType.StateChainBoost:
                state_icon_no = 1;
			    break;
			case EftType.StateAttrDown:
			case EftType.StateTypeDown:
			case EftType.StateChainDown:
                state_icon_no = 2;
			    break;
			case EftType.StateAttrReverse:
                state_icon_no = 4;
				break;
			}
			return state_icon_no;
		}
		
		public TrgTiming EftType2TrgTiming()
		{
			// Types without a state icon take effect at once, and the rest stay on the field.
			if (EftType2StateIconNo() == 0){
				return TrgTiming.Instant;
			}
			return TrgTiming.Field;
		}
		
		public int EftDispStateInfoParamRate()
		{
			// Acts as a sign for displayed values: 1 for gains and boosts, -1 for score and cost
			// losses, and 0 otherwise.
			int info_disp_rate = 0;
			switch (eftType)
			{
			case EftType.ScoreAdd:
			case EftType.CostRecovery:
			case EftType.StateAttrBoost:
			case EftType.StateAttrDown:
			case EftType.StateTypeBoost:
			case EftType.StateTypeDown:
			case EftType.StateChainBoost:
			case EftType.StateChainDown:
			    info_disp_rate = 1;
			    break;

			case EftType.ScoreSub:
			case EftType.CostDamage:
                info_disp_rate = -1;
			    break;
			}
			return info_disp_rate;
		}
		public string StateIcon2NameParam(string base_str, int param)
		{
			// The result stays empty for unlisted types or when param is 0.
			string icon_str = string.Empty;
			string search = "StateIcon";

			switch (eftType)
			{
			case EftType.StateChainBoost:
				search += "020";
				if (param > 0){
					// Swaps the neutral icon id in base_str for its plus or minus variant by the
					// sign of param, e.g. "StateIcon030" with -3 becomes "StateIcon032".
					icon_str = base_str.Replace(search, "StateIcon021");
				}else if (param < 0){
					icon_str = base_str.Replace(search, "StateIcon022");
				}
				break;
			case EftType.StateChainDown:
				search += "020";
				if (param > 0){
					icon_str = base_str.Replace(search, "StateIcon021");
				}else if (param < 0){
					icon_str = base_str.Replace(search, "StateIcon022");
				}
				break;
			case EftType.StateAttrBoost:
			case EftType.StateAttrDown:
				search += "030";
				if (param > 0){
					icon_str = base_str.Replace(search, "StateIcon031");
				}else if (param < 0){
					icon_str = base_str.Replace(search, "StateIcon032");
				}
				break;
			case EftType.StateTypeBoost:
			case EftType.StateTypeDown:
				search += "040";
				if (param > 0){
					icon_str = base_str.Replace(search, "StateIcon041");
				}else if (param < 0){
					icon_str = base_str.Replace(search, "StateIcon042");
				}
				break;
			case EftType.ScoreAdd:
			case EftType.ScoreSub:
				if (param > 0){
					// Score and cost types add "1" for positive or "2" for negative to base_str.
					icon_str = base_str + "1";
				}else if (param < 0){
					icon_str = base_str + "2";
				}
				break;
			case EftType.CostRecovery:
			case EftType.CostDamage:
				if (param > 0){
					icon_str = base_str + "1";
				}else if (param < 0){
					icon_str = base_str + "2";
				}
				break;
			}
			return icon_str;
		}
		
		public string StateIcon2Name()
		{
			string ret = "StateIcon";
			switch (eftType)
			{
			case EftType.StateAttrReverse:
				ret += "0002";
				break;
			case EftType.StateReset:
				ret += "0003";
				break;
			case EftType.StateChainBoost:
				ret += "0201";
				break;
			case EftType.StateChainDown:
				ret += "0201";
				break;
			case EftType.StateAttrBoost:
				// For attribute and type states, trgExtraParam is appended as a plain number, e.g.
				// 3 gives "StateIcon0303".
				ret += "030" + string.Format("{0:0}", trgExtraParam);
				break;
			case EftType.StateAttrDown:
				ret += "030" + string.Format("{0:0}", trgExtraParam);
				break;
			case EftType.StateTypeBoost:
				ret += "040" + string.Format("{0:0}", trgExtraParam);
				break;
			case EftType.StateTypeDown:
				ret += "040" + string.Format("{0:0}", trgExtraParam);
				break;
			case EftType.ScoreAdd:
			case EftType.ScoreSub:
				ret += "061";
				break;
			case EftType.ScoreAbsorb:
				ret += "0613";
				break;
			case EftType.CostRecovery:
			case EftType.CostDamage:
				ret += "051";
				break;
			}
			
			// Unlisted effect types return the bare "StateIcon".
			return ret;
		}
		
		
		public string SkillText()
		{
			return SkillTextReplace(skillText);
		}
		
		private string SkillTextReplace(string ret_str)
		{
			// @eftTurn@ takes trgTimingParam, and the three name tags are filled only when the
			// trigger is CharacterName; other tags are then passed to the shared static
			// replacement.
			ret_str = ret_str.Replace("@eftTurn@", trgTimingParam.ToString());
			
			if (trgExtra == TgtExtra.CharacterName)
			{
				ret_str = ret_str.Replace("@trgName01@", trgName01);
				ret_str = ret_str.Replace("@trgName02@", trgName02);
				ret_str = ret_str.Replace("@trgName03@", trgName03);
			}
			
			ret_str = SkillTextReplace(ret_str, eftParam, trgExtra, trgExtraParam);
			return ret_str;
		}
		
		public string EftTypeText()
		{
			return SkillEftTypeText((int)eftType, eftParam, trgExtra, trgExtraParam);
		}
		
		public static string SkillEftTypeText(int eft_type, int eftParam, TgtExtra trgExtra, int trgExtraParam)
		{
			// Effect-type text is read from column 1 of a row at a fixed base id offset by the
			// type's integer value.
			string ret_str = SingletonMonoBehaviour<AllCsvList>.instance.GetText(51020000 + eft_type, 1);
			return SkillTextReplace(ret_str, eftParam, trgExtra, trgExtraParam);
		}

		public static string SkillTextReplace(string ret_str, int eftParam, TgtExtra trgExtra, int trgExtraParam)
		{
			ret_str = ret_str.Replace("@eftParam@", eftParam.ToString());
			ret_str = ret_str.Replace("@trgExtraParam@", trgExtraParam.ToString());
			
			// Only the tag matching the trigger kind is replaced, so @attr@ or @type@ stays
			// literal for other kinds.
			if (trgExtra == TgtExtra.Attr){
				ret_str = ret_str.Replace("@attr@", Card.GetAttrText(trgExtraParam, 1));
			}else if (trgExtra == TgtExtra.Type){
				ret_str = ret_str.Replace("@type@", Card.GetTypeText(trgExtraParam, 1));
			}
			return ret_str;
		}
	}
}
