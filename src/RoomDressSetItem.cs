/*
 * Shows one saved dress set as a row of icons. SetDress stores the set index and, on its first
 * call only, creates one icon per yard and sets the title. UpdateDressList then fills icons from
 * that set's dresses and hides the unused yards.
 */
using UnityEngine;
using System.Collections.Generic;
using Kotodama;

public class RoomDressSetItem : MonoBehaviour
{
	public List<GameObject> iconYardList = new List<GameObject>();

	public UiLabelTextId titleLabel; 
	public GameObject defoIconObj;

	public GameObject dressIconPrefab;

	List<RoomComponentIcon> iconObjList = new List<RoomComponentIcon>();

	int DressIdx;

	bool isInit;

	public void SetDress(int dress_idx)
	{
		DressIdx = dress_idx;

		if(!isInit)
		{
			isInit = true;
			foreach(var yard in iconYardList)
			{
				GameObject obj = Instantiate(dressIconPrefab) as GameObject;
				NguiSupport.SetParent(obj, yard.transform);

				iconObjList.Add(obj.GetComponent<RoomComponentIcon>());
			}

			// The title is set only on the first call, so later SetDress calls with another index
			// keep the old title.
			titleLabel.SetTextNo(DressIdx + 1);
		}

		UpdateDressList();
	}

	public void UpdateDressList()
	{
		if(!isInit)
		{
			return;
		}

		Debug.Log("UpdateDressList:" + DressIdx);

		// Only set index 0 shows the default marker.
		if(DressIdx == 0)
		{
			defoIconObj.SetActive(true);
		}
		else
		{
			defoIconObj.SetActive(false);
		}

		DressSet setData = KotodamaCommon.myDressSetList.SelDressSet(DressIdx);

		int idx = 0;
		// The set must hold no more dresses than there are yards, or the icon list index goes out
		// of range.
		foreach(var drs in setData.GetDressList())
		{
			iconObjList[idx].SetIcon(0,KotodamaCommon.DressIconFileName(drs.IconId));
			iconYardList[idx].SetActive(true);
			idx++;
		}

		for(int i = idx;i< iconYardList.Count;i++)
		{
			iconYardList[i].SetActive(false);
		}
	}
}
