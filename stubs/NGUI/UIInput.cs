// Stands in for the NGUI kit: a text input; its label shows the value.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	private string mValue = "";

	public string value
	{
		get { return mValue; }
		set {
			if (mValue == value)
				return;
			mValue = value;
			label.text = value;
			EventDelegate.Execute(onChange);
		}
	}
}
