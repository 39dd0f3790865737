// Stands in for the NGUI kit: the root of a UI, scaled to a fixed height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
}
