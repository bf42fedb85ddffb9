// Stands in for the Prime31 Google Play in-app billing plugin (GoogleIAB): billing answers unpaid, nothing is ever bought;
// it keeps the list of products asked for.
using System.Collections.Generic;

public static class GoogleIAB
{
	public static readonly List<string> Requested = new List<string>();

	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
	}

	// The purchase does not go through: no product is granted.
	public static void purchaseProduct(string sku)
	{
		Requested.Add(sku);
	}
}
