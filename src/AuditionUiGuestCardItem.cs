/*
 * Fills one guest row with a card, its owner's name, the card level and a friend mark, and hides
 * the row when there is no card.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// ゲスト（アシスト）1人分：札、名前、札のレベル、フレンドか
/// </summary>
public class AuditionUiGuestCardItem : MonoBehaviour
{
	public CardYard cardYard;
	public UiLabelTextId nameLabel;
	public UiLabelTextId levelLabel;
	public GameObject friendIcon;

	//  今選んでいるゲスト（選んでいなければ出さない）
	public void SetInfomation()
	{
		// Uses the guest currently chosen in UserStatus.
		SetInfomation(UserStatus.GetFriendCard, UserStatus.GetAssistMinUserDataSet);
	}

	public void SetInfomation(Card card, u_AssistMinUserDataSet assist)
	{
		// The row is hidden when there is no card, and assist is only read when a card exists.
		gameObject.SetActive(card != null);
		if (card == null) return;
		cardYard.Init(card);
		nameLabel.SetLabelText(assist.u_user.name);
		levelLabel.LabelReplaceP1ReWrite(card.Level);
		friendIcon.SetActive(assist.isFriend);
	}
}
