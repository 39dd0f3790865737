/*
 * Fills the audition list with one item per audition, showing its title and logo, and enables the
 * event and battle tabs only when those lists have entries. Init wires the four tab buttons to
 * AuditionMain once. The select delegate receives the clicked item's GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// オーディション一覧（タブ：通常・イベント・一騎打ち・講習）。項目はタイトルとロゴ
/// </summary>
public class AuditionUiStep2 : MonoBehaviour
{
	public UIButton normalTabButton;
	public UIButton eventTabButton;
	public UIButton battleTabButton;
	public UIButton tutorialTabButton;
	public ScrollViewItemControll listScrollView;

	private AuditionMain auditionMain;
	private bool isInit;

	public bool IsActive { get { return listScrollView.IsActive; } }

	public void Init(AuditionMain a_main)
	{
		// Init runs only once, so the tab listeners are not added a second time.
		if (isInit) return;
		isInit = true;
		auditionMain = a_main;
		EventDelegate.Add(normalTabButton.onClick, auditionMain.Step2NormalClick);
		EventDelegate.Add(eventTabButton.onClick, auditionMain.Step2EventClick);
		EventDelegate.Add(battleTabButton.onClick, auditionMain.Step2BattleClick);
		EventDelegate.Add(tutorialTabButton.onClick, auditionMain.Step2TutorialClick);
	}

	public void StartStep(List<m_Audition> list, Func<GameObject, bool> select_delegate)
	{
		//  中身のないタブは押せない
		eventTabButton.isEnabled = auditionMain.aProgress.SingleEventList().Count > 0;
		// Only the event and battle tabs are toggled here; the normal and tutorial tabs keep their
		// current state.
		battleTabButton.isEnabled = auditionMain.aProgress.BattleList().Count > 0;
		// Creates one item per audition in list; select_delegate receives the item GameObject.
		listScrollView.CreateScrollViewItem(list.Count, select_delegate);
		for (int i = 0; i < listScrollView.ItemList.Count; i++)
		{
			Transform item = listScrollView.ItemList[i].transform;
			m_Audition ma = list[i];
			// The item prefab needs children named Title and LogoYard.
			item.FindChild("Title").GetComponent<UiLabelTextId>().SetText(ma.textId, 1);
			// The logo loads asynchronously and appears after StartStep has returned.
			AuditionLogo.LogoSetting(item.FindChild("LogoYard").gameObject, ma);
		}
	}

	public void EndStep()
	{
		listScrollView.ItemOut();
	}
}
