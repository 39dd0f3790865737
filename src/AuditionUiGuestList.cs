/*
 * Lists the assist cards from UserStatus.FriendCardList in a scroll view. The scroll view reports
 * the chosen index to select_action, and this class keeps no selection of its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// ゲスト選択：アシスト候補（UserStatus.FriendCardList）の一覧。選ぶと番号を返す
/// </summary>
public class AuditionUiGuestList : MonoBehaviour
{
	public ScrollViewItemControll guestScrollView;

	private AuditionMain auditionMain;
	private bool isInit;

	public bool IsActive { get { return guestScrollView.IsActive; } }

	public void Init(AuditionMain a_main)
	{
		// Repeated Init calls are ignored, keeping the first AuditionMain.
		if (isInit) return;
		isInit = true;
		auditionMain = a_main;
	}

	public void StartStep(Action<int> select_action)
	{
		List<Card> card_list = UserStatus.FriendCardList;
		// Creates one item per card in card_list.
		guestScrollView.CreateScrollViewItemAction(string.Empty, card_list.Count, select_action);
		for (int i = 0; i < guestScrollView.ItemList.Count; i++)
		{
			// Item i is paired with card i and with the assist data at the same index i.
			guestScrollView.ItemList[i].GetComponent<AuditionUiGuestCardItem>().SetInfomation(card_list[i], UserStatus.GetAssistMinUserDataSetIndex(i));
		}
	}

	public void EndStep()
	{
		guestScrollView.ItemOut();
	}
}
