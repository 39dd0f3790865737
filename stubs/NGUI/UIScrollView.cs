// Stands in for the NGUI kit: a scroll view. The device stand-in only taps and types, so no drag runs.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public bool isDragging { get; private set; }
}
