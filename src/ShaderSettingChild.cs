/*
 * Keeps a static list of live objects using this component and flags the list as changed whenever
 * one is added or removed.
 */
using UnityEngine;
using System.Collections.Generic;//List

public class ShaderSettingChild : MonoBehaviour
{
	public static bool ListUpdate;
	public static List<GameObject> shaderObjectList = new List<GameObject>();

	void Awake()
	{
		shaderObjectList.Add( gameObject );
		ListUpdate = true;
	}
	
	void OnDestroy()
	{
		shaderObjectList.Remove( gameObject );
		ListUpdate = true;
	}
}
