// Stands in for the OUYA store of the OUYA SDK: every purchase request answers unpaid; it keeps the list of products asked for.
using System.Collections.Generic;

public static class OuyaStore
{
	public static readonly List<string> Requested = new List<string>();

	// Returns whether the product was bought: never.
	public static bool RequestPurchase(string sku)
	{
		Requested.Add(sku);
		return false;
	}
}
