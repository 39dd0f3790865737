using UnityEngine;

using Ionic.Zlib;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// スクリプトチェックを行う
/// </summary>
public class ScriptChecker : MonoBehaviour
{


}
