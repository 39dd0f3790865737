/*
 * Rebuilds one row of four card slots from a prefab, destroying the old slots first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カード一覧の1列（カード4枚）。Init のたびに下地を作り直す（今の選択モードのデリゲートで初期化されるように）
/// </summary>
public class CardGeneralWindowList : MonoBehaviour
{
	const int ROW_CARD_NUM = 4;

	public GameObject cardYardPrefab;
	public float cardSpace = 130f;
	public List<CardYard> cardYardList = new List<CardYard>();

	public void Init()
	{
		foreach (CardYard cy in cardYardList) Destroy(cy.gameObject);
		cardYardList.Clear();
		for (int i = 0; i < ROW_CARD_NUM; i++) {
			GameObject obj = Instantiate(cardYardPrefab) as GameObject;
			NguiSupport.SetParent(obj, transform);
			obj.name = "Card" + (i + 1);
			// Slots are centred on the row; with cardSpace 130 their x positions are -195, -65, 65
			// and 195.
			obj.transform.localPosition = new Vector3(cardSpace * (i - (ROW_CARD_NUM - 1) * 0.5f), 0f, 0f);
			cardYardList.Add(obj.GetComponent<CardYard>());
		}
	}
}
