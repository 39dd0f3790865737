/*
 * Decides whether a set of cards of one shared, non-Normal rarity may generate an ability,
 * returning the rate row matched by that rarity and the sum of the card levels; Validity only
 * tests that result for null.
 */
using System.Collections.Generic;
using UniLinq;
using Kotodama;

public class AbilityEstimate
{
	public static bool Validity(List<Card> card_list)
	{
		return GenerateRate(card_list) != null;
	}

	public static m_AbilityGeneRate GenerateRate(List<Card> card_list)
	{
		int count = card_list.Count;
		if (count == 0)
			return null;

		Card card = card_list[0];
		if (card.Rare == Kotodama.CardBase.Rarity.Normal)
			return null;

		int total_level = 0;

		foreach (var c in card_list) {
			if (card.Rare != c.Rare)
				return null;
			total_level += c.Level;
		}

		var rate = GetGenerateRate ((int)card.Rare, total_level);
		if (rate == null) {
			return null;
		}
		// A rate1 of 100 or more is allowed only when the last card is what lifts it there:
		// without that card's level the lookup must still find a row, and that row must be below
		// 100.
		if (rate.rate1 >= 100 && count > 1) {
			int rare_total_level = total_level - card_list [count - 1].Level;
			var rare_rate = GetGenerateRate ((int)card.Rare, rare_total_level);
			if (rare_rate == null) {
				return null;
			}
			if (rare_rate.rate1 >= 100) {
				return null;
			}
		}
		return rate;
	}

	private static m_AbilityGeneRate GetGenerateRate(int rarerity, int total_level)
	{
		return KotodamaDataManager.getMst<m_AbilityGeneRate>().Where(p => p.rarity == rarerity && p.lvSumFrom <= total_level && total_level < p.lvSumTo).FirstOrDefault();
	}
}
