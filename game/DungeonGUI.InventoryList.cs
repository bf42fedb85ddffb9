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
		Transform[] array = gDM.GetPlayerList();
		for (int i = 0; i < array.Length; i = i + 1)
		{
			PlayerInfo playerInfo = array[i].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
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
		DungeonItem[] array2 = (DungeonItem[])gInventory.gInventoryList.ToBuiltin(typeof(DungeonItem));
		Array.Sort(array2, new Comparison<DungeonItem>(CompareWeaponsArmor));
		Component[] componentsInChildren = guCardInventoryList.transform.GetComponentsInChildren(typeof(Transform), true);
		int i2 = 0;
		Component[] array3 = componentsInChildren;
		for (int length = array3.Length; i2 < length; i2++)
		{
			if (array3[i2].gameObject.name != guCardInventoryList.gameObject.name)
			{
				UnityEngine.Object.Destroy(array3[i2].gameObject);
			}
		}
		ItemTypes itemTypes = default(ItemTypes);
		bool flag = false;
		switch (gCurrentTab)
		{
		case 1:
			itemTypes = ItemTypes.Weapon;
			flag = true;
			break;
		case 2:
			itemTypes = ItemTypes.Armor;
			flag = true;
			break;
		case 3:
			itemTypes = ItemTypes.Potion;
			flag = false;
			break;
		case 4:
			itemTypes = ItemTypes.Key;
			flag = false;
			break;
		default:
			return;
		}
		GameObject listItem = null;
		Button previousButton = null;
		DungeonItem dungeonItem = null;
		Transform transform = null;
		if (itemTypes == ItemTypes.Key && gInventory.gGoldAmount > 0)
		{
			listItem = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)gInventory.GoldUguiListItemContainer);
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
				transform = listItem.transform.Find("Item Icon/Item Name");
				if ((bool)transform)
				{
					Text nameText = transform.GetComponent(typeof(Text)) as Text;
					if ((bool)nameText)
					{
						nameText.text = dungeonItem.itemName;
					}
				}
				transform = listItem.transform.Find("Item Icon/Equipped Icon");
				if ((bool)transform)
				{
					Image image = transform.GetComponent(typeof(Image)) as Image;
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
				transform = listItem.transform.Find("Price");
				if ((bool)transform)
				{
					Text priceText = transform.GetComponent(typeof(Text)) as Text;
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
		int num10 = -1;
		iScrollViewCount = 0;
		for (int i3 = 0; i3 < array2.Length; i3 = i3 + 1)
		{
			listItem = null;
			if (array2[i3].itemType == itemTypes)
			{
				if (!flag || (int)array2[i3].itemUser == gCardEntity.stats.portraitIndex + 1 || array2[i3].itemUser == ItemUsers.All)
				{
					Debug.Log("inventory[i]: " + array2[i3].itemName);
					listItem = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)array2[i3].uGuiListItemContainer);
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
			num10++;
			Navigation navigation;
			if (num10 == 0)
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
			listItem.SendMessage("SetItemNumber", new Vector2(num10, iScrollViewCount));
			transform = listItem.transform.Find("Item Icon/Item Name");
			if ((bool)transform)
			{
				Text nameText = transform.GetComponent(typeof(Text)) as Text;
				if ((bool)nameText)
				{
					nameText.text = array2[i3].itemName;
				}
			}
			Transform levelText = listItem.transform.Find("Level Required/Text");
			if ((bool)levelText)
			{
				Debug.Log("Adding Level Required: " + array2[i3].itemLevelRequired);
				Text levelLabel = levelText.GetComponent(typeof(Text)) as Text;
				levelLabel.text = string.Empty + array2[i3].itemLevelRequired;
			}
			transform = listItem.transform.Find("Price");
			if ((bool)transform)
			{
				Text priceText = transform.GetComponent(typeof(Text)) as Text;
				if ((bool)priceText)
				{
					priceText.text = " ";
				}
			}
			SetItemCountUGui(listItem.transform, array2[i3].itemCount);
			if (itemTypes == ItemTypes.Weapon)
			{
				SetWeaponBonusUGui(listItem.transform, array2[i3].itemValue, array2[i3].statusEffect);
			}
			else if (itemTypes == ItemTypes.Armor)
			{
				SetArmorBonusUGui(listItem.transform, array2[i3].itemValue, array2[i3].statusEffect);
			}
			DungeonIcon dungeonIcon = listItem.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
			if ((bool)dungeonIcon)
			{
				dungeonIcon.gItem = array2[i3];
				Debug.Log("Setting gItem: " + dungeonIcon.gItem + ", " + dungeonIcon.gameObject.name);
			}
		}
		bPopulatingInventory = false;
	}
}
