/// <summary>
/// 通信対戦で両端末が同じ番号を使う NetworkView の一覧
/// </summary>
public enum NetworkViewIdList
{
	BattleMain,
}
