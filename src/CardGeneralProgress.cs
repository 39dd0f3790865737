using UnityEngine;
using Kotodama;

/// <summary>
/// カード編成経過
/// </summary>
public class CardGeneralProgress : MonoBehaviour {
}
