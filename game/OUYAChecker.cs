using UnityEngine;

// Asks the OUYA store for a product. Sits on "OUYAChecker", present on OUYA hardware only.
[System.Serializable]
public class OUYAChecker : MonoBehaviour
{
	public virtual void PurchaseProduct(string sku)
	{
		Debug.Log("OUYA: requesting purchase of " + sku);
		bool bPurchased = OuyaStore.RequestPurchase(sku);
		Debug.Log("OUYA: purchase of " + sku + (bPurchased ? " completed" : " not completed"));
	}
}
