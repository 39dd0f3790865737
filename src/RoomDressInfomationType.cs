/*
 * Shows one type value with its difference: a positive difference appears as "+n" in plusLabel, a
 * negative one as "-n" in minusLabel, and a zero difference clears both.
 */
using UnityEngine;

public class RoomDressInfomationType : MonoBehaviour
{
	public UiLabelTextId paramLabel;
	public UiLabelTextId plusLabel;
	public UiLabelTextId minusLabel;

	public void TypeSubParamCheck(int base_param, int sub_param)
	{

		paramLabel.SetLabelText(base_param.ToString());
		plusLabel.SetLabelText("+" + sub_param.ToString());
		minusLabel.SetLabelText(sub_param.ToString());

		if(sub_param >= 0)
		{
			minusLabel.SetLabelText(string.Empty);
		}

		if(sub_param <= 0)
		{
			plusLabel.SetLabelText(string.Empty);
		}

	}
}
