// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager): billing is a service
// that is not rebuilt. init reports billing supported; every purchase answers failed (unpaid), unless a
// test's own call to PayNextPurchase made it pay once.
using System;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void Supported() { billingSupportedEvent?.Invoke(); }
		internal static void Succeeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void Failed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	}

	public static class GoogleIAB
	{
		static bool payNext;

		/// <summary>For a test only: the next purchase is answered as paid.</summary>
		public static void PayNextPurchase() { payNext = true; }

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init");
			GoogleIABManager.Supported();
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("GoogleIAB.purchaseProduct " + sku);
			if (payNext)
			{
				payNext = false;
				GoogleIABManager.Succeeded(new GooglePurchase { productId = sku });
			}
			else GoogleIABManager.Failed("Unable to buy item (response: 6:Error)", 6);
		}
	}
}
