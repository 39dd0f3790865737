/*
 * Shows one row per difficulty variant with its difficulty, entry cost and the player's best
 * score. The list is stored so that the index the scroll view reports maps back to the m_Audition
 * passed to AuditionMain.Step3BattleAuditionSelect.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// 難易度選択（通常・イベント）：難易度、参加に要るもの、最高記録。選ぶと AuditionMain.Step3BattleAuditionSelect
/// </summary>
public class AuditionUiStep3 : MonoBehaviour
{
	public UIButton infoButton;
	public ScrollViewItemControll difficultScrollView;

	private AuditionMain auditionMain;
	private List<m_Audition> difficultList;
	private bool isInit;

	public bool IsActive { get { return difficultScrollView.IsActive; } }

	public void Init(AuditionMain a_main)
	{
		if (isInit) return;
		isInit = true;
		auditionMain = a_main;
		EventDelegate.Add(infoButton.onClick, auditionMain.Step3Infomation);
	}

	public void StartStep(List<m_Audition> list)
	{
		// Kept so SelectDifficult can turn an item index back into its audition.
		difficultList = list;
		difficultScrollView.CreateScrollViewItemAction(string.Empty, list.Count, SelectDifficult);
		for (int i = 0; i < difficultScrollView.ItemList.Count; i++)
		{
			Transform item = difficultScrollView.ItemList[i].transform;
			m_Audition ma = list[i];
			// If the player has no record for this audition, ua is null and the best score shows
			// 0.
			u_Audition ua = KotodamaDataManager.getUser<u_Audition>().Find(p => p.auditionId == ma.id);
			item.FindChild("Difficult").GetComponent<UiLabelTextId>().SetLabelText(AuditionCalc.DifficultyText(ma));
			item.FindChild("Point").GetComponent<UiLabelTextId>().SetLabelText(KotodamaIconKind.Text(ma.pointKind, 0, ma.pointVol));
			item.FindChild("MaxScore").GetComponent<UiLabelTextId>().LabelReplaceP1ReWrite(ua == null ? 0 : ua.maxScore);
		}
	}

	void SelectDifficult(int idx)
	{
		// The index is the item's position, which matches the stored list's order.
		auditionMain.Step3BattleAuditionSelect(difficultList[idx]);
	}

	public void EndStep()
	{
		difficultScrollView.ItemOut();
	}
}
