// Stands in for the NGUI kit: a panel; with no clipping set it sees the whole screen.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 GetViewSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}
}
