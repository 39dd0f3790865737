/*
 * Shows a dress's ability slots. On first use, GetAbilityItemList instantiates abilityItemPrefab
 * into each yard object and caches the AbilityItem components in itemList. AbilityListDisp then
 * activates the yards below slot_num and gives each item the ability at the same index, or clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// 衣装のアビリティ枠。枠ごとに AbilityItem を置き、付いているアビリティと空き枠を表示する
/// </summary>
public class AbilityIconYard : MonoBehaviour
{
	public GameObject abilityItemPrefab;
	public List<GameObject> abilityYardList = new List<GameObject>();

	List<AbilityItem> itemList = new List<AbilityItem>();

	/// <summary>
	/// 枠ごとのアイテム（最初に呼ばれたときに作る）
	/// </summary>
	public List<AbilityItem> GetAbilityItemList()
	{
		// The loop starts at the cached count, so a repeated call only adds items for yards added
		// since the last call.
		for (int i = itemList.Count; i < abilityYardList.Count; i++) {
			GameObject obj = Instantiate(abilityItemPrefab) as GameObject;
			NguiSupport.SetParent(obj, abilityYardList[i].transform);
			itemList.Add(obj.GetComponent<AbilityItem>());
		}
		return itemList;
	}

	/// <summary>
	/// スロット数までの枠を出し、アビリティのない枠は空きにする
	/// </summary>
	public void AbilityListDisp(int slot_num, List<DressAbility> ability_list)
	{
		List<AbilityItem> items = GetAbilityItemList();
		for (int i = 0; i < items.Count; i++) {
			abilityYardList[i].SetActive(i < slot_num);
			if (i < ability_list.Count) {
				items[i].SetItem(ability_list[i].AbilityId);
			} else {
				items[i].DispOff();
			}
		}
	}
}
