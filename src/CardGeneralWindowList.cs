using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カード一覧の1列（カード4枚）。最初のInitで下地を並べ、以後は使い回す
/// </summary>
public class CardGeneralWindowList : MonoBehaviour
{
	const int ROW_CARD_NUM = 4;

	public GameObject cardYardPrefab;
	public float cardSpace = 130f;
	public List<CardYard> cardYardList = new List<CardYard>();

	/// <summary>
	/// 列を表示し直す（前の表示で隠した下地も出す）
	/// </summary>
	public void Init()
	{
		for (int i = cardYardList.Count; i < ROW_CARD_NUM; i++) {
			GameObject obj = Instantiate(cardYardPrefab) as GameObject;
			NguiSupport.SetParent(obj, transform);
			obj.transform.localPosition = new Vector3(cardSpace * (i - (ROW_CARD_NUM - 1) * 0.5f), 0f, 0f);
			cardYardList.Add(obj.GetComponent<CardYard>());
		}
		foreach (CardYard cy in cardYardList) cy.gameObject.SetActive(true);
	}
}
