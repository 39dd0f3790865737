// Stands in for the NGUI kit: a slider holding a 0..1 value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
}
