/*
 * Slider knob that calls the hold callback every frame while it is pressed and calls the release
 * callback once when it is let go.
 */
using System;
using UnityEngine;

/// <summary>
/// スライダーのつまみ: 押している間は毎フレーム、離した時に一度、処理を呼ぶ
/// </summary>
public class OptionButtonSlider : MonoBehaviour
{
	Action holdAction;
	Action releaseAction;
	bool isPress;

	public void SetActionHoldPress(Action action) { holdAction = action; }
	public void SetActionReleasePress(Action action) { releaseAction = action; }

	void OnPress(bool pressed)
	{
		isPress = pressed;
		// isPress is cleared first, so Update stops making hold calls from this frame on.
		if (!pressed && releaseAction != null) releaseAction();
	}

	void Update()
	{
		if (isPress && holdAction != null) holdAction();
	}
}
