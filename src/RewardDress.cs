/*
 * Looks up the dress by id to set its icon and name, and is virtual so the level-up variant can
 * add its levels.
 */
using UnityEngine;
using Kotodama;

/// <summary>
/// 報酬演出: 衣装獲得 (アイコン・名前)
/// </summary>
public class RewardDress : MonoBehaviour
{
	public GameObject icon;
	public UiLabelTextId nameLabel;

	public virtual void SetReward(u_Dress u_dress)
	{
		Dress dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(u_dress.dressId);
		KotodamaIconKind.DressIconSet(icon, KotodamaCommon.DressIconFileName(dress.IconId), true);
		nameLabel.SetLabelText(dress.DressName);
	}
}
