using UnityEngine;
using UnityEngine.UI;

public partial class DungeonGUI : MonoBehaviour {
	
	/**
	 * Toggles the visibility of the Loot Popup created by DungeonGUI.ToggleLootPopup().
	 * A Loot Popup is used to reveal the loot inside a chest or to tell the player that they won or lost the game.
	 * It also pauses the game logic until the player closes the popup.
	 * @param chestInfo        ChestInfo object or String of text.
	 */
	public virtual void ToggleLootPopup(ChestInfo chestInfo) {
		if (chestInfo != null) {					// Turn Popup on
			gDM.PauseGame(true);
			bBlockScreen = true;						// Global user buttons become deactivated.
			
			SetMainHUD(false, false, false);						// SetMainHUD.
		
			guLootPopup.gameObject.SetActive(true);					// Show Loot Popup.
			Component[] ltc = guLootList.transform.GetComponentsInChildren(typeof(Transform), true); // Get the loot List Transform container object.
			foreach ( Transform trash in ltc ) {				// Destroy the child object list.
				if (trash.gameObject.name != guLootList.gameObject.name)
					Destroy(trash.gameObject);
			}
			
			GameObject listItem = null;
			if (chestInfo.goldAmount > 0) {
				listItem = (GameObject)Instantiate(gInventory.GoldUguiListItemContainer);		// Instantiate a list item.
				listItem.transform.SetParent(guLootList.transform); //Have to set the parent transform to lootList
				listItem.transform.localScale = new Vector3(1, 1, 1);
				
				// Set object scale and position.
				float newZ = 0;
				Vector3 listItemPosition = listItem.transform.localPosition;
				listItemPosition.z = newZ;
				listItem.transform.localPosition = listItemPosition;
				float newRotationY=0;
				Quaternion listItemRotation = listItem.transform.localRotation;
				listItemRotation.y = newRotationY;
				listItem.transform.localRotation = listItemRotation;
				
				SetItemCountUGui(listItem.transform, 1);
				
				Component[] listItemTransforms = listItem.GetComponentsInChildren(typeof(Transform), true);					// Get the list item child transforms.
				foreach ( Transform listItemTransform in listItemTransforms ) {												// Loop.
					if(listItemTransform.name == "Level Required" || listItemTransform.name == "Status Effects" || listItemTransform.name == "Price") {
						listItemTransform.gameObject.SetActive(false);
					}
					
					if( listItemTransform.name == "Count" ) {
						Text itemCount = (Text) listItemTransform.GetComponent( typeof(Text) );
						itemCount.text = string.Empty + chestInfo.goldAmount;
					}
				}
				
				Button itemBtn = (Button)listItem.GetComponent( typeof(Button) );	// Get the item Button.
				itemBtn.interactable = false;													// Make sure it doesnt click.
				
				if(gInventory) {
					gInventory.AddGold(chestInfo.goldAmount);
					gDM.statGoldAccrued += chestInfo.goldAmount;
				}
			}
			
			for (int lootIndex = 0; lootIndex < chestInfo.lootInfo.Length; lootIndex++) {
				DungeonItem dItem = gInventory.GetItemByID(chestInfo.lootInfo[lootIndex].itemID);
				dItem = dItem.CopyItem();
				dItem.itemCount = chestInfo.lootInfo[lootIndex].itemCount;
				Debug.Log("Adding: "+chestInfo.lootInfo[lootIndex].itemID+", "+dItem+", "+dItem.uGuiItemIconContainer);
				
				listItem = (GameObject)Instantiate(dItem.uGuiListItemContainer);		// Instantiate a list item.
				listItem.transform.SetParent(guLootList.transform); //Have to set the parent transform to lootList
				listItem.transform.localScale = new Vector3(1, 1, 1);
				
				// Set object scale and position.
				float newZ = 0;
				Vector3 listItemPosition = listItem.transform.localPosition;
				listItemPosition.z = newZ;
				listItem.transform.localPosition = listItemPosition;
				float newRotationY=0;
				Quaternion listItemRotation = listItem.transform.localRotation;
				listItemRotation.y = newRotationY;
				listItem.transform.localRotation = listItemRotation;
				
				if(listItem) {
					Component[] listItemTransforms = listItem.GetComponentsInChildren(typeof(Transform), true);					// Get the child transforms.
					foreach ( Transform listItemTransform in listItemTransforms ) {												// Loop.
						if(listItemTransform.name == "Level Required" || listItemTransform.name == "Status Effects" || listItemTransform.name == "Price") {
							listItemTransform.gameObject.SetActive(false);
						}
						if( listItemTransform.name == "Item Name" ) {
							Text itemName = (Text)listItemTransform.GetComponent( typeof(Text) );
							itemName.text = string.Empty + dItem.itemName;
						}
					}
					SetItemCountUGui(listItem.transform, dItem.itemCount);
				}
				
				Button itemBtn = (Button)listItem.GetComponent( typeof(Button) );	// Get the item Button.
				itemBtn.interactable = false;													// Make sure it doesnt click.
				
				gInventory.AddInventory(dItem);
			}
		} else {										// Turn Popup off
			gDM.PauseGame(false);
			bBlockScreen = false;
			
			SetMainHUD(true, true, true);						// SetMainHUD.
			
			guLootPopup.gameObject.SetActive(false);					// Loot Popup.
			gDM.NextEventFromQueue();
		}
	}
	
	public virtual void ToggleInteractivePopup(InteractiveStaticInfo interactiveInfo)	{
		
		if (interactiveInfo != null) {					// Turn Popup on
			gDM.PauseGame(true);
			bBlockScreen = true;						// Global user buttons become deactivated.
			
			SetMainHUD(false, false, false);						// SetMainHUD.
			guLootPopup.gameObject.SetActive(true);					// Show Loot Popup.
			
			Component[] ltc = guLootList.transform.GetComponentsInChildren(typeof(Transform), true); // Get the loot List Transform container object.
			foreach ( Transform trash in ltc ) {				// Destroy the child object list.
				if (trash.gameObject.name != guLootList.gameObject.name)
					Destroy(trash.gameObject);
			}
			
			GameObject listItem = null;
			if (interactiveInfo.goldAmount > 0)
			{
				
				listItem = (GameObject) Instantiate(gInventory.GoldUguiListItemContainer);		// Instantiate a list item.
				listItem.transform.SetParent(guLootList.transform); //Have to set the parent transform to lootList
				listItem.transform.localScale = new Vector3(1, 1, 1);
				
				// Set object scale and position.
				float newZ = 0;
				Vector3 listItemPosition = listItem.transform.localPosition;
				listItemPosition.z = newZ;
				listItem.transform.localPosition = listItemPosition;
				float newRotationY = 0;
				Quaternion listItemRotation = listItem.transform.localRotation;
				listItemRotation.y = newRotationY;
				listItem.transform.localRotation = listItemRotation;

				SetItemCountUGui(listItem.transform, 1);
				
				Component[] listItemTransforms = listItem.GetComponentsInChildren(typeof(Transform), true);					// Get the list item child transforms.
				foreach ( Transform listItemTransform in listItemTransforms ) {												// Loop.
					if(listItemTransform.name == "Level Required" || listItemTransform.name == "Status Effects" || listItemTransform.name == "Price") {
						listItemTransform.gameObject.SetActive(false);
					}
					
					if( listItemTransform.name == "Count" ) {
						Text itemCount = (Text) listItemTransform.GetComponent( typeof(Text) );
						itemCount.text = string.Empty + interactiveInfo.goldAmount;
					}
				}

				
				Button itemBtn = (Button)listItem.GetComponent( typeof(Button) );	// Get the item Button.
				itemBtn.interactable = false;													// Make sure it doesnt click.
				
				if(gInventory) {
					gInventory.AddGold(interactiveInfo.goldAmount);
					gDM.statGoldAccrued += interactiveInfo.goldAmount;
				}
			}
			
			for (int lootIndex = 0; lootIndex < interactiveInfo.lootInfo.Length; lootIndex++) {
				DungeonItem dItem = gInventory.GetItemByID(interactiveInfo.lootInfo[lootIndex].itemID);
				dItem = dItem.CopyItem();
				dItem.itemCount = interactiveInfo.lootInfo[lootIndex].itemCount;
				
				listItem = (GameObject) Instantiate(dItem.uGuiListItemContainer);		// Instantiate a list item.
				listItem.transform.SetParent(guLootList.transform); //Have to set the parent transform to lootList
				listItem.transform.localScale = new Vector3(1, 1, 1);
				
				// Set object scale and position.
				float newZ = 0;
				Vector3 listItemPosition = listItem.transform.localPosition;
				listItemPosition.z = newZ;
				listItem.transform.localPosition = listItemPosition;
				float newRotationY = 0;
				Quaternion listItemRotation = listItem.transform.localRotation;
				listItemRotation.y = newRotationY;
				listItem.transform.localRotation = listItemRotation;

				
				if(listItem) {
					Component[] listItemTransforms = listItem.GetComponentsInChildren(typeof(Transform), true);					// Get the child transforms.
					foreach ( Transform listItemTransform in listItemTransforms ) {												// Loop.
						if(listItemTransform.name == "Level Required" || listItemTransform.name == "Status Effects" || listItemTransform.name == "Price") {
							listItemTransform.gameObject.SetActive(false);
						}
						
						if( listItemTransform.name == "Item Name" ) {
							Text itemName = (Text)listItemTransform.GetComponent( typeof(Text) );
							itemName.text = string.Empty + dItem.itemName;
						}
					}						

					Debug.Log("Setting item count to: "+dItem.itemCount);
					SetItemCountUGui(listItem.transform, dItem.itemCount);
				}
				
				Button itemBtn = (Button)listItem.GetComponent( typeof(Button) );	// Get the item Button.
				itemBtn.interactable = false;													// Make sure it doesnt click.
				
				gInventory.AddInventory(dItem);
			}


		}
		
	}

	public virtual void ToggleInventoryButton(bool onOff) {
	}
	
	public virtual void ToggleResetCameraButton(bool onOff) {
	}
	
	
	public virtual void ToggleAbilitySelect(bool onOff) {
	}
	
	/**
	 * Toggles the visibility of the Lore Popup created by DungeonGUI.ToggleLorePopup().
	 * A Lore Popup is used to reveal lore text. 
	 * It also pauses the game logic until the player closes the popup.
	 * @param onOff        true toggles LorePopup visible on, false hides LorePopup.
	 * @param loreText        a string[] of lore text and or back button label.
	 * @see SetMainHUD()
	 */
	
	public virtual void ToggleLorePopup(bool onOff, string[] loreText) {
		if (guMainHUD) {
			if (onOff) {								// true   (On)
				Debug.Log("Enabling Lore Popup");
				
				gDM.PauseGame(true);
				bBlockScreen = true;
				
				SetMainHUD(false, false, false);					// Toggle Main Menu off.
				gDM.combatOnOffText.gameObject.SetActive(false);
				
				guParchmentGameObject.SetActive(true);	
				guMainHUDAnimator.SetInteger("LorePopup", 1);
				gParchmentString = loreText;
				SetParchmentText(0);
				
			} else {														// false  (Off)
				guMainHUDAnimator.SetInteger("LorePopup", 0);
				gDM.NextEventFromQueue();
				gDM.SetBlockInput(false);
				if(gDM.bGameOver) {
					if(Application.loadedLevel<Application.levelCount-1) {
						Application.LoadLevel(Application.loadedLevel);
					} else {
						Debug.Log("Game defeated!");
					}
				} else {
					gDM.PauseGame(false);
					bBlockScreen = false;
					SetMainHUD(true, true, true);
				}	
			}
		}
	}
	
	/**
	 * Adds more text to the parchment popup (a la DungeonGUI.ToggleLorePopup()).
	 * If the popup is not on, it will show the lore popup.
	 * @param loreText		a string of lore text
	 */
	public virtual void AddLore(string loreText) {
		string[] _loreText = null;
		if (!guParchmentGameObject.activeSelf) {
			_loreText = new string[1];
			_loreText[0] = loreText;
			ToggleLorePopup(true, _loreText);
		}
		else {
			_loreText = new string[gParchmentString.Length + 1];
			int i = 0;
			for (i = 0; i<gParchmentString.Length; i++) {
				_loreText[i] = gParchmentString[i];
			}
			_loreText[i] = loreText;
			ToggleLorePopup(true, _loreText);
		}
	}
	
	/**
	 * Sets the current Parchment Pop-up destination. For Multiple Pages of Readings.
	 * @param index        an integer specifying the index of the page.
	 * @see AddLore(), ToggleLorePopup()
	 */
	
	public virtual void SetParchmentText(int index) {
		if(index < 0 || index >= gParchmentString.Length)
			return;
		
		gParchmentIndex = index;
		guParchmentText.fontSize=32;
		guParchmentText.text = gParchmentString[gParchmentIndex];
		
		if (guParchmentLeft) {
			if(gParchmentIndex > 0)
				guParchmentLeft.gameObject.active = true;
			else
				guParchmentLeft.gameObject.active = false;
		}
		
		if (guParchmentRight) {
			if(gParchmentIndex < gParchmentString.Length -1)
				guParchmentRight.gameObject.active = true;
			else
				guParchmentRight.gameObject.active = false;
		}
	}
	
	
	/**
	 * Go to the next parchment page.
	 * @param next        true is next, false is previous.
	 * @see SetParchmentText(), ToggleLorePopup()
	 */
	
	public virtual void LorePageNext(bool next) {
		int index = gParchmentIndex;
		
		if(next)
			index++;
		else
			index--; 

		SetParchmentText(index);
	}
	
	
	public virtual void DrinkPurchasedPotion() {
		Debug.Log("DrinkPurchasedPotion()");
		PlayerInfo playerInfo = (PlayerInfo) gCardEntity.GetComponent(typeof(PlayerInfo));
		if (playerInfo.DrinkPurchasedPotion(potionToDrink)) {
			ToggleCharacterCard();
			guCharCardAnimator.SetInteger("ConfirmPotion", 0);
		}
	}

	/**
	 * Drink a potion! Duh!
	 * @see ShowConfirmDrinkPotionUI(), ClickItem()
	 */
	public virtual void DrinkPotion() {
		Debug.Log("DrinkPotion()");
		PlayerInfo playerInfo = (PlayerInfo) gCardEntity.GetComponent(typeof(PlayerInfo));
		bool drankPotion = false;
		
		if (uGUIComponentsObj.guCardPurchasedToggle.isOn) {
			drankPotion = playerInfo.DrinkPurchasedPotion(potionToDrink);
		} else {
			drankPotion = playerInfo.DrinkRegularPotion(potionToDrink);
		}
		
		if (drankPotion) {											// Do Animation
			Debug.Log("Attempting to Dismiss Panels...");
			ToggleCharacterCard();
			guCharCardAnimator.SetInteger("ConfirmPotion", 0);
		} else {
			guCharCardAnimator.SetInteger("ConfirmPotion", 0);
			uGUIComponentsObj.guCantDrinkText.text = "Can't Drink Potion! You are either not stunned or have no negative status effects.";
			uGUIComponentsObj.guCantDrinkPanel.SetActive(true);
		}		
	}
	
	/**
	 * Hide the Confirmation Pop Up on the Inventory Card.
	 * @see ShowConfirmDrinkPotionUI(), ClickItem(), DrinkPotion()
	 */
	public virtual void DismissPotionPanel() {
		guCharCardAnimator.SetInteger("ConfirmPotion", 0);
	}
	
	
	// --------------
	// USER-INTERFACE CALLBACK METHODS
	// --------------
	
	/**
	 * Show the Inventory on the Inventory Card.
	 * @see ShowConfirmDrinkPotionUI(), DismissPotionPanel(), DrinkPotion()
	 */
	public virtual void ClickItemUGui(DungeonIcon thisItem) {
		PlayerInfo playerInfo = (PlayerInfo) gCardEntity.GetComponent(typeof(PlayerInfo));
		EntityInfo entityInfo = (EntityInfo) gCardEntity.GetComponent(typeof(EntityInfo));
		
		if (thisItem.gItem == null)
			return;

		Debug.Log("dItem: "+thisItem);
		Debug.Log("gItem: "+thisItem.gItem);

		if (!thisItem || !playerInfo)
			return;
		
		if (thisItem.gItem.itemType == ItemTypes.Weapon || thisItem.gItem.itemType == ItemTypes.Armor) {
			
			if(playerInfo.EquipItem(thisItem.gItem.CopyItem(), true))
				this.PopulateInventoryListUGui();

		} else if (thisItem.gItem.itemType == ItemTypes.Potion) {
					bool itemBlocked = false;
					Debug.Log("ClickItem - Potion");
					potionToDrink = thisItem.gItem;
					Debug.Log("potion: "+thisItem.gItem+", "+thisItem.gItem.itemName);
					guPotionPanelBodyLabel.text = thisItem.gItem.itemName + "\n";
					
					string statusPear = null;
					
					// Find Flask Potion Effect.
					PotionTypes flaskType = entityInfo.GetCurrentFlaskType();
					int flaskValue = 0;
					string statusEffectStr = string.Empty;
					if((int) flaskType > -1) {
						flaskValue = entityInfo.GetCurrentFlaskEffect((int) flaskType);
						
						switch(flaskType) {
							case PotionTypes.Strength:
								statusEffectStr = flaskValue + " " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 142);
								break;
							case PotionTypes.Defense:
								statusEffectStr = flaskValue + " " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 143);
								break;
							case PotionTypes.Speed:
								statusEffectStr = flaskValue + " " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 144);
								break;
							case PotionTypes.Fortify:
								statusEffectStr = flaskValue + " " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 145);
								break;
							case PotionTypes.UnStun:
								statusEffectStr = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 146);
								break;
						}
					}
					
					
					
					if (thisItem.gItem.potionType == PotionTypes.Healing ) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 147);
						guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 148) + "\n";
						if (entityInfo.getHealth() != entityInfo.getHealthMax()) {
							guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 149);
							guPotionPanelBodyLabel.text += " " + entityInfo.getHealth() + "/" + entityInfo.getHealthMax() + "\n";
						} else {
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 150);
							itemBlocked = true;
						}
						
					} else if (thisItem.gItem.potionType == PotionTypes.Cure ) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 151);
						if(entityInfo.GetNegativeStatusCount() == 0) {
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 153);
							itemBlocked = true;
						}
						
						guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 154) + entityInfo.GetNegativeStatusCount();
						guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 155) + "\n";
						
					} else if (thisItem.gItem.potionType == PotionTypes.Strength) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 142);
						
						if(statusEffectStr != string.Empty) {
							guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 156);
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 157);
							itemBlocked = true;
						}
						
						guPotionPanelBodyLabel.text += statusEffectStr;
						guPotionPanelBodyLabel.text += "" + thisItem.gItem.itemDuration + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 158);
						
					} else if (thisItem.gItem.potionType == PotionTypes.Defense) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 143);
						
						if(statusEffectStr != string.Empty) {
							guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 156);
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 157);
							itemBlocked = true;
						}
						
						guPotionPanelBodyLabel.text += statusEffectStr;
						guPotionPanelBodyLabel.text += "" + thisItem.gItem.itemDuration + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 158);
					} else if (thisItem.gItem.potionType == PotionTypes.Speed) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 144);
						
						if(statusEffectStr != string.Empty) {
							guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 156);
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 157);
							itemBlocked = true;
						}
						
						guPotionPanelBodyLabel.text += statusEffectStr;
						guPotionPanelBodyLabel.text += "" + thisItem.gItem.itemDuration + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 158);
					} else if (thisItem.gItem.potionType == PotionTypes.Fortify) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 145);
						
						if(statusEffectStr != string.Empty) {
							guPotionPanelBodyLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 156);
							uGUIComponentsObj.guCantDrinkText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 157);
							itemBlocked = true;
						}
						
						guPotionPanelBodyLabel.text += statusEffectStr;
						guPotionPanelBodyLabel.text += "" + thisItem.gItem.itemDuration + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 158);
					} else if (thisItem.gItem.potionType == PotionTypes.UnStun) {
						statusPear = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 146);
						guPotionPanelBodyLabel.text += "\n" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 148) + "\n";
					}
					
					if(thisItem.gItem.potionType == PotionTypes.UnStun)
						guPotionPanelBodyLabel.text += statusPear;
					else
						guPotionPanelBodyLabel.text += "+" + thisItem.gItem.itemValue + " " + statusPear;
                    
                    if (this.bLookingAtPurchasedPotions)
                        guPotionPanelBodyLabel.text += "\n\n" + "WARNING: This potion is a consumable! It will be gone forever if you use it.";
					
					if(!itemBlocked) {
						guCharCardAnimator.SetInteger("ConfirmPotion", 1);
					} else {
						uGUIComponentsObj.guCantDrinkPanel.SetActive(true);
					}
                
				}
	}
	
	
	
	// --------------
	// USER-INTERFACE HELPER METHODS
	// --------------
	
	
	
	public virtual void SetItemCountUGui(Transform @object, int count) {
		Transform itemCountTransform = @object.Find("Item Icon/Count");
		if ( itemCountTransform ) {
			Text itemCount = (Text) itemCountTransform.GetComponent( typeof(Text) );
			if (count == 0) {
				itemCountTransform.gameObject.SetActive(false);
			} else {
				itemCount.text = ""+count;
			}
		}
	}
}
