namespace Kotodama
{
	/// <summary>
	/// データの種別（User:自分のサーバーデータ / Npc:マスターデータのみ / Enemy:対戦相手のサーバーデータ）
	/// </summary>
	public enum Classification
	{
		User,
		Npc,
		Enemy,
	}
}
