/*
 * Fills the deck status labels: the card count against the deck maximum and, from a DeckParam, the
 * power and cost for each attribute.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// デッキのステータス表示（枚数、属性ごとの力とコスト）
/// </summary>
public class DeckStatus : MonoBehaviour
{
	public UiLabelTextId cardNumLabel;
	public UiLabelTextId scoreRedLabel;
	public UiLabelTextId scoreGreenLabel;
	public UiLabelTextId scoreBlueLabel;
	public UiLabelTextId costRedLabel;
	public UiLabelTextId costGreenLabel;
	public UiLabelTextId costBlueLabel;

	/// <param name="type_param">アイドルのタイプ値（相性の計算用）</param>
	/// <param name="friend_card">フレンドのカード（なければnull）</param>
	public void SetDeckParam(Deck deck, CharaTypeParam type_param, Card friend_card = null)
	{
		DeckParam dp = new DeckParam(deck, type_param, friend_card);
		// The first placeholder gets the deck's card count and the second gets Deck.DECK_CARD_MAX.
		cardNumLabel.LabelReplaceP1ReWrite(deck.DeckCardNum);
		cardNumLabel.LabelReplaceP2(Deck.DECK_CARD_MAX);
		scoreRedLabel.LabelReplaceP1ReWrite(dp.Card_R);
		scoreGreenLabel.LabelReplaceP1ReWrite(dp.Card_G);
		scoreBlueLabel.LabelReplaceP1ReWrite(dp.Card_B);
		costRedLabel.LabelReplaceP1ReWrite(dp.Cost_R);
		costGreenLabel.LabelReplaceP1ReWrite(dp.Cost_G);
		costBlueLabel.LabelReplaceP1ReWrite(dp.Cost_B);
	}
}
