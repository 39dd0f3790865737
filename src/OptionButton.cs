/*
 * Option button whose look is switched by ChangeActive, which shows the On child and hides Off, or
 * the reverse.
 */
using UnityEngine;

/// <summary>
/// オプションの選択ボタン: 選ばれている間ライト(On)を点ける
/// </summary>
public class OptionButton : MonoBehaviour
{
	public bool nowSwitch;

	// 押されたら立つ(処理側で戻す)
	void OnClick()
	{
		nowSwitch = true;
	}

	public void ChangeActive(bool on_active)
	{
		transform.FindChild("On").gameObject.SetActive(on_active);
		transform.FindChild("Off").gameObject.SetActive(!on_active);
	}
}
