/*
 * Tracks field skills that stay active for a number of later cards. StateUpdate adds the played
 * card's skill with trgTimingParam as its count, and GetFieldParam applies the matching skills to
 * each new card and counts all of them down. StateCopy builds a separate list, so a copy can be
 * advanced on its own.
 */
using System.Collections.Generic;

namespace Kotodama
{
	//  場の継続効果（TrgTiming.Fieldのスキル）。turnは残りの効果札数
	public class Btl2LogRallyFieldState
	{
		class FieldTurn
		{
			public CardSkill skill;
			public int turn;
		}

		List<FieldTurn> turnList = new List<FieldTurn>();

		public Btl2LogRallyFieldState StateCopy()
		{
			Btl2LogRallyFieldState ret = new Btl2LogRallyFieldState();
			foreach (FieldTurn ft in turnList)
				ret.turnList.Add(new FieldTurn { skill = ft.skill, turn = ft.turn });
			return ret;
		}

		//  出した札への効果量を集計し、各効果の残りを1減らす
		public FieldEffectParam GetFieldParam(Card play_card)
		{
			FieldEffectParam param = new FieldEffectParam();
			foreach (FieldTurn ft in turnList)
			{
				if (ft.skill.SkillPlayCardCheck(play_card))
					param.UpdateParam(ft.skill, play_card);
				// Every entry counts down on each card, whether or not its skill matched that
				// card.
				ft.turn--;
			}
			// Removal comes after applying, so an entry added with a count of 1 or 0 affects
			// exactly one later card and is then dropped.
			turnList.RemoveAll(p => p.turn <= 0);
			return param;
		}

		//  効果を場に置く（次の札から有効）
		public bool StateUpdate(Card play_card)
		{
			CardSkill skill = play_card.CardSkillInfo;
			turnList.Add(new FieldTurn { skill = skill, turn = skill.trgTimingParam });
			return true;
		}

		//  全効果の消去。消したものがあればtrue
		public bool StateClearAll()
		{
			bool ret = turnList.Count > 0;
			turnList.Clear();
			return ret;
		}

		//  アイコン名ごとにまとめた表示用リスト（priorityは置かれた順）
		public List<Btl2SystemLogFieldTurnParam> GetDispFieldParamList()
		{
			List<Btl2SystemLogFieldTurnParam> ret = new List<Btl2SystemLogFieldTurnParam>();
			foreach (FieldTurn ft in turnList)
			{
				string icon_name = ft.skill.StateIcon2Name();
				// Entries with the same icon name merge into one display item; priority is the
				// index at which that icon first appeared.
				Btl2SystemLogFieldTurnParam disp = ret.Find(p => p.cardSkill.StateIcon2Name() == icon_name);
				if (disp != null)
				{
					disp.AddParam(ft.skill, ft.turn);
					continue;
				}
				disp = new Btl2SystemLogFieldTurnParam(icon_name, ft.skill, ft.turn);
				disp.priority = ret.Count;
				ret.Add(disp);
			}
			return ret;
		}
	}
}
