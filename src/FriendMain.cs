using UnityEngine;

/// <summary>
/// フレンド画面。FriendStep はマネージャー画面へ渡す、戻り先のステップ
/// </summary>
public class FriendMain : MonoBehaviour
{
	public enum FriendStep
	{
		None,
	}
}
