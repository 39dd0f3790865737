using UnityEngine;

using Ionic.Zlib;


/// <summary>
/// スクリプトチェックを行う
/// </summary>
public class ScriptChecker : MonoBehaviour
{


}
