// Stand-in for the app store (in-app billing): it answers unpaid — no purchase is made and none is owned.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A purchase the store reports: the signed receipt sent to the game server for checking.</summary>
	public class StorePurchase
	{
		public string productId, signedData, signature;
	}

	public static class Store
	{
		/// <summary>Purchases paid for and not consumed yet: none.</summary>
		public static void QueryInventory(Action<List<StorePurchase>> done)
		{
			done(new List<StorePurchase>());
		}

		/// <summary>Buys productId; done gets null, as nothing is paid.</summary>
		public static void Purchase(string productId, Action<StorePurchase> done)
		{
			done(null);
		}
	}
}
