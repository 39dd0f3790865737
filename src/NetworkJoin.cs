/*
 * Exposes connection flags and per-screen view IDs. Both flags can be set only inside this class.
 */
using UnityEngine;

/// <summary>
/// 通信対戦の接続状態。接続していなければバトルは端末内のCPU戦になる
/// </summary>
public class NetworkJoin : SingletonMonoBehaviour<NetworkJoin>
{
	public bool Connected { get; private set; }
	public bool IsHost { get; private set; }

	//  接続時に割り当てた、画面ごとの NetworkViewID
	private NetworkViewID[] viewIdList = new NetworkViewID[System.Enum.GetValues(typeof(NetworkViewIdList)).Length];

	public NetworkViewID GetNetworkViewId(NetworkViewIdList id)
	{
		// The index is the enum value, so NetworkViewIdList values must run from 0 to the count
		// minus one.
		return viewIdList[(int)id];
	}
}
