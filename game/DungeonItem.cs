/*
 * Serializable item definition used both as a loot-table template and as a held inventory entry,
 * with type, user, value, duration, level requirement, count and status effect.
 */
using UnityEngine;

[System.Serializable]
public class DungeonItem {
	public string itemName;
	public GameObject uGuiItemIconContainer;
	public GameObject uGuiListItemContainer;
	public int storePrice;
	public ItemTypes itemType;
	public PotionTypes potionType;
	public ItemUsers itemUser;
	public int itemValue;
	public int itemDuration;
	public int itemLevelRequired;
	public int itemCount;
	public int itemID;
	public StatusEffect statusEffect;

	/// <summary>
	/// Builds a new item field by field; the GameObject icon and list containers are shared
	/// references, not duplicated objects.
	/// </summary>
	public virtual DungeonItem CopyItem() {
		DungeonItem newItem = new DungeonItem();
		newItem.itemName = itemName;
		newItem.uGuiItemIconContainer = uGuiItemIconContainer;
		newItem.uGuiListItemContainer = uGuiListItemContainer;
		newItem.itemType = itemType;
		newItem.potionType = potionType;
		newItem.itemUser = itemUser;
		newItem.itemValue = itemValue;
		newItem.itemDuration = itemDuration;
		newItem.itemCount = itemCount;
		newItem.itemID = itemID;
		newItem.statusEffect = statusEffect;
		newItem.itemLevelRequired = itemLevelRequired;
		return newItem;
	}
}
