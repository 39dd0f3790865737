namespace Kotodama
{
	/// <summary>
	/// 自分側か相手側か
	/// </summary>
	public enum OnselfCheck
	{
		My,
		Enemy,
	}
}
