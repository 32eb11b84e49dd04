// Stand-in for the Google Play billing plug-in: no store is reached and every purchase answers
// unpaid (refused). Reports go to the log and to the events below.
using System;
using UnityEngine;

public static class GoogleIAB
{
	// Only the tests set this (internal, visible to the test assembly alone).
	internal static bool paid;

	public static event Action billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;

	public static void init(string publicKey)
	{
		Debug.Log("[Billing] init: billing supported");
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("[Billing] queryInventory: " + string.Join(", ", skus));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!paid)
		{
			Debug.Log("[Billing] purchase refused: " + sku + " (unpaid)");
			return;
		}
		Debug.Log("[Billing] purchase succeeded: " + sku);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku);
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("[Billing] consumeProduct: " + sku);
	}
}
