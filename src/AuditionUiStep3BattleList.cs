/*
 * Shows one row per opponent audition with the NPC's name, the difficulty and the entry cost. The
 * stored list maps the selected index back to the m_Audition passed to
 * AuditionMain.Step3BattleAuditionSelect.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// 一騎打ちの相手選択：相手の名前、難易度、参加に要るもの。選ぶと AuditionMain.Step3BattleAuditionSelect
/// </summary>
public class AuditionUiStep3BattleList : MonoBehaviour
{
	public ScrollViewItemControll battleScrollView;

	private AuditionMain auditionMain;
	private List<m_Audition> battleList;
	private bool isInit;

	public bool IsActive { get { return battleScrollView.IsActive; } }

	public void Init(AuditionMain a_main)
	{
		if (isInit) return;
		isInit = true;
		auditionMain = a_main;
	}

	public void StartStep(List<m_Audition> list)
	{
		// Kept so SelectBattle can turn an item index back into its audition.
		battleList = list;
		battleScrollView.CreateScrollViewItemAction(string.Empty, list.Count, SelectBattle);
		for (int i = 0; i < battleScrollView.ItemList.Count; i++)
		{
			Transform item = battleScrollView.ItemList[i].transform;
			m_Audition ma = list[i];
			// The opponent's name comes from the seiyu whose id AuditionCalc.mAuditionNpcId gives
			// for this audition.
			Seiyu npc = SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id(AuditionCalc.mAuditionNpcId(ma));
			item.FindChild("Name").GetComponent<UiLabelTextId>().SetLabelText(npc.Name);
			item.FindChild("Difficult").GetComponent<UiLabelTextId>().SetLabelText(AuditionCalc.DifficultyText(ma));
			item.FindChild("Point").GetComponent<UiLabelTextId>().SetLabelText(KotodamaIconKind.Text(ma.pointKind, 0, ma.pointVol));
		}
	}

	void SelectBattle(int idx)
	{
		// The index is the item's position, which matches the stored list's order.
		auditionMain.Step3BattleAuditionSelect(battleList[idx]);
	}

	public void EndStep()
	{
		battleScrollView.ItemOut();
	}
}
