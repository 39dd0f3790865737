/*
 * Builds a four-item menu in Awake and passes the chosen item's MagicNumber to selectDelegate.
 * CardGeneralGameObject wires that delegate to CardGeneralMain.Step1SelectDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

using Kotodama;

/// <summary>
/// カードトップメニュー
/// </summary>
public class CardGeneralTopMenu : SceneChildControll {

	/// <summary>
	/// 選択結果のデリゲート処理
	/// </summary>
	public System.Action<int> selectDelegate;

	public ScrollViewItemControll scrView;

	private void Awake() {
		if (KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}

		InitSceneChildControll();


		// Four items, matching cases 0 to 3 of Step1SelectDelegate; ItemSelectDelegate runs on
		// each selection.
		scrView.CreateScrollViewItem(4, ItemSelectDelegate);

		List<GameObject> itemList = scrView.ItemList;
		for(int i = 0; i < itemList.Count; ++i) {
			// In the tutorial every item gets a TutorialButtonSet, but only the first one gets a
			// name.
			if (TutorialSystem.TutorialFlag) {
				TutorialButtonSet tbtn = itemList[i].AddComponent<TutorialButtonSet>();
				if (i == 0) {
					tbtn.BtnName = "1100_DeckEdit";
				}
			}
			itemList[i].transform.FindChild("Panel/LabelTitle").GetComponent<UiLabelTextId>().SetTextNo(i+1);
			// Only the second item shows a count, taken from myCardDeck.CardNum(); the other items
			// hide their Count node.
			if (i == 1) {
				int cd_num = KotodamaCommon.myCardDeck.CardNum();
				itemList[i].transform.FindChild("Panel/Count/Label").GetComponent<UiLabelTextId>().LabelReplaceP1(cd_num);
			} else {
				itemList[i].transform.FindChild("Panel/Count").gameObject.SetActive(false);
			}
		}
		scrView.ItemIn();
	}

	private void Update() {
		UpdateSceneChild();
	}

	/// <summary>
	/// Always returns true. If no delegate is set, the selection is ignored.
	/// </summary>
	public bool ItemSelectDelegate(GameObject obj) {
		if (selectDelegate != null) {
			selectDelegate(obj.GetComponent<ScrollViewItemMove>().MagicNumber);
		}
		return true;
	}

}
