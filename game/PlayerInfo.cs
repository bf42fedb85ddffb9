/*
 * Tracks a party member's experience and level from a level table, equips weapons and armour from
 * a shared inventory, and resolves potions. Awake finds the dungeon master. Start reads the
 * entity's stats and abilities, disables every ability, replays the whole table with LevelUpFrom
 * so bonuses and unlocks match the saved XP, then re-equips items by their saved IDs. AddXP later
 * queues LevelUpFrom on the dungeon master's event queue, and the coroutine applies the bonuses
 * before playing the camera, sound and text celebration. Both potion entry points go through
 * DrinkPotion, which either heals at once or adds a status effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class PlayerInfo : MonoBehaviour
{
	/// <summary>
	/// Looked up in Awake only when not already set. HUD, camera, sound and event-queue calls all
	/// go through it.
	/// </summary>
	protected DungeonMaster gDM;
	PlayerPrefsScript playerPrefsScript;
	public PlayerSoundEffects playerSoundEffects;

	public GameObject levelUpParticle;

	/// <summary>
	/// Entry i holds the XP needed to reach level i+1 and the bonuses granted then. Entries are
	/// read in order, and reading stops at the first one the XP does not meet.
	/// </summary>
	public DungeonLevel[] LevelTable;

	DungeonInventory gInventory = null;
	/// <summary>
	/// The ID fields below mirror these references so that Start can restore equipment by ID.
	/// </summary>
	protected DungeonItem gEquippedWeapon = null;
	protected DungeonItem gEquippedArmor = null;
	
	public EntityInfo gEntityInfo = null;
	entityStats gPlayerStats = null;
	/// <summary>
	/// This is the same array as gEntityInfo.attacks, so enabling an entry here enables it on the
	/// entity.
	/// </summary>
	attackStats[] gPlayerAbilities = null;
	
	public bool bDetectsTraps = false;
	
	public int gCurrentXP = 0;
	/// <summary>
	/// Counts the table entries met, and AddXP also uses it as the index of the next entry to
	/// check.
	/// </summary>
	public int gCurrentLevel = 0;
	
	/// <summary>
	/// -1 means nothing is equipped. Start re-equips any non-negative ID.
	/// </summary>
	public int gEquippedWeaponID = -1;
	public int gEquippedArmorID = -1;

    [HideInInspector]
    public Transform gPreviousSelection;

    [System.NonSerialized]
    public UnityScript.Lang.Array gFloorVisibilityList = new UnityScript.Lang.Array();

	// Use this for initialization
	public virtual void Awake ()
	{
		// Expects a scene object named "Dungeon" that carries a DungeonMaster.
		if(!gDM)
		{
			GameObject gd = GameObject.Find("Dungeon");
			gDM = gd.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		}
	}
	
	
	// Use this for initialization
	public virtual void Start()
	{
		// Get Entity Info 
		gEntityInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
		if(gEntityInfo)
		{
			gPlayerAbilities = gEntityInfo.attacks;
			gPlayerStats = gEntityInfo.stats;
		}
		
		Debug.Log("Checking if we should level up" + gEntityInfo.stats.entityName);
		if(LevelTable != null && gPlayerStats != null && gPlayerAbilities != null)
		{
			int i = 0;
			// Every ability starts disabled, so only those unlocked by levels already met end up
			// enabled.
			for(i = 0; i < gPlayerAbilities.Length; i++)
				gPlayerAbilities[i].enabled = false;
			// -1 marks full health. A coroutine runs synchronously up to its first yield, and with
			// level 0 LevelUpFrom never yields, so its full heal has finished when StartCoroutine
			// returns. For example, curHealth 30 of 50 is saved, the replay heals to the new
			// maximum, and 30 is then put back.
			int health = -1;
			if(gEntityInfo.curHealth != gEntityInfo.stats.healthMax)
				health = gEntityInfo.curHealth;
			StartCoroutine(LevelUpFrom(0));
			if(health != -1)
				gEntityInfo.curHealth = health;
		}
		
		GameObject gf = GameObject.Find("Inventory");
		if(gf)
		{
			gInventory = gf.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
			
			DungeonItem weapon = null;
			if(gEquippedWeaponID >= 0)
			{
				Debug.Log("Equipping #" + gEquippedWeaponID + " item for " + gEntityInfo.stats.entityName);
				// Passing fromInventory as false leaves the item in the inventory listing.
				weapon = gInventory.GetItemByID(gEquippedWeaponID);
				Debug.Log("Weapon: " + weapon + ", " + (weapon != null ? weapon.itemName : null));
				if(weapon != null)
                    EquipItem(weapon, false);
				Debug.Log("Weapon Equipped: " + gEquippedWeapon + ", " + (gEquippedWeapon != null ? gEquippedWeapon.itemName : null));
			}
			
			if(gEquippedArmorID >= 0)
			{
				weapon = gInventory.GetItemByID(gEquippedArmorID);
				if(weapon != null)
                    EquipItem(weapon,false);
			}
		}	
	}
	
	/// <summary>
	/// Applies each entry from index level onward while the XP meets it. For example, with
	/// xpRequired 0, 100, 250 and XP 120, entries 0 and 1 add their bonuses and gCurrentLevel
	/// becomes 2. The heal needs the level to rise, and the celebration also needs level &gt; 0 and
	/// a dungeon master.
	/// </summary>
	public virtual IEnumerator LevelUpFrom(int level)
	{
		// previousLevel keeps the old value because gCurrentLevel is rebuilt by the loop, and the
		// heal and celebration compare against it.
		int previousLevel = gCurrentLevel;
		
		gCurrentLevel = 0;
		for(int i = level; i < LevelTable.Length; i++)
		{
			if(gCurrentXP >= LevelTable[i].xpRequired)
			{
				gPlayerStats.strength = gPlayerStats.strength + LevelTable[i].addStrength;
				gPlayerStats.defense = gPlayerStats.defense + LevelTable[i].addDefense;
				gPlayerStats.healthMax = gPlayerStats.healthMax + LevelTable[i].addHP;

				// An ability index outside the array unlocks nothing.
				if(LevelTable[i].unlocksAbility && LevelTable[i].abilityIndex >= 0 && LevelTable[i].abilityIndex < gPlayerAbilities.Length)
					gPlayerAbilities[LevelTable[i].abilityIndex].enabled = true;
				
				gCurrentLevel = i + 1;
			}
			else
				break;
		}
		
		// The last ability slot is enabled whenever the entity can defend, whatever its level.
		if(gEntityInfo.bCanDefend)
			gPlayerAbilities[gPlayerAbilities.Length-1].enabled = true;
		
		// automatically full heal on level up
		if(gCurrentLevel > previousLevel)
		{
			// Runs after the loop, so the heal uses the raised maximum.
			gEntityInfo.setHealth(gEntityInfo.getHealthMax());
		
			// Camera movement
			if(level > 0 && gDM)
			{
				yield return new WaitForSeconds(0.5f);
				// The level monitor hook fires only for the first level-up of the named character,
				// and only while the monitor is active.
				if(gDM.levelMonitor && gDM.levelMonitor.gameObject.active)
					if(level == 1 && gEntityInfo.stats.entityName == "Aegon")
						gDM.levelMonitor.LevelUpAegon();

				
				// Hides the HUD and blocks input before the camera moves.
				gDM.myGUI.SetMainHUD(false, false, false);
				gDM.SetBlockInput(true);
				
				Vector3 oldPos = Vector3.zero;

				// unpause to allow camera to move
				gDM.PauseGame(true);
				Transform tempPos = gDM.cameraScript.GetCameraTarget();
				// Moves the camera target over the character while keeping the target's height.
				// The camera position is read afterwards and tweened to over 0.5 s with an
				// ease-out.
				gDM.getgCameraTarget().position = new Vector3(transform.position.x, gDM.getgCameraTarget().position.y, transform.position.z);
				oldPos = gDM.cameraScript.GetCameraPos();
				Hashtable moveArgs = new Hashtable();
				moveArgs.Add("position", oldPos);
				moveArgs.Add("time", 0.5f);
				moveArgs.Add("easeType", iTween.EaseType.easeOutCubic);
				iTween.MoveTo(gDM.gCamera, moveArgs);

				float xpos, zpos = 0f;
				// Transform.position returns a struct copy, so each axis is edited on a copy and
				// written back.
				Vector3 tempPosition = tempPos.position;
				tempPosition.x = xpos = transform.position.x;
				tempPos.position = tempPosition;
				tempPosition = tempPos.position;
				tempPosition.z = zpos = transform.position.z;
				tempPos.position = tempPosition;
				yield return new WaitForSeconds(0.5f);
				gDM.PauseGame(false);
				// The particle spawns at ground height (y 0) under the character.
				Instantiate(levelUpParticle, new Vector3(transform.position.x, 0, transform.position.z), transform.rotation);
				gameObject.animation.Play("Celebrate");
				// CompleteOthers lets Celebrate finish before the cross-fade back to idle.
				gameObject.animation.CrossFadeQueued("Idle01", 0.2f, QueueMode.CompleteOthers);
				gEntityInfo.AddOverheadParticle("Level Up!", new Color(1.0f, 1.0f, 1.0f, 1.0f), false);
				audio.volume = PlayerPrefsScript.soundVol;
				audio.PlayOneShot(gDM.gameSoundEffects.levelUpSound);
				yield return new WaitForSeconds(1.9f);
				
				// dialog after moving
				string printText = null;
				string strGreen = "<color=#850C0C>";
				string strTan = "<color=#4A3009>";
				string strEndColor = "</color>";
				// Builds rich-text lines from LevelTable[gCurrentLevel-1], the entry just reached.
				// If several entries were applied, only the last one's bonuses are listed.
				printText = strTan + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 233) + strEndColor + "\n\n";
				printText = printText + strGreen + gEntityInfo.stats.entityName + strEndColor + strTan + " " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 234) + strEndColor + "\n";
				printText = printText + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 2) + strGreen + "+" + LevelTable[gCurrentLevel-1].addHP + strEndColor + "\n";
				// Magic users get a different label on the strength line.
				printText = printText + strTan + (!gEntityInfo.stats.magicUser ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 3) + strEndColor + " " : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 235) + strEndColor + " ");
				printText = printText + strGreen + "+" + LevelTable[gCurrentLevel-1].addStrength + strEndColor + "\n";
				printText = printText + strTan + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 6) + " " + strEndColor + strGreen + "+" + LevelTable[gCurrentLevel-1].addDefense + strEndColor;
				if(LevelTable[gCurrentLevel-1].unlocksAbility)
				{
					printText = printText + "\n" + strTan + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 236) + strEndColor + " ";
					printText = printText + strGreen + gPlayerAbilities[LevelTable[gCurrentLevel-1].abilityIndex].attackName + strEndColor;
				}

				audio.PlayOneShot(gDM.gameSoundEffects.yourTurn);

				gDM.myGUI.AddLore(printText);
			}
		}
	}
	
	/// <summary>
	/// Returns false for a null item, an item above the current level, or a type that is neither
	/// weapon nor armour. A swap returns the old item to the inventory. A weapon's status effect
	/// adds its minDamage to max health, defense or movement, and unequipping subtracts the same
	/// amount. Armour changes no stats here.
	/// </summary>
	public virtual bool EquipItem(DungeonItem item, bool fromInventory)
	{
		bool iN = false;
		
		// error check item
		if(item == null)
			return false;
		
		// Runs before the level and type checks, so a rejected item is also left with itemCount 1.
		item.itemCount = 1;
		ItemTypes type = item.itemType;
		
		// bail: wrong level (player may have leveled down by loading old game)
		if(item.itemLevelRequired > gCurrentLevel)
			return false;
		
		// Check item type
		if(type == ItemTypes.Weapon)
		{
			// put current work back into inventory and remove stats
			if(gEquippedWeapon != null)
			{
				Debug.Log("Equipping item: " + item.itemName);
				gInventory.AddInventory(gEquippedWeapon);
				
				if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_FORTIFYHEALTH)
				{
					// For example, an old weapon with a fortify value of 10 drops healthMax from
					// 60 to 50, and a curHealth of 58 is clamped to 50.
					gEntityInfo.stats.healthMax = gEntityInfo.stats.healthMax - gEquippedWeapon.statusEffect.minDamage;
					if(gEntityInfo.curHealth > gEntityInfo.stats.healthMax)
						gEntityInfo.curHealth = gEntityInfo.stats.healthMax;
				}
				else if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_DEFENSEBOOST)
					gEntityInfo.stats.defense = gEntityInfo.stats.defense - gEquippedWeapon.statusEffect.minDamage;
				else if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_MOVEBOOST)
					gEntityInfo.stats.movement = gEntityInfo.stats.movement - gEquippedWeapon.statusEffect.minDamage;
			}
		
			// equip item and add stats
			gEquippedWeapon = item;
			gEquippedWeaponID = item.itemID;
			Debug.Log("Equipping item: " + gEquippedWeapon + ", " + gEquippedWeaponID);
			if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_FORTIFYHEALTH)
				gEntityInfo.stats.healthMax = gEntityInfo.stats.healthMax + gEquippedWeapon.statusEffect.minDamage;
			else if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_DEFENSEBOOST)
				gEntityInfo.stats.defense = gEntityInfo.stats.defense + gEquippedWeapon.statusEffect.minDamage;
			else if(gEquippedWeapon.statusEffect.statusType==statusEffects.EQUIP_MOVEBOOST)
				gEntityInfo.stats.movement = gEntityInfo.stats.movement + gEquippedWeapon.statusEffect.minDamage;

			
			// Only the new item is removed, and only when the call comes from the inventory.
			if(fromInventory)
				gInventory.RemoveInventory(gEquippedWeapon);
			
			iN= true;
		}
		else if(type == ItemTypes.Armor)
		{
			// put current work back into inventory
			if(gEquippedArmor != null)
				gInventory.AddInventory(gEquippedArmor);
			
			gEquippedArmor = item;
			gEquippedArmorID = item.itemID;
			
			if(fromInventory)
				gInventory.RemoveInventory(gEquippedArmor);
			
			iN= true;
		}
		else
			iN= false;
		
		return iN;
	}
	
	/// <summary>
	/// The potion leaves the inventory only when DrinkPotion reports that it took effect.
	/// </summary>
	public virtual bool DrinkRegularPotion(DungeonItem potion)
	{
		if(DrinkPotion(potion))
			gInventory.RemoveInventory(potion);
		else
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Purchased potions are kept in two parallel PlayerPrefsX int arrays, one of IDs and one of
	/// remaining counts, matched by index. After a successful drink, the first entry whose
	/// inventory item matches the potion's ID is decremented. The method returns true only when
	/// such an entry is found.
	/// </summary>
	public virtual bool DrinkPurchasedPotion(DungeonItem potion)
	{
		if(DrinkPotion(potion))
		{
			// check Inventory for last potion
			int[] finalList = PlayerPrefsX.GetIntArray("PurchasedPotions");
			int[] countList = PlayerPrefsX.GetIntArray("PurchasedPotionCount");
			for(int i = 0; i < finalList.Length; i++)
			{
				DungeonItem testItem = gInventory.GetItemByID(finalList[i]);
				Debug.Log("potion ID = " + potion.itemID + ", testItem ID = " + testItem.itemID);
				if(testItem.itemID == potion.itemID)
				{
					Debug.Log("testItem.itemName: " + testItem.itemName);
					Debug.Log("potionCount[i]: " + countList[i]);
					countList[i]--;
					if(countList[i] <= 0)
					{
						// Removes the same index from both arrays so they stay aligned, then
						// converts back to int[] to store them.
						UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array(finalList);
						tempArray.RemoveAt(i);
						finalList = (int[])tempArray.ToBuiltin(typeof(int));
						PlayerPrefsX.SetIntArray("PurchasedPotions", finalList);
						tempArray = new UnityScript.Lang.Array(countList);
						tempArray.RemoveAt(i);
						countList = (int[])tempArray.ToBuiltin(typeof(int));
						PlayerPrefsX.SetIntArray("PurchasedPotionCount", countList);
					}
					else
					{
						// The count is still above zero, so only the count array is rewritten.
						PlayerPrefsX.SetIntArray("PurchasedPotionCount", countList);
					}
					return true;
				}
			}
		}
		else
			return false;
		return false;
	}
	

	// only used from inventory, so we don't need to care right now about removing from inventory list here
	// used by shop for consumables as of 12/27/13
	public virtual bool DrinkPotion(DungeonItem potion)
	{
		// The branches are tried in order and the first match decides. Returns false when there is
		// no dungeon master or when no branch applies.
		Debug.Log("Drinking Potion: " + potion.potionType + ", " + potion.itemDuration + ", " + gEntityInfo.IsStunned() + " Dm: " + gDM);
		if(gDM)
		{
			// regular heal - no timer
			if(potion.potionType == PotionTypes.Healing && potion.itemDuration == 0 && gEntityInfo.getHealth() < gEntityInfo.getHealthMax())
			{
				Debug.Log("Heal Instant!");
				gEntityInfo.AddOverheadParticle(potion.itemValue.ToString(), Color.green, true);
				gEntityInfo.TakeDamage(-potion.itemValue, false);
				return true;
			}
			// cure standard
			else if(potion.potionType == PotionTypes.Cure && potion.itemDuration == 0 && gEntityInfo.HasStatusEffect())
			{
				Debug.Log("Curing!");
				StatusEffect cure = new StatusEffect();
				cure.statusID = 0;
				cure.statusType = statusEffects.CURE;
				cure.hitChance = 100;
				cure.minDamage = potion.itemValue;
				cure.maxDamage = potion.itemValue;
				cure.turnDuration = potion.itemValue;
				gEntityInfo.AddStatusEffect(cure, gEntityInfo);
				return true;
			}
			else if(potion.potionType == PotionTypes.Accuracy)
			{
				Debug.Log("Drinking Accuracy Potion!");
				StatusEffect accuracy = new StatusEffect();
				int po = (int)potion.potionType;
				accuracy.statusID = 17;
				accuracy.statusType = statusEffects.ACCURACY;
				accuracy.hitChance = 100;
				accuracy.minDamage = 100;
				accuracy.maxDamage = 100;
				accuracy.turnDuration = potion.itemDuration;
				gEntityInfo.AddStatusEffect(accuracy, gEntityInfo);
				return true;
			}
			// flask
			else if(potion.potionType != PotionTypes.Healing && potion.potionType != PotionTypes.Cure && potion.itemDuration > 0)
			{
				Debug.Log("Healing + Duration!");
				StatusEffect flask = new StatusEffect();
				int pos = (int)potion.potionType;
				flask.statusID = 17;
				flask.statusType = statusEffects.FLASK;
				flask.hitChance = 100;
				flask.minDamage = pos;
				flask.maxDamage = potion.itemValue;
				flask.turnDuration = potion.itemDuration;
				// When the same flask effect is already active, nothing is added and the method
				// falls through to false.
				if(!gEntityInfo.HasEffect(flask))
				{
					gEntityInfo.AddStatusEffect(flask, (EntityInfo)null);
					return true;
				}
			}
			// unstun standard
			else if(potion.potionType == PotionTypes.UnStun && potion.itemDuration == 0 && gEntityInfo.IsStunned())
			{
				Debug.Log("UnStun!");
				StatusEffect unstun = new StatusEffect();
				unstun.statusID = 0;
				unstun.statusType = statusEffects.UNSTUN;
				unstun.hitChance = 100;
				unstun.minDamage = potion.itemValue;
				unstun.maxDamage = potion.itemValue;
				unstun.turnDuration = potion.itemValue;
				gEntityInfo.AddStatusEffect(unstun, gEntityInfo);
				return true;
			}
			else if(potion.potionType == PotionTypes.Thaw)
			{
				Debug.Log("Thaw!");
				StatusEffect thaw = new StatusEffect();
				thaw.statusID = 0;
				thaw.statusType = statusEffects.THAW;
				thaw.hitChance = 100;
				thaw.minDamage = potion.itemValue;
				thaw.maxDamage = potion.itemValue;
				thaw.turnDuration = potion.itemValue;
				gEntityInfo.AddStatusEffect(thaw, gEntityInfo);
				return true;
			}
			else if(potion.potionType == PotionTypes.Douse)
			{
				Debug.Log("Douse!");
				StatusEffect douse = new StatusEffect();
				douse.statusID = 0;
				douse.statusType = statusEffects.DOUSE;
				douse.hitChance = 100;
				douse.minDamage = potion.itemValue;
				douse.maxDamage = potion.itemValue;
				douse.turnDuration = potion.itemValue;
				gEntityInfo.AddStatusEffect(douse, gEntityInfo);
				return true;
			}
			else if(potion.potionType == PotionTypes.Antidote)
			{
				Debug.Log("Antidote!");
				StatusEffect poison = new StatusEffect();
				poison.statusID = 0;
				poison.statusType = statusEffects.ANTIDOTE;
				poison.hitChance = 100;
				poison.minDamage = potion.itemValue;
				poison.maxDamage = potion.itemValue;
				poison.turnDuration = potion.itemValue;
				gEntityInfo.AddStatusEffect(poison, gEntityInfo);
				return true;
			}
			
			Debug.Log("End DrinkPotion()");
		}
		else
			return false;
		return false;
	}
	
	public virtual DungeonItem GetEquippedWeapon()
	{
		return gEquippedWeapon;
	}
	public virtual DungeonItem GetEquippedArmor()
	{
		return gEquippedArmor;
	}
	
	/// <summary>
	/// Checks only the next entry. For example, at level 1 with XP 240, gaining 20 meets an
	/// xpRequired of 250 and queues LevelUpFrom(1). On the very first level-up, a one-time
	/// notification is queued before it, and the flag is saved to prefs.
	/// </summary>
	public virtual void AddXP(int xp)
	{
		gCurrentXP  = gCurrentXP  + xp;
		
		
		if(LevelTable != null && LevelTable.Length > gCurrentLevel && gCurrentXP >= LevelTable[gCurrentLevel].xpRequired)
		{
			if(PlayerPrefsScript.bFirstTimeLeveledUp == false)
			{
				PlayerPrefsScript.bFirstTimeLeveledUp = true;
				PlayerPrefsScript.SetBool("bFirstTimeLeveledUp", true);
				gDM.AddEventToQueue(gameObject, "LevelNotify", null);
			}
			gDM.AddEventToQueue(gameObject, "LevelUpFrom", gCurrentLevel);
		}
	}
	
	/// <summary>
	/// Called by name through the dungeon master's event queue.
	/// </summary>
	public virtual void LevelNotify()
	{
		gDM.myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 237), true, true);
	}
	public virtual string GetPlayerName()
	{
		return gPlayerStats.entityName;
	}
}
