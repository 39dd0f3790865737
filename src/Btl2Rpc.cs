/*
 * Prepares the battle's network state. Btl2Main.Start calls RpcInit before it builds Btl2System
 * from the two flags. When NetworkJoin is connected, RpcInit enables versus mode, attaches a
 * NetworkView with the battle view id and state synchronization turned off, and records the host
 * role. When not connected, both flags stay false.
 */
using UnityEngine;
using Kotodama;

public class Btl2Rpc : MonoBehaviour {
	
	private const string WAIT_BATTLE_START = "BattleStart";

	/// <summary>
	/// Bundles the round, rally count, hand index and owner of a play, with isPlay starting out
	/// false.
	/// </summary>
	private class RPCInfo {
		public int round;
		public int rallyCount;
		public int handIdx;
		public OnselfCheck isUser;
		public bool isPlay;
		
		public RPCInfo(int round,int rally_count,int idx,OnselfCheck is_user)
		{
			this.round = round;
			this.rallyCount = rally_count;
			this.handIdx = idx;
			this.isUser = is_user;
			this.isPlay = false;
		}
	}
	
	public bool netVsmode;
	public bool isHost;
	
	
	NetworkView nView;
	
	
	public void RpcInit()
	{
		// When not connected, no NetworkView is added and netVsmode and isHost keep their field
		// values.
		if (SingletonMonoBehaviour<NetworkJoin>.instance.Connected){
			netVsmode = true;
		
			nView = gameObject.AddComponent<NetworkView>();
		
			nView.viewID = SingletonMonoBehaviour<NetworkJoin>.instance.GetNetworkViewId(NetworkViewIdList.BattleMain);
			nView.stateSynchronization = NetworkStateSynchronization.Off;
		
			if (SingletonMonoBehaviour<NetworkJoin>.instance.IsHost){
				isHost = true;
			}
		}
		
	}
	
	public void RpcSend()
	{
		
	}
	
}
