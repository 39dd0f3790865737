using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// インスペクタで並べた数値の表 (FadeCtrl のフェード時間など)
/// </summary>
public class ListFloat : MonoBehaviour
{
	public List<float> list = new List<float>();

	public float GetParam(int idx)
	{
		return list[idx];
	}
}
