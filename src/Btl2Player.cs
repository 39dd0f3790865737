/// <summary>
/// 対戦の席。Player1は0（CardSkill.CheckTargetが前提にしている）、Otherは両者／勝者なし
/// </summary>
public enum Btl2Player
{
	Player1 = 0,
	Player2 = 1,
	Other = 2,
	/// <summary>
	/// MySelf has the same value 0 as Player1, so the two cannot be told apart.
	/// </summary>
	MySelf = Player1,
}
