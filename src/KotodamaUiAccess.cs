/*
 * Holds the HTTP and tutorial UI references on one persistent singleton. Extra instances destroy
 * themselves, and Init hides both windows, so both fields must be set.
 */
using UnityEngine;

/// <summary>
/// 常駐UI (通信中表示・エラーダイアログ、チュートリアルウィンドウ) の入れ物
/// </summary>
public class KotodamaUiAccess : SingletonMonoBehaviour<KotodamaUiAccess>
{
	public UiHttpAccess uiHttpAccess;
	public TutorialSystem tutorialSystem;

	void Awake()
	{
		if (this != instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>どちらのウィンドウも閉じた状態で始める</summary>
	public void Init()
	{
		uiHttpAccess.windowObj.SetActive(false);
		tutorialSystem.windowObj.SetActive(false);
	}
}
