/*
 * Shows one ability. SetItem looks up the m_Ability master row by id, activates dispObj, names the
 * grade sprite "AbilityGrade" plus the grade, and writes two effect lines. DispOff hides dispObj
 * to show an empty slot.
 */
using UnityEngine;
using System.Linq;
using Kotodama;

/// <summary>
/// アビリティ1つの表示（グレードのアイコンと効果の文言）。DispOff で空きスロットにする
/// </summary>
public class AbilityItem : MonoBehaviour
{
	/// <summary>
	/// 効果の文言は 50000090+効果種別（@param1@:タイプ名か値 @param2@:値）
	/// </summary>
	const int EFFECT_TEXT_ID = 50000090;

	public GameObject dispObj;
	public UISprite gradeSprite;
	public UiLabelTextId effectLabel1;
	public UiLabelTextId effectLabel2;

	public void SetItem(int ability_id)
	{
		SetItem(KotodamaDataManager.getMst<m_Ability>().Where(p => p.id == ability_id).FirstOrDefault());
	}

	public void SetItem(m_Ability ma)
	{
		dispObj.SetActive(true);
		gradeSprite.spriteName = "AbilityGrade" + ma.grade;
		EffectText(effectLabel1, ma.kind1, ma.prm11, ma.prm12);
		EffectText(effectLabel2, ma.kind2, ma.prm21, ma.prm22);
	}

	/// <summary>
	/// 種別1はタイプ加算（prm1:タイプ prm2:値）、ほかは prm1 が値（AbilityParam と同じ）
	/// </summary>
	void EffectText(UiLabelTextId label, int kind, int prm1, int prm2)
	{
		if (kind == 0) {
			label.SetLabelText(string.Empty);
			return;
		}
		// The text id is EFFECT_TEXT_ID plus kind, so kind 3 gives 50000093. Kind 0 blanks the
		// label instead.
		label.SetTextId(EFFECT_TEXT_ID + kind);
		if (kind == 1) {
			label.LabelReplaceP1(Card.GetTypeText(prm1, 1));
			label.LabelReplaceP2(prm2);
		} else {
			label.LabelReplaceP1(prm1);
		}
	}

	public void DispOff()
	{
		dispObj.SetActive(false);
	}
}
