/// <summary>
/// 報酬演出: カードのスキルアップ (レベルの前後)
/// </summary>
public class RewardCardUp : RewardCard
{
	public UiLabelTextId beforeLabel;
	public UiLabelTextId afterLabel;

	/// <summary>
	/// The art and name come from the new serif; base_serif's level is shown as before and serif's
	/// level as after.
	/// </summary>
	public void SetReward(u_Serif serif, u_Serif base_serif)
	{
		SetReward(serif);
		beforeLabel.LabelReplaceP1ReWrite(base_serif.lv);
		afterLabel.LabelReplaceP1ReWrite(serif.lv);
	}
}
