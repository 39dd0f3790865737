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
		/// <summary>Only a test sets this: the store then takes payment and keeps the purchase until it is consumed.</summary>
		public static bool Paid;

		static readonly List<StorePurchase> owned = new List<StorePurchase>();

		/// <summary>Purchases paid for and not consumed yet.</summary>
		public static void QueryInventory(Action<List<StorePurchase>> done)
		{
			done(new List<StorePurchase>(owned));
		}

		/// <summary>Buys productId; done gets null when nothing was paid.</summary>
		public static void Purchase(string productId, Action<StorePurchase> done)
		{
			if (!Paid) { done(null); return; }
			StorePurchase p = new StorePurchase { productId = productId, signedData = "{\"productId\":\"" + productId + "\"}", signature = "" };
			owned.Add(p);
			done(p);
		}

		public static void Consume(StorePurchase purchase)
		{
			owned.Remove(purchase);
		}
	}
}
