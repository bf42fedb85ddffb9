/*
 * Rebuilds the character card's inventory list for the tab in gCurrentTab. It shows the inventory
 * view, reveals toggles only for heroes in the party, destroys the old entries, creates one entry
 * per matching item, fills in their labels and bonuses, and links explicit controller navigation
 * between the entries, the hero toggles and the tab toggles. bPopulatingInventory is set at the
 * start and cleared when the rebuild reaches its end. iScrollViewCount is left equal to the number
 * of item entries, which UpdateScrollRect uses to map an index to a scroll position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class DungeonGUI : MonoBehaviour
{
	public virtual void PopulateInventoryListUGui()
	{
		PlayerInfo cardPlayer = gCardEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
		bPopulatingInventory = true;
		guCardCharacterSheet.gameObject.SetActive(false);
		guCardInventoryView.gameObject.SetActive(true);
		uGUIComponentsObj.guInvLevelLabel.gameObject.SetActive(true);
		uGUIComponentsObj.guCardPurchasedFoundGroup.SetActive(false);
		uGUIComponentsObj.guCardCharToggleAegon.gameObject.SetActive(false);
		uGUIComponentsObj.guCardCharTogglePayter.gameObject.SetActive(false);
		uGUIComponentsObj.guCardCharToggleRoy.gameObject.SetActive(false);
		uGUIComponentsObj.guCardCharToggleWinston.gameObject.SetActive(false);
		// Each party member reveals the toggle for its name. Names other than the four listed
		// reveal nothing.
		Transform[] players = gDM.GetPlayerList();
		for (int i = 0; i < players.Length; i = i + 1)
		{
			PlayerInfo playerInfo = players[i].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			string playerName = playerInfo.GetPlayerName();
			if (playerName == "Aegon")
			{
				uGUIComponentsObj.guCardCharToggleAegon.gameObject.SetActive(true);
			}
			else if (playerName == "Payter")
			{
				uGUIComponentsObj.guCardCharTogglePayter.gameObject.SetActive(true);
			}
			else if (playerName == "Roy")
			{
				uGUIComponentsObj.guCardCharToggleRoy.gameObject.SetActive(true);
			}
			else if (playerName == "Failston")
			{
				uGUIComponentsObj.guCardCharToggleWinston.gameObject.SetActive(true);
			}
		}
		// Navigation is a struct, so each change reads a copy, edits it and assigns it back. Close
		// defaults to the Payter toggle on both sides. When the Winston toggle is visible, Close's
		// left goes to it. Otherwise Roy's right goes to Close and Close's left goes to Roy.
		Navigation closeNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
		closeNavigation.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
		uGUIComponentsObj.guCardCharCloseButton.navigation = closeNavigation;
		closeNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
		closeNavigation.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
		uGUIComponentsObj.guCardCharCloseButton.navigation = closeNavigation;
		if (uGUIComponentsObj.guCardCharToggleWinston.gameObject.activeSelf)
		{
			closeNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
			closeNavigation.selectOnLeft = uGUIComponentsObj.guCardCharToggleWinston;
			uGUIComponentsObj.guCardCharCloseButton.navigation = closeNavigation;
		}
		else
		{
			Navigation royNavigation = uGUIComponentsObj.guCardCharToggleRoy.navigation;
			royNavigation.selectOnRight = uGUIComponentsObj.guCardCharCloseButton;
			uGUIComponentsObj.guCardCharToggleRoy.navigation = royNavigation;
			closeNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
			closeNavigation.selectOnLeft = uGUIComponentsObj.guCardCharToggleRoy;
			uGUIComponentsObj.guCardCharCloseButton.navigation = closeNavigation;
		}
		Debug.Log("Populate Inventory List UGUI: " + gCurrentTab + ", " + cardPlayer.GetPlayerName());
		// A copy of the inventory sorted by CompareWeaponsArmor; entries are created in this
		// order.
		DungeonItem[] sortedInventory = (DungeonItem[])gInventory.gInventoryList.ToBuiltin(typeof(DungeonItem));
		Array.Sort(sortedInventory, new Comparison<DungeonItem>(CompareWeaponsArmor));
		// GetComponentsInChildren includes the list object itself, and the name check keeps it.
		// Destroy is deferred to the end of the frame, so old entries are still children while
		// this call runs.
		Component[] componentsInChildren = guCardInventoryList.transform.GetComponentsInChildren(typeof(Transform), true);
		int childIndex = 0;
		for (int length = componentsInChildren.Length; childIndex < length; childIndex++)
		{
			if (componentsInChildren[childIndex].gameObject.name != guCardInventoryList.gameObject.name)
			{
				UnityEngine.Object.Destroy(componentsInChildren[childIndex].gameObject);
			}
		}
		ItemTypes itemTypes = default(ItemTypes);
		bool forCardHeroOnly = false;
		// Tabs 1 and 2 list weapons and armour usable by the card's hero. Tabs 3 and 4 list
		// potions and keys for everyone. Any other tab returns with the list already cleared.
		switch (gCurrentTab)
		{
		case 1:
			itemTypes = ItemTypes.Weapon;
			forCardHeroOnly = true;
			break;
		case 2:
			itemTypes = ItemTypes.Armor;
			forCardHeroOnly = true;
			break;
		case 3:
			itemTypes = ItemTypes.Potion;
			forCardHeroOnly = false;
			break;
		case 4:
			itemTypes = ItemTypes.Key;
			forCardHeroOnly = false;
			break;
		default:
			return;
		}
		GameObject listItem = null;
		Button previousButton = null;
		DungeonItem dungeonItem = null;
		Transform childPart = null;
		// Extra entries come before the item loop: on the key tab, a gold entry when gold is above
		// 0; on the weapon or armour tab, the hero's equipped item, marked with its equipped icon.
		// These entries are not counted in itemNumber or iScrollViewCount and get no navigation
		// links.
		if (itemTypes == ItemTypes.Key && gInventory.gGoldAmount > 0)
		{
			listItem = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)gInventory.GoldUguiListItemContainer);
			// Setting transform.parent keeps the world position, so scale is reset to 1 and local
			// z to 0. The quaternion's raw y component, not an angle, is also zeroed.
			listItem.transform.parent = guCardInventoryList.transform;
			listItem.transform.localScale = new Vector3(1f, 1f, 1f);
			Vector3 localPosition = listItem.transform.localPosition;
			localPosition.z = 0;
			listItem.transform.localPosition = localPosition;
			Quaternion localRotation = listItem.transform.localRotation;
			localRotation.y = 0;
			listItem.transform.localRotation = localRotation;
			SetItemCountUGui(listItem.transform, gInventory.gGoldAmount);
		}
		else if (itemTypes == ItemTypes.Weapon || itemTypes == ItemTypes.Armor)
		{
			if (cardPlayer.GetEquippedWeapon() != null)
			{
				Debug.Log("Adding Equipped Item: " + cardPlayer.GetEquippedWeapon().itemID + ", " + cardPlayer.GetPlayerName());
			}
			// The weapon tab reads the equipped weapon and the armour tab the equipped armour.
			// When nothing is equipped, no entry is added.
			dungeonItem = (itemTypes != ItemTypes.Weapon) ? cardPlayer.GetEquippedArmor() : cardPlayer.GetEquippedWeapon();
			if (dungeonItem != null)
			{
				Debug.Log("Adding: " + dungeonItem.itemName);
				Debug.Log("Adding: " + dungeonItem.uGuiListItemContainer.name);
				listItem = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)dungeonItem.uGuiListItemContainer);
				listItem.transform.parent = guCardInventoryList.transform;
				listItem.transform.localScale = new Vector3(1f, 1f, 1f);
				Vector3 localPosition = listItem.transform.localPosition;
				localPosition.z = 0;
				listItem.transform.localPosition = localPosition;
				Quaternion localRotation = listItem.transform.localRotation;
				localRotation.y = 0;
				listItem.transform.localRotation = localRotation;
				childPart = listItem.transform.Find("Item Icon/Item Name");
				if ((bool)childPart)
				{
					Text nameText = childPart.GetComponent(typeof(Text)) as Text;
					if ((bool)nameText)
					{
						nameText.text = dungeonItem.itemName;
					}
				}
				childPart = listItem.transform.Find("Item Icon/Equipped Icon");
				if ((bool)childPart)
				{
					Image image = childPart.GetComponent(typeof(Image)) as Image;
					if ((bool)image)
					{
						image.enabled = true;
					}
				}
				Transform levelText = listItem.transform.Find("Level Required/Text");
				if ((bool)levelText)
				{
					Debug.Log("Adding Level Required: " + dungeonItem.itemLevelRequired);
					Text levelLabel = levelText.GetComponent(typeof(Text)) as Text;
					levelLabel.text = string.Empty + dungeonItem.itemLevelRequired;
				}
				childPart = listItem.transform.Find("Price");
				if ((bool)childPart)
				{
					Text priceText = childPart.GetComponent(typeof(Text)) as Text;
					if ((bool)priceText)
					{
						priceText.text = " ";
					}
				}
				if (itemTypes == ItemTypes.Weapon)
				{
					SetWeaponBonusUGui(listItem.transform, dungeonItem.itemValue, dungeonItem.statusEffect);
				}
				else
				{
					SetArmorBonusUGui(listItem.transform, dungeonItem.itemValue, dungeonItem.statusEffect);
				}
			}
		}
		// itemNumber counts created entries from 0 and iScrollViewCount counts them from 1.
		int itemNumber = -1;
		iScrollViewCount = 0;
		for (int itemIndex = 0; itemIndex < sortedInventory.Length; itemIndex = itemIndex + 1)
		{
			listItem = null;
			if (sortedInventory[itemIndex].itemType == itemTypes)
			{
				// For hero-only tabs, the item's itemUser as an int must equal the hero's
				// portraitIndex + 1, or be All. Example: portraitIndex 0 accepts items whose
				// itemUser value is 1.
				if (!forCardHeroOnly || (int)sortedInventory[itemIndex].itemUser == gCardEntity.stats.portraitIndex + 1 || sortedInventory[itemIndex].itemUser == ItemUsers.All)
				{
					Debug.Log("inventory[i]: " + sortedInventory[itemIndex].itemName);
					listItem = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)sortedInventory[itemIndex].uGuiListItemContainer);
					listItem.transform.parent = guCardInventoryList.transform;
					listItem.transform.localScale = new Vector3(1f, 1f, 1f);
					Vector3 localPosition = listItem.transform.localPosition;
					localPosition.z = 0;
					listItem.transform.localPosition = localPosition;
					Quaternion localRotation = listItem.transform.localRotation;
					localRotation.y = 0;
					listItem.transform.localRotation = localRotation;
				}
			}
			if (!listItem)
			{
				continue;
			}
			Button button = listItem.GetComponent(typeof(Button)) as Button;
			itemNumber++;
			Navigation navigation;
			// The first entry's up points to the Payter toggle. All four hero toggles point down
			// to it, and all five tab toggles point left to it. Each later entry is chained up and
			// down with the previous one.
			if (itemNumber == 0)
			{
				navigation = button.navigation;
				navigation.selectOnUp = uGUIComponentsObj.guCardCharTogglePayter;
				button.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharTogglePayter.navigation;
				navigation.selectOnDown = button;
				uGUIComponentsObj.guCardCharTogglePayter.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleAegon.navigation;
				navigation.selectOnDown = button;
				uGUIComponentsObj.guCardCharToggleAegon.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleRoy.navigation;
				navigation.selectOnDown = button;
				uGUIComponentsObj.guCardCharToggleRoy.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleWinston.navigation;
				navigation.selectOnDown = button;
				uGUIComponentsObj.guCardCharToggleWinston.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleStats.navigation;
				navigation.selectOnLeft = button;
				uGUIComponentsObj.guCardCharToggleStats.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
				navigation.selectOnLeft = button;
				uGUIComponentsObj.guCardCharToggleWeapon.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleArmor.navigation;
				navigation.selectOnLeft = button;
				uGUIComponentsObj.guCardCharToggleArmor.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharTogglePotions.navigation;
				navigation.selectOnLeft = button;
				uGUIComponentsObj.guCardCharTogglePotions.navigation = navigation;
				navigation = uGUIComponentsObj.guCardCharToggleMisc.navigation;
				navigation.selectOnLeft = button;
				uGUIComponentsObj.guCardCharToggleMisc.navigation = navigation;
			}
			else
			{
				navigation = button.navigation;
				navigation.selectOnUp = previousButton;
				button.navigation = navigation;
				navigation = previousButton.navigation;
				navigation.selectOnDown = button;
				previousButton.navigation = navigation;
			}
			// Every entry sets its down to the Payter toggle. The next entry then overwrites that
			// with itself, so only the last entry wraps to Payter. The hero toggles' up and the
			// tab toggles' right are rewritten on each pass, so they end on the last entry.
			navigation = button.navigation;
			navigation.selectOnDown = uGUIComponentsObj.guCardCharTogglePayter;
			button.navigation = navigation;
			navigation = button.navigation;
			navigation.selectOnLeft = uGUIComponentsObj.guCardCharToggleMisc;
			button.navigation = navigation;
			navigation = button.navigation;
			navigation.selectOnRight = uGUIComponentsObj.guCardCharToggleWeapon;
			button.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharTogglePayter.navigation;
			navigation.selectOnUp = button;
			uGUIComponentsObj.guCardCharTogglePayter.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleAegon.navigation;
			navigation.selectOnUp = button;
			uGUIComponentsObj.guCardCharToggleAegon.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleRoy.navigation;
			navigation.selectOnUp = button;
			uGUIComponentsObj.guCardCharToggleRoy.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleWinston.navigation;
			navigation.selectOnUp = button;
			uGUIComponentsObj.guCardCharToggleWinston.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleStats.navigation;
			navigation.selectOnRight = button;
			uGUIComponentsObj.guCardCharToggleStats.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
			navigation.selectOnRight = button;
			uGUIComponentsObj.guCardCharToggleWeapon.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleArmor.navigation;
			navigation.selectOnRight = button;
			uGUIComponentsObj.guCardCharToggleArmor.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharTogglePotions.navigation;
			navigation.selectOnRight = button;
			uGUIComponentsObj.guCardCharTogglePotions.navigation = navigation;
			navigation = uGUIComponentsObj.guCardCharToggleMisc.navigation;
			navigation.selectOnRight = button;
			uGUIComponentsObj.guCardCharToggleMisc.navigation = navigation;
			previousButton = button;
			iScrollViewCount++;
			// Passes (zero-based index, running count) to any SetItemNumber handler on the entry.
			// Unity's default SendMessage logs an error if none exists.
			listItem.SendMessage("SetItemNumber", new Vector2(itemNumber, iScrollViewCount));
			childPart = listItem.transform.Find("Item Icon/Item Name");
			if ((bool)childPart)
			{
				Text nameText = childPart.GetComponent(typeof(Text)) as Text;
				if ((bool)nameText)
				{
					nameText.text = sortedInventory[itemIndex].itemName;
				}
			}
			Transform levelText = listItem.transform.Find("Level Required/Text");
			if ((bool)levelText)
			{
				Debug.Log("Adding Level Required: " + sortedInventory[itemIndex].itemLevelRequired);
				Text levelLabel = levelText.GetComponent(typeof(Text)) as Text;
				levelLabel.text = string.Empty + sortedInventory[itemIndex].itemLevelRequired;
			}
			childPart = listItem.transform.Find("Price");
			if ((bool)childPart)
			{
				Text priceText = childPart.GetComponent(typeof(Text)) as Text;
				if ((bool)priceText)
				{
					priceText.text = " ";
				}
			}
			// Sets the item count, then the bonus display matching the tab. Potions and keys get
			// no bonus.
			SetItemCountUGui(listItem.transform, sortedInventory[itemIndex].itemCount);
			if (itemTypes == ItemTypes.Weapon)
			{
				SetWeaponBonusUGui(listItem.transform, sortedInventory[itemIndex].itemValue, sortedInventory[itemIndex].statusEffect);
			}
			else if (itemTypes == ItemTypes.Armor)
			{
				SetArmorBonusUGui(listItem.transform, sortedInventory[itemIndex].itemValue, sortedInventory[itemIndex].statusEffect);
			}
			// Links the entry to the item it shows, when the entry has a DungeonIcon.
			DungeonIcon dungeonIcon = listItem.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
			if ((bool)dungeonIcon)
			{
				dungeonIcon.gItem = sortedInventory[itemIndex];
				Debug.Log("Setting gItem: " + dungeonIcon.gItem + ", " + dungeonIcon.gameObject.name);
			}
		}
		bPopulatingInventory = false;
	}
}
