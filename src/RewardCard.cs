/*
 * Builds a card from the current character's id and the serif's id and level, then sets the card
 * art and name.
 */
using UnityEngine;

/// <summary>
/// 報酬演出: カード獲得 (カード絵・名前)
/// </summary>
public class RewardCard : MonoBehaviour
{
	public CardPrefab2 cardPrefab;
	public UiLabelTextId nameLabel;

	public void SetReward(u_Serif serif)
	{
		Kotodama.Card card = new Kotodama.Card(KotodamaDataManager.u_chara.charaId, serif.serifId, serif.lv);
		cardPrefab.GraphicSet(card);
		nameLabel.SetLabelText(card.CardName);
	}
}
