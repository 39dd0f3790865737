/// <summary>
/// 報酬演出: 衣装のレベルアップ (レベルの前後)
/// </summary>
public class RewardDressUp : RewardDress
{
	public UiLabelTextId beforeLabel;
	public UiLabelTextId afterLabel;

	public override void SetReward(u_Dress u_dress)
	{
		base.SetReward(u_dress);
		// The earlier level is derived: lv 5 with upLv 2 shows 3 before and 5 after.
		beforeLabel.LabelReplaceP1ReWrite(u_dress.lv - u_dress.upLv);
		afterLabel.LabelReplaceP1ReWrite(u_dress.lv);
	}
}
