/*
 * Shows one m_Prize as an icon and a name, and keeps the master row so PrizeTypeParam can read its
 * type values.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// 報酬1件（m_Prize）のアイコンと名前
/// </summary>
public class PrizeItem : MonoBehaviour
{
	public GameObject iconYard;
	public UiLabelTextId nameLabel;
	m_Prize mPrize;

	//  prize_id 0（報酬なし）は空にする
	public void InitPrizeSet(int prize_id)
	{
		// An id with no master row hides the object and clears mPrize, so PrizeTypeParam then
		// returns an empty param.
		m_Prize prize = mPrize = KotodamaDataManager.getMst<m_Prize>().Find(p => p.id == prize_id);
		gameObject.SetActive(prize != null);
		if (prize == null) return;
		KotodamaPrizeData.SetPrizeIcon(iconYard, prize);
		KotodamaPrizeData.SetPrizeText(nameLabel, prize);
	}

	public void InitPrizeId(int prize_id) { InitPrizeSet(prize_id); }

	// タイプ値の報酬 (IconKind.Type: prm1 = タイプ, prm2 = 値) ならその値
	public CharaTypeParam PrizeTypeParam()
	{
		CharaTypeParam param = new CharaTypeParam();
		if (mPrize != null && mPrize.kind == (int)KotodamaIconKind.IconKind.Type) param.TypeParamSet((CharaType)mPrize.prm1, mPrize.prm2);
		return param;
	}
}
