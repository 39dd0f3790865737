// Stands in for the NGUI kit: a widget drawing a Unity sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
