// Stands in for the NGUI kit: a widget drawing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
