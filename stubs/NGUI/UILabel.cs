// Stands in for the NGUI kit: a text label.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	/// <summary>null is kept as "" (as NGUI does)</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor = Color.black;
}
