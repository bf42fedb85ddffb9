// Stands in for the OUYA store of the OUYA SDK: every purchase request answers unpaid.
public static class OuyaStore
{
	// Returns whether the product was bought: never.
	public static bool RequestPurchase(string sku)
	{
		return false;
	}
}
