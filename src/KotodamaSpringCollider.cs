using UnityEngine;

/// <summary>
/// 揺れものが当たる部位（モデルのアセットに置かれる）。KotodamaModel が一覧を持ち、コピー用の体からは外す
/// </summary>
public class KotodamaSpringCollider : MonoBehaviour
{
}
