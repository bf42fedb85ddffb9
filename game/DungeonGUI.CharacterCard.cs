/*
 * Character card, message log and per-frame input for the dungeon HUD. Update refreshes the stats
 * every 30 frames and, while the game is paused, lets the open panels be dismissed or the card
 * toggled; otherwise it tracks a single tap for HandleMouseSelect and then calls HandleInput.
 * Opening the card pauses the game, greys the camera and hides the HUD and health bars, then
 * SetCharacterCard picks the entity and SetCardTab fills the current tab. CycleCard and
 * CycleCardTo switch the entity, and PopulateCardStats writes the level, XP, HP, strength and
 * defense labels with their item and effect bonuses.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DungeonGUI : MonoBehaviour
{
	public virtual void AddMessage(Message message)
	{
		//concatenate text in each Message component into a single string paragraph
		//(with appropriate coloring markup)
		UnityEngine.UI.Text guMessage = null;
		GameObject clone;
		Transform gameMessagePanel = uGUI.transform.Find("HUD Canvas/Player Stats/MessageText");
		
		clone = (GameObject)Instantiate((GameObject)Resources.Load("uGUI Text Message", typeof(GameObject)));
		clone.transform.SetParent(gameMessagePanel);
		// SetParent keeps the world scale by default, which would leave the clone scaled against
		// the canvas, so the local scale is set back to 1.
		clone.transform.localScale = new Vector3(1f,1f,1f);
		
		guMessage = clone.GetComponent(typeof(Text)) as Text;
		
		// Each component becomes its own colour span on the same line, e.g. two components give
		// "<color=#..>first</color><color=#..>second</color>".
		for (int i = 0; i < message.component.Length; i++)
			guMessage.text += "<color=#"+RGBToHex(message.component[i].componentColor)+">"+message.component[i].componentText+"</color>";
	}
	
	/// <summary>
	/// Stats are redisplayed when frameCount % 30 == 1, so on frames 1, 31, 61 and so on.
	/// </summary>
	public virtual void Update()
	{
		//this will update the stats based on status effects on player
		if (Time.frameCount % 30 == 1)
			gDM.ForceDisplayStats();

		// While paused, only dismissing and the card toggle are handled; HandleInput runs only
		// when the game is not paused.
		if (gDM.gPauseGame)
		{  
			//conditions about whether HUD can be dismissed or not

			if (gDM.bConsoleControls && HandleInputCheck("Fire1", false))
			{//dismiss text dialoge
				DismissActivePanel();
			}
			
			// Reacts only while the card's animator reports it open (CharacterSheet 1).
			if (HandleInputCheck("Inventory", false) && guCharCardAnimator.GetInteger("CharacterSheet") == 1)
			{//toggle character sheet and inventory while it is open
				ToggleCharacterCard();
			}
 
        }
        else
        {//check to see if can select based on unit distance / character card open or closed

            if(!PlayerPrefsScript.PCControls)//dont check on PC, save the processing
            {
                Touch[] tTouchList = Input.touches;

				// Only a single finger is tracked as a possible tap; a second finger cancels it.
				if (tTouchList.Length == 1)
				{//TouchMarkupSelection
					iTrackHoldTime += Time.deltaTime;
					iTrackMoveTime += Time.deltaTime;


					// Once more than 0.5 s has gone since the touch began, the touch counts as a
					// drag and can no longer select.
					if (iTrackMoveTime > 0.5f)
						bCanSelect = false;

					// A new touch arms selection and restarts both timers.
					if (tTouchList[0].phase == UnityEngine.TouchPhase.Began)
					{//capture selection marker
						gPossibleSelect = tTouchList[0];
						bCanSelect = true;
						iTrackHoldTime = 0;
						iTrackMoveTime = 0;
					}
					else if (tTouchList[0].phase == UnityEngine.TouchPhase.Moved)
					{
						if (iTrackMoveTime > 0.5f)
							bCanSelect = false;

						
						iTrackHoldTime = 0;
						// During Moved frames the move timer gains deltaTime twice, so a dragging
						// finger passes 0.5 s in about half the time.
						iTrackMoveTime += Time.deltaTime;
					}
					else if (bCanSelect && (tTouchList[0].phase == UnityEngine.TouchPhase.Ended))
					{//defferd selection execution
						// The ended touch is kept so that HandleMouseSelect, seeing bCanSelect
						// true and phase Ended, uses its position instead of the mouse.
						gPossibleSelect = tTouchList[0];
						bTrackHoldTime = false;
					}
				}
				else if (tTouchList.Length > 1)
					bCanSelect = false;
			}

			HandleInput();
		}
	}
	
	public virtual void DismissActivePanel()
	{
		Debug.Log("Dismiss Active Panel");

		// Both checks run, so the your-turn banner and a notification can close in the same call.
		if (guMainHUDAnimator.GetInteger("YourTurn") == 1)
			CloseYourTurn();

		if (uGUIComponentsObj.guNotification.activeSelf)
			CloseNotification();
		
	}
	
	public virtual void ToggleCharacterCardUGui(bool bActive)
	{
		Transform currentEntity = gDM.GetEntity();
		EntityInfo activeCharInfo = currentEntity.GetComponent(typeof(EntityInfo))as EntityInfo;
		Debug.Log("ToggleCharacterCardUGui() "+bActive);

		// Opening pauses the game, blocks the screen, sets camera saturation to 0 for a grey
		// backdrop, shows the inventory HUD and hides the main HUD and every health bar; closing
		// undoes the pause, blocking and saturation and restores the HUD.
		if (bActive)
		{//open character card
			gDM.PauseGame(true);
			bBlockScreen = true;
			
			// The colour script is looked up once and cached; a camera without it keeps its
			// colours.
			if (dCamColorScript == null)
				dCamColorScript = dCam.GetCamera().gameObject.GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves;
				
			if (dCamColorScript)
				dCamColorScript.saturation = 0;

			guInventoryHUD.gameObject.SetActive(true);


						
			guCharCardAnimator.SetInteger("CharacterSheet", 1); //Character Sheet is open
			SetMainHUD(false, false, false);
			
			gDM.cameraScript.TogglePlayerHealthBars(false);
			gDM.cameraScript.ToggleEnemyHealthBars(false);
			
			gCurrentTab = 0; //should open on the player's tab
			SetCharacterCard(activeCharInfo);
			
		}
		else
		{//close character card
			gDM.PauseGame(false);
			bBlockScreen = false;
			if (dCamColorScript == null)
				dCamColorScript = dCam.GetCamera().gameObject.GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves;
				
			if (dCamColorScript)
				dCamColorScript.saturation = 1;

			guCharCardAnimator.SetInteger("CharacterSheet", 0); //Character Sheet is closed
			SetMainHUD(true, true, true);
			
			
			// At most one set of health bars returns: the players' when the active player has a
			// healing attack with range y above 0, the enemies' when the active entity is an
			// enemy; otherwise both stay hidden.
			if (!activeCharInfo.IsEnemy && activeCharInfo.getCurrentAttack().healing && activeCharInfo.getRange().y > 0)
			{//will only open this menu if currently in healing mode.
				gDM.cameraScript.TogglePlayerHealthBars(true);
			}
			else if (activeCharInfo.IsEnemy)
			{
				gDM.cameraScript.ToggleEnemyHealthBars(true);
			}
		}
	}

	
	public virtual void ToggleCharacterCard()
	{// This is just used to disable this interaction if the HUD is not visible
		// Opens the card while the main HUD counts as visible and closes it otherwise.
		if (gMainHUDVisible)
		{
			Debug.Log("ToggleCharacterCardUGui");
			ToggleCharacterCardUGui(true);
		}
		else
			ToggleCharacterCardUGui(false);
	}
	
	public virtual void SetCharacterCard(EntityInfo currentInfo)
	{
		gCardEntity = currentInfo;
		guCardName.text = gCardEntity.stats.entityName;

		int cTab = gCurrentTab;
		// Clearing gCurrentTab to -1 keeps SetCardTab from skipping the tab already shown, so it
		// is refilled for the new entity; e.g. switching entities on tab 3 still repopulates the
		// potions.
		gCurrentTab = -1;
		SetCardTab(cTab);
	}
	
	public virtual void CycleCard(bool next)
	{
		Transform[] players = gDM.GetPlayerList();
		int len = players.Length;
		int currentCard = 0;
		
		// If the card's entity is not in the list, the index stays 0.
		for (int i = 0; i < players.Length; i++)
		{
			if (players[i] == gCardEntity.transform)
			{
				currentCard = i; //found current card
				break;
			}
		}
		
		// Wraps both ways: with 3 players, next from 2 gives 0 and previous from 0 gives (0+3-1)%3
		// = 2.
		if (next)
			currentCard = (currentCard + 1) % len;
		else
			currentCard = (currentCard + len - 1) % len;
		
		EntityInfo currentInfo = players[currentCard].GetComponent(typeof(EntityInfo))as EntityInfo;
		SetCharacterCard(currentInfo);
	}
	
	public virtual void CycleCardTo(int index)
	{
		if (bPopulatingInventory)
			return;
		
		Transform[] players = gDM.GetPlayerList();
		int len = players.Length;
		EntityInfo currentInfo = null;
		
		// index addresses gDM.gPlayerInfoList directly, so it must lie within that list.
		currentInfo = gDM.gPlayerInfoList[index].GetComponent(typeof(EntityInfo))as EntityInfo; //dont do this constantly
		Debug.Log("CycleCardTo() "+currentInfo+", "+index);
		
		SetCharacterCard(currentInfo);
	}
	
	// Tabs: 0-Character Stats, 1-Weapons, 2-now Combined 1 and 2, 3-Potions, 4-Junk
	public virtual void SetCardTabUGui(int newTab)
	{
		Debug.Log("SetCardTab: "+newTab+", "+gCurrentTab);
		
		// Requests made while an inventory list is being filled, or for the tab already shown, are
		// ignored.
		if (bPopulatingInventory || newTab == gCurrentTab)
			return;
		
		gCurrentTab = newTab;
		switch (newTab)
		{
			case 0://character stat tab
			{
				PopulateCardStats();
				break;
			}
			// Tabs 1, 2 and 4 share one list builder; only the potions tab has its own.
			case 1://weapons
			{
				PopulateInventoryListUGui();
				break;
			
			}
			case 2://armor
			{
				PopulateInventoryListUGui();
				break;
			
			}

			case 3://potions
			{
				PopulatePotionsUGui(false);
				break;
			}
			case 4://junk
			{
				PopulateInventoryListUGui();
				break;
			}
		}
	}
	
	public virtual void SetCardTab(int newTab)
	{
		if (newTab == gCurrentTab)
			return;
		
		SetCardTabUGui(newTab);
	}
	
	public virtual void PopulateCardStats()
	{
		
		PlayerInfo CharInfo = gCardEntity.GetComponent(typeof(PlayerInfo))as PlayerInfo;
		
		if (!gCardEntity)
			return;
			
		// Navigation is a struct, so it is copied, changed and assigned back; left from Close goes
		// to the next-character button, right to the previous one.
		Navigation closeButtonNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
		closeButtonNavigation.selectOnLeft = uGUIComponentsObj.guCardCharNextCharButton;
		uGUIComponentsObj.guCardCharCloseButton.navigation = closeButtonNavigation;
		closeButtonNavigation = uGUIComponentsObj.guCardCharCloseButton.navigation;
		closeButtonNavigation.selectOnRight = uGUIComponentsObj.guCardCharPrevCharButton;
		uGUIComponentsObj.guCardCharCloseButton.navigation = closeButtonNavigation;
		
		if (CharInfo)
		{	
			Debug.Log("Setting Card Stats: "+CharInfo.gEntityInfo.stats.entityName);
			//show stat tab
			guCardCharacterSheet.gameObject.SetActive(true);
			guCardInventoryView.gameObject.SetActive(false);
			
			// All four previews are hidden, then at most one is shown by matching the entity name;
			// a name that matches none leaves all hidden.
			for (int i = 0; i < 4; i++)
			{//turn off all character previews
				guCardCharacters[i].gameObject.SetActive(false);
			}
			
			if (CharInfo.gEntityInfo.stats.entityName == "Payter")
			{//turn on Payter animation
				guCardCharacters[0].gameObject.SetActive(true);
				// Idle02 plays once, then Idle01 is queued to crossfade in over 0.3 s after the
				// other animations finish.
				guCardCharacters[0].animation.Play("Idle02");
				guCardCharacters[0].animation.CrossFadeQueued("Idle01", 0.3f, QueueMode.CompleteOthers);
			}
			else if (CharInfo.gEntityInfo.stats.entityName == "Aegon")
			{//turn on Aegon animation
				guCardCharacters[1].gameObject.SetActive(true);
				guCardCharacters[1].animation.Play("Idle02");
				guCardCharacters[1].animation.CrossFadeQueued("Idle01", 0.3f, QueueMode.CompleteOthers);
			}
			else if (CharInfo.gEntityInfo.stats.entityName == "Roy")
			{//turn on Roy animation
				guCardCharacters[2].gameObject.SetActive(true);
				guCardCharacters[2].animation.Play("Idle02");
				guCardCharacters[2].animation.CrossFadeQueued("Idle01", 0.3f, QueueMode.CompleteOthers);
			}
			else if (CharInfo.gEntityInfo.stats.entityName == "Failston")
			{//turn on Failston animation
				guCardCharacters[3].gameObject.SetActive(true);
				guCardCharacters[3].animation.Play("Idle02");
				guCardCharacters[3].animation.CrossFadeQueued("Idle01", 0.3f, QueueMode.CompleteOthers);
			}
			
			
				
			string newStats = "Level: " +CharInfo.gCurrentLevel;
			// Labels are written only when their text changes.
			if (guCardLevelLabel && guCardLevelLabel.text != newStats)
				guCardLevelLabel.text = newStats;
			
			// The next level's requirement sits at LevelTable[gCurrentLevel], which exists only
			// while gCurrentLevel + 1 <= Length; e.g. level 2 of a 3-entry table shows
			// LevelTable[2].xpRequired, while level 3 shows localized menu text 140.
			if (CharInfo.gCurrentLevel + 1 <= CharInfo.LevelTable.Length)
				newStats = "XP: " + CharInfo.gCurrentXP + "/" + CharInfo.LevelTable[CharInfo.gCurrentLevel].xpRequired;
			else
				newStats = "XP: " + CharInfo.gCurrentXP + "/" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 140);
			
			if (guCardXPLabel && guCardXPLabel.text != newStats)
				guCardXPLabel.text = newStats;
			
			
			
			newStats = "HP: "+gCardEntity.getHealth()+"/"+gCardEntity.getHealthMax();
			if (guCardHPLabel && guCardHPLabel.text != newStats)
				guCardHPLabel.text = newStats;
			
			DungeonItem equippedWeapon = CharInfo.GetEquippedWeapon();
			DungeonItem itemStats = CharInfo.GetEquippedWeapon();
			DungeonItem armorStats = CharInfo.GetEquippedArmor();
			guCardWeaponName.text = (itemStats == null)? "" : itemStats.itemName;
			guCardArmorName.text = (armorStats == null)? "" : armorStats.itemName;
			
			// Strength is base plus weapon value plus flask and buff effects of kind 2, shown as
			// total (base+bonus); e.g. strength 12, weapon 4, flask 1, buff 0 gives "17 (12+5)".
			int itemValueWeapon = (equippedWeapon == null)? 0 : equippedWeapon.itemValue;
			int itemValueModifiers = gCardEntity.GetCurrentFlaskEffect(2)+gCardEntity.GetCurrentBuffEffect(2);
			newStats = (gCardEntity.stats.strength+itemValueWeapon+itemValueModifiers)+" (" +gCardEntity.stats.strength+"+"+(itemValueWeapon+itemValueModifiers)+")";
			if (guCardStrengthLabel && guCardStrengthLabel.text != newStats)
			{
				// Magic users get gMagicFormat as the label prefix instead of gStrengthFormat.
				string format = (!gCardEntity.stats.magicUser)? gStrengthFormat : gMagicFormat;
				guCardStrengthLabel.text = format+newStats;
			}
			
			// equippedWeapon now holds the armor, whose value is the defense item bonus, together
			// with flask and buff effects of kind 3 minus the FIRE effect.
			equippedWeapon = CharInfo.GetEquippedArmor();
			itemValueWeapon = (equippedWeapon == null)? 0 : equippedWeapon.itemValue;
			itemValueModifiers = gCardEntity.GetCurrentFlaskEffect(3)+gCardEntity.GetCurrentBuffEffect(3)-gCardEntity.GetEffectOfType(statusEffects.FIRE);

			int defense = gCardEntity.stats.defense;
			// A defense boost on the equipped weapon moves from the base into the bonus part,
			// leaving the total unchanged; e.g. defense 10 with a boost of 3 and armor 5 gives "15
			// (7+8)".
			if (itemStats != null && itemStats.statusEffect.statusType == statusEffects.EQUIP_DEFENSEBOOST)
			{
				itemValueModifiers += itemStats.statusEffect.minDamage;
				defense -= itemStats.statusEffect.minDamage;
			}
			
			newStats = (defense+itemValueWeapon+itemValueModifiers)+" ("+defense+"+"+(itemValueWeapon+itemValueModifiers)+")";
			if (guCardDefenseLabel && guCardDefenseLabel.text != newStats)
				guCardDefenseLabel.text = "Defense: "+newStats;
		}
	}
	
	/// <summary>
	/// Ascending by level requirement, then by value: level 2 worth 50 sorts before level 3 worth
	/// 10, which sorts before level 3 worth 20.
	/// </summary>
	public virtual int CompareWeaponsArmor(DungeonItem x, DungeonItem y)
	{
		// First promote Level requirement
		var returnValue = x.itemLevelRequired.CompareTo(y.itemLevelRequired);
		
		// Then base on item value
        if (returnValue == 0)
            returnValue = x.itemValue.CompareTo(y.itemValue);

        return returnValue;
	}
}
