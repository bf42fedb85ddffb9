using UnityEngine;

[System.Serializable]
public class BroadcastPurchaseOrEquipItem : MonoBehaviour
{
	// Called from DungeonItemInventory on UGUI
	public virtual void PurchaseOrEquipItem()
	{
		bool bPurchase = false;
		if(transform.parent.parent.parent.gameObject.name == "Store View") {				// find out if we're in the inventory or the store screen			
			bPurchase = true;
		}
		
		GameObject go = GameObject.Find("Dungeon");
		DungeonGUI dGUI = go.GetComponent(typeof(DungeonGUI)) as DungeonGUI;
		DungeonIcon icon = gameObject.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
		if(dGUI && !bPurchase) {		// if we're in the inventory screen, equip the item
			Debug.Log ("PurchaseOrEquipItem: " + icon + " gItem: " + icon.gItem);
			
			// Reset button to accept input
			GameObject gInventory = GameObject.Find("uGUI/Inventory Canvas/Inventory Bg");
			
			if(gInventory) {	// Hide controller, if we're using one
				Debug.Log("Resetting Default Button");
				gInventory.SendMessage("SetDefButton");
			}
			
			dGUI.ClickItemUGui(icon);
		} else {						// if in the store screen, purchase the item
			Debug.Log("Searching for StoreHandler");
			GameObject go2 = GameObject.Find("UIStoreHandler");
			if(go2) {
				Debug.Log("Found StoreHandler - sending message");
				StoreHandler store = go2.GetComponent(typeof(StoreHandler)) as StoreHandler;
			    icon = gameObject.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
				store.PurchaseItemUGui(icon);
			}
		}
	}
}
