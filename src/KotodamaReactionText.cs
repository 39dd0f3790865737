/*
 * Shows a reaction line and hides it once Time.time reaches hideTime. Each non-zero SetText
 * restarts the countdown.
 */
using UnityEngine;

/// <summary>
/// リアクションのセリフ表示。表示してから dispTime 秒で消える（textId 0 は消すだけ）
/// </summary>
public class KotodamaReactionText : MonoBehaviour
{
	public UiLabelTextId textLabel;
	public float dispTime = 3f;

	float hideTime;

	public void SetText(int text_id)
	{
		textLabel.gameObject.SetActive(text_id != 0);
		if (text_id == 0) return;
		textLabel.SetTextId(text_id);
		hideTime = Time.time + dispTime;
	}

	void Update()
	{
		// Checks every frame. For example, dispTime 3 and SetText at time 10 hides the label on
		// the first frame at or after 13.
		if (textLabel.gameObject.activeSelf && Time.time >= hideTime) textLabel.gameObject.SetActive(false);
	}
}
