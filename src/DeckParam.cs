/*
 * Adds up each attribute's card power and cost across a deck and an optional friend card.
 */
using Kotodama;

/// <summary>
/// デッキの属性ごとの合計（カードの力＋タイプ相性、コスト）。フレンドのカードがあれば加える
/// </summary>
public class DeckParam
{
	public int Card_R { get; private set; }
	public int Card_G { get; private set; }
	public int Card_B { get; private set; }
	public int Cost_R { get; private set; }
	public int Cost_G { get; private set; }
	public int Cost_B { get; private set; }

	public DeckParam(Deck deck, CharaTypeParam type_param, Card friend_card)
	{
		var list = deck.CardList;
		if (friend_card != null) list.Add(friend_card);
		foreach (Card cd in list) {
			// 相性はバトルと同じくタイプ値×コストレート
			int score = cd.Score + cd.GetCompatibilityScore(type_param) * cd.TypeCostRate / KotodamaCommon.BaseCalcRate;
			// Cards whose attribute is none of these three add nothing.
			switch (cd.Attr) {
			case CardBase.Attribute.Red: Card_R += score; Cost_R += cd.Cost; break;
			case CardBase.Attribute.Green: Card_G += score; Cost_G += cd.Cost; break;
			case CardBase.Attribute.Blue: Card_B += score; Cost_B += cd.Cost; break;
			}
		}
	}
}
