/*
 * Setting loadProgress updates the gauge and the label together.
 */
using UnityEngine;

/// <summary>
/// 読み込み中の表示 (ゲージと割合)
/// </summary>
public class LoadingAnimation : MonoBehaviour
{
	public UISprite gauge;
	public UILabel progressLabel;

	private float _loadProgress;
	/// <summary>進み具合 0..1</summary>
	public float loadProgress
	{
		get { return _loadProgress; }
		// Clamps to 0..1 before showing. The label truncates, so 0.456 shows "45%".
		set {
			_loadProgress = Mathf.Clamp01(value);
			gauge.fillAmount = _loadProgress;
			progressLabel.text = (int)(_loadProgress * 100) + "%";
		}
	}
}
