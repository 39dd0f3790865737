/*
 * Shows an item or point reward with icon, name and count, through one shared private setter.
 */
using UnityEngine;

/// <summary>
/// 報酬演出: アイテム・ポイント (アイコン・名前・個数)
/// </summary>
public class RewardItem : MonoBehaviour
{
	public GameObject icon;
	public UiLabelTextId nameLabel;
	public UiLabelTextId numLabel;

	public void SetReward(u_Item item)
	{
		SetReward((int)KotodamaIconKind.IconKind.Item, item.itemId, item.num);
	}

	public void SetReward(u_Point point)
	{
		// Points pass their own kind with prm1 set to 0, while items always pass the Item kind
		// with their itemId.
		SetReward(point.kind, 0, point.vol);
	}

	void SetReward(int kind, int prm1, int num)
	{
		KotodamaIconKind.IconSet(icon, KotodamaIconKind.IconName(kind, prm1, num));
		nameLabel.SetLabelText(KotodamaIconKind.Text(kind, prm1, num));
		numLabel.LabelReplaceP1ReWrite(num);
	}
}
