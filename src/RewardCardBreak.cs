/// <summary>
/// 報酬演出: カードの限界突破 (スキルアップと同じくレベルの前後を出す)
/// </summary>
public class RewardCardBreak : RewardCardUp
{
}
