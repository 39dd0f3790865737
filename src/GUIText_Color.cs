/*
 * Copies the inspector-set labelColor onto the sibling GUIText's material during Awake.
 */
using UnityEngine;

[RequireComponent( typeof( GUIText ) )]
public class GUIText_Color : MonoBehaviour
{
	public Color				labelColor;			// ラベルカラー

	void Awake()
	{
		GUIText guiText = GetComponent<GUIText>();
		guiText.material.color = labelColor;
	}
}
