using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// An item of the uGUI inventory and store lists. When the gamepad selects it, the list scrolls to it;
// when it is clicked, BroadcastPurchaseOrEquipItem equips or buys it.
[System.Serializable]
public class DungeonItemInventory : MonoBehaviour, ISelectHandler
{
	public float itemNumber;			// place in the list, counted from 0
	
	public virtual void Start()
	{
		Button button = GetComponent(typeof(Button)) as Button;
		if(button)
			button.onClick.AddListener(PurchaseOrEquipItem);
	}
	
	// Sent by DungeonGUI and StoreHandler as they fill the lists: (item number, list count)
	public virtual void SetItemNumber(Vector2 itemNum)
	{
		itemNumber = itemNum.x;
	}
	
	public virtual void OnSelect(BaseEventData eventData)
	{
		if(transform.parent.parent.parent.gameObject.name == "Store View") {		// the store's list, else the inventory's
			GameObject storeObject = GameObject.Find("UIStoreHandler");
			if(storeObject) {
				StoreHandler store = storeObject.GetComponent(typeof(StoreHandler)) as StoreHandler;
				store.UpdateScrollRect(itemNumber);
			}
		} else {
			GameObject dungeonObject = GameObject.Find("Dungeon");
			if(dungeonObject) {
				DungeonGUI dGUI = dungeonObject.GetComponent(typeof(DungeonGUI)) as DungeonGUI;
				if(dGUI)
					dGUI.UpdateScrollRect(itemNumber);
			}
		}
	}
	
	public virtual void PurchaseOrEquipItem()
	{
		BroadcastPurchaseOrEquipItem broadcast = GetComponent(typeof(BroadcastPurchaseOrEquipItem)) as BroadcastPurchaseOrEquipItem;
		if(broadcast)
			broadcast.PurchaseOrEquipItem();
	}
}
