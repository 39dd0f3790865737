/*
 * Fills an icon and a label from a prize record. kind picks the icon path, and kind, prm1 and prm2
 * go to KotodamaIconKind for the name and text.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// 報酬(m_Prize)のアイコンと名前の表示
/// </summary>
public static class KotodamaPrizeData
{
	public static void SetPrizeIcon(GameObject tgt_obj, m_Prize prize)
	{
		// Dress prizes use prm1 as the dress id and show that dress's own icon file instead of the
		// generic kind icon.
		if (prize.kind == (int)KotodamaIconKind.IconKind.Dress)
		{
			Dress dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(prize.prm1);
			KotodamaIconKind.DressIconSet(tgt_obj, KotodamaCommon.DressIconFileName(dress.IconId), true);
			return;
		}
		KotodamaIconKind.IconSet(tgt_obj, KotodamaIconKind.IconName(prize.kind, prize.prm1, prize.prm2));
	}

	public static void SetPrizeText(UiLabelTextId label, m_Prize prize)
	{
		label.SetLabelText(KotodamaIconKind.Text(prize.kind, prize.prm1, prize.prm2));
	}
}
