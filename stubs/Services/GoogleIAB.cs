// Stands in for the Prime31 Google Play in-app billing plugin (GoogleIAB): billing answers unpaid, nothing is ever bought.
public static class GoogleIAB
{
	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
	}

	// The purchase does not go through: no product is granted.
	public static void purchaseProduct(string sku)
	{
	}
}
