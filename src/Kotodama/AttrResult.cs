namespace Kotodama
{
	/// <summary>
	/// 前のカードとの属性の勝敗（First:場にカードがない）
	/// </summary>
	public enum AttrResult
	{
		First,
		Win,
		Draw,
		Lost,
	}
}
