/*
 * Only holds the head object and the two eye objects for other code to set and read.
 */
using UnityEngine;

/// <summary>
/// 目線のボーン（頭と両目）。KotodamaModel が素体を読み込んだ時に設定する
/// </summary>
public class KotodamaEye : MonoBehaviour
{
	public GameObject HeadObj;
	public GameObject LeftEyeObj;
	public GameObject RightEyeObj;
}
