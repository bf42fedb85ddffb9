/*
 * Keeps the party inventory as three parallel stores: a list of item copies plus an ID array and a
 * count array that match it index by index. Start rebuilds the list from the saved ID and count
 * arrays through the loot table. It then adds purchased weapons and armor read from PlayerPrefsX,
 * skipping any ID already held or equipped by a player in the current map, and loads the gold
 * amount from an ES2 file. AddInventory and RemoveInventory keep all three stores in step.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DungeonInventory : MonoBehaviour {
	public int gCurrentItemID = 0;
	
	/// <summary>
	/// GetItemByID compares each entry's itemID field, so an entry's position in this array does
	/// not have to equal its ID.
	/// </summary>
	public DungeonItem[] gLootTable;	// Index by ItemID
	/// <summary>
	/// Holds copies of loot-table items, so count changes here leave the templates untouched; entry
	/// i matches gInventoryIDList[i] and gInventoryCountList[i].
	/// </summary>
	public Array gInventoryList = new Array();
	[HideInInspector]
	public int[] gInventoryIDList;
	[HideInInspector]
	public int[] gInventoryCountList;
	[HideInInspector]
	public int gGoldAmount;

	public GameObject EgonWeaponUguiIconContainer;
	public GameObject EgonWeaponUguiListItemContainer;
	public GameObject EgonArmorUguiIconContainer;
	public GameObject EgonArmorUguiListItemContainer;
	public GameObject PeterWeaponUguiIconContainer;
	public GameObject PeterWeaponUguiListItemContainer;
	public GameObject PeterArmorUguiIconContainer;
	public GameObject PeterArmorUguiListItemContainer;
	public GameObject RayWeaponUguiIconContainer;
	public GameObject RayWeaponUguiListItemContainer;
	public GameObject RayArmorUguiIconContainer;
	public GameObject RayArmorUguiListItemContainer;
	public GameObject WinstonWeaponUguiIconContainer;
	public GameObject WinstonWeaponUguiListItemContainer;
	public GameObject WinstonArmorUguiIconContainer;
	public GameObject WinstonArmorUguiListItemContainer;
	public GameObject PotionRedUguiIconContainer;
	public GameObject PotionRedUguiListItemContainer;
	public GameObject PotionBlueUguiIconContainer;
	public GameObject PotionBlueUguiListItemContainer;
	public GameObject PotionGreenUguiIconContainer;
	public GameObject PotionGreenUguiListItemContainer;
	public GameObject PotionFalseToothUguiIconContainer;
	public GameObject PotionFalseToothUguiListItemContainer;
	public GameObject BasicKeyUguiListItemContainer;
	public GameObject FancyKeyUguiListItemContainer;
	public GameObject GoldUguiListItemContainer;
	
	public virtual void Start() {
		// start with preset index
		// don't load weapons and armor except from the store, so the player can equip them
		for( int i = 0; i < gInventoryIDList.Length; i++ ) {
			Debug.Log("Loading inventory");
			// IDs with no match in the loot table are skipped here.
			DungeonItem savedItem = GetItemByID(gInventoryIDList[i]);
			if(savedItem != null) {
				savedItem = savedItem.CopyItem();
				savedItem.itemCount = gInventoryCountList[i];
				gInventoryList.Push(savedItem);
				Debug.Log("savedItem: " + savedItem.itemName + ", itemCount: " + savedItem.itemCount);
			} 
		}
		
		
		int[] loadArray = null;
		DungeonItem loadItem = null;
		bool toggleSkip = false;
		
		loadArray = PlayerPrefsX.GetIntArray("PurchasedWeapons");

		// Figure out who's in the current map
		// Make sure those people don't have equipped items in their inventory
		// Prevents overriding the starting equip list
		GameObject dungeonMasterObject = GameObject.Find("Dungeon");
		// If there is no "Dungeon" object or it lacks a DungeonMaster, currentPlayers stays null
		// and the equipped-item check below is skipped.
		DungeonMaster dungeonMaster = (!(bool) dungeonMasterObject ? null : dungeonMasterObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster);
		Transform[] currentPlayers = (!(bool) dungeonMaster ? null : dungeonMaster.GetPlayerList());
		PlayerInfo playerInfo = null;
		
		for(int i=0; i<loadArray.Length; i++) {
			toggleSkip = false;
			
			for(int j=0; j<gInventoryIDList.Length; j++) {
				
				// An ID already in the saved list is not added a second time; for example, if
				// weapon 7 was purchased and 7 is already in gInventoryIDList, it is skipped.
				if(gInventoryIDList[j] == loadArray[i]) {		// Found it
					toggleSkip = true;
					break;
					
				}
			}// END - for(j)
			
			if(currentPlayers != null && !toggleSkip) {
				for(int j=0; j<currentPlayers.Length; j++) {
					playerInfo = !(bool) currentPlayers[j] ? null : currentPlayers[j].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
					// A weapon that a player in this map already has equipped stays out of the
					// inventory.
					if(playerInfo && playerInfo.gEquippedWeaponID == loadArray[i]) {
						Debug.Log ("Not Adding - Wrong Player");
						toggleSkip = true;
						break;
					}
				}// END - for(j)
			}// END - If not found and if there are players in the inventory already
			
			if(toggleSkip) continue;	// Get to the next weapon
			
			loadItem = GetItemByID(loadArray[i]);
			if(loadItem != null) AddInventory(loadItem);
		}// END - for(i)
			
		
		loadArray = PlayerPrefsX.GetIntArray("PurchasedArmor");
			
		for(int i=0; i<loadArray.Length; i++) {
			toggleSkip = false;
			
			for(int j=0; j<gInventoryIDList.Length; j++) {
				if(gInventoryIDList[j] == loadArray[i]) {		// Found it
					toggleSkip = true;
					break;
					
				}
			}// END - for(j)
			
			if(currentPlayers != null && !toggleSkip) {
				for(int j=0; j<currentPlayers.Length; j++) {
					playerInfo = !(bool) currentPlayers[j] ? null : currentPlayers[j].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
					// Same rule as for weapons, checked against the equipped armor ID.
					if(playerInfo && playerInfo.gEquippedArmorID == loadArray[i]) {
						toggleSkip = true;
						break;
					}
				}// END - for(j)
			}// END - If not found and if there are players in the inventory already
			
			if(toggleSkip) continue;	// Get to the next weapon
			
			loadItem = GetItemByID(loadArray[i]);
			if(loadItem != null) AddInventory(loadItem);
		}// END - for(i)

		
		Debug.Log("Trying to load gold");
		// Gold comes from the "GoldAmount" key when the save file exists; otherwise it starts at
		// zero.
		if(ES2.Exists ("IaG.txt")) {
			ES2Reader reader = null;
				
				reader = ES2Reader.Create("IaG.txt");
				gGoldAmount = reader.Read<int>("GoldAmount");
				reader.Dispose();				
				
		}
		else {
			gGoldAmount = 0;
		}
		
		Debug.Log("Setting gold amount = "+gGoldAmount);	
	}	
	
	/// <summary>
	/// Only the first entry with a matching itemID is looked at. Potions merge counts, so holding 2
	/// and adding an item with itemCount 3 leaves 5, mirrored into gInventoryCountList. A
	/// non-potion that is already held is ignored, so it is never duplicated.
	/// </summary>
	public virtual void AddInventory(DungeonItem thisItem) {
		for( int i = 0; i < gInventoryList.length; i++ ) {
			object listEntry = gInventoryList[i];
			if(!(listEntry is DungeonItem)) { listEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(listEntry, typeof(DungeonItem)); }
			DungeonItem invItem = (DungeonItem)listEntry;			
			if( invItem.itemID == thisItem.itemID ) {
				if( thisItem.itemType == ItemTypes.Potion ) {
					invItem.itemCount = invItem.itemCount + thisItem.itemCount;
					gInventoryCountList[i] = invItem.itemCount;
				}
				return;
			}
		}
		DungeonItem newItem = thisItem.CopyItem();
		gInventoryList.Push(newItem);
		// Built-in arrays cannot grow, so each one is wrapped in a UnityScript Array, pushed onto
		// and converted back to int[].
		Array newInvIDList = new Array(gInventoryIDList);
		newInvIDList.Push(newItem.itemID);
		gInventoryIDList = (int[])newInvIDList.ToBuiltin( typeof(int) );
		Array newInvCountList = new Array(gInventoryCountList);
		newInvCountList.Push(newItem.itemCount);
		gInventoryCountList = (int[])newInvCountList.ToBuiltin( typeof(int) );
	}
	
	/// <summary>
	/// Takes exactly one unit from the first entry with a matching itemID, whatever its type. At
	/// zero or below, the entry is removed at the same index from all three stores so they stay
	/// aligned. Nothing happens if the item is not held.
	/// </summary>
	public virtual void RemoveInventory(DungeonItem thisItem) {
		for( int i = 0; i < gInventoryList.length; i++ ) {
			object listEntry = gInventoryList[i];
			if(!(listEntry is DungeonItem)) { listEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(listEntry, typeof(DungeonItem)); }
			DungeonItem invItem = (DungeonItem)listEntry;			
			if( invItem.itemID == thisItem.itemID ) {
				invItem.itemCount = invItem.itemCount - 1;
				gInventoryCountList[i] = invItem.itemCount;
				if( invItem.itemCount <= 0 ) {
					gInventoryList.RemoveAt( i );
					Array newInvIDList = new Array(gInventoryIDList);
					newInvIDList.RemoveAt( i );
					gInventoryIDList = (int[])newInvIDList.ToBuiltin( typeof(int) );
					Array newInvCountList = new Array(gInventoryCountList);
					newInvCountList.RemoveAt( i );
					gInventoryCountList = (int[])newInvCountList.ToBuiltin( typeof(int) );
				}
				break;
			}
		}
	}

	public virtual void AddGold(int amount) {
		gGoldAmount += amount;
	}
	
	public virtual void ReplaceGold(int amount) {
		gGoldAmount = amount;
	}

	/// <summary>
	/// Keys are matched by itemValue rather than itemID, and the held copy is returned, or null if
	/// none matches.
	/// </summary>
	public virtual DungeonItem HasDoorKey(int keyID) {
		DungeonItem[] invList = (DungeonItem[])gInventoryList.ToBuiltin( typeof(DungeonItem) );
		for( int i = 0; i < invList.Length; i++ ) {
			if( invList[i].itemType == ItemTypes.Key && invList[i].itemValue == keyID ) {
				return invList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the loot-table template itself, not a copy, so callers that change fields such as
	/// itemCount copy it first, as Start and AddInventory do.
	/// </summary>
	public virtual DungeonItem GetItemByID(int itemID) {
		for( int i = 0; i < gLootTable.Length; i++ ) {
			if( gLootTable[i].itemID == itemID ) {
				return gLootTable[i];
			}
		}
		return null;
	}
}
