/*
 * Saves and restores the state of one dungeon level with the Easy Save 2 library. SaveGame writes
 * the dungeon statistics and then each object in the inspector-assigned arrays to a file chosen by
 * the save slot. These values are untagged and go in a fixed order. It also records slot details
 * in PlayerPrefs, sends an EasySave message to those objects, and writes inventory and gold to a
 * separate tagged file, IaG.txt. LoadGame opens the same file for the slot and reads the values
 * back in exactly that order into the same arrays. It resolves saved object names through
 * FindGameObjectByName and then restores inventory and gold. Because the main file carries no
 * tags, the arrays' lengths, order and component setup must be the same at save and load time.
 */
using UnityEngine;

using UnityScript.Lang;

/// <summary>
/// Holds the scene's save-relevant objects, grouped by kind. SaveGame and LoadGame both walk each
/// array by index, so an object's position in its array is its only identity in the save file.
/// </summary>
[System.Serializable]
public class ESMasterObject : MonoBehaviour {
	
	/// <summary>
	/// Each player is saved as XP, level, equipped weapon and armor IDs, active flag, transform and
	/// entity state. Every element is used as having both PlayerInfo and EntityInfo components.
	/// </summary>
	public GameObject[] playerObjects;
	/// <summary>
	/// Each element is used as having EntityInfo and EnemyBehavior components. A DKEntityInfo
	/// component is optional and, when present, adds one extra int to the file.
	/// </summary>
	public GameObject[] enemyObjects;
	public GameObject[] intStaticObjects;
	public GameObject[] chestObjects;
	public GameObject[] doorObjects;
	public GameObject[] secretDoorObjects;
	public GameObject[] triggerObjects;
	public GameObject[] destructableObjects;
	public GameObject[] cagesObjects;
	public GameObject[] cageTriggerObjects;
	public GameObject[] escortObjects;
	/// <summary>
	/// Only the active flag of these objects is stored and restored.
	/// </summary>
	public GameObject[] isActiveObjects;
	public GameObject[] pyramidObjects;
	/// <summary>
	/// May be left unassigned; SaveGame then writes a 0 marker instead of generator flags.
	/// </summary>
	public GameObject phylacteryObject;
	/// <summary>
	/// Must carry a DungeonMaster component, whose fog, water, reward and statistics fields open
	/// the save file.
	/// </summary>
	public GameObject dungeonObject;
	/// <summary>
	/// Must carry a DungeonInventory component; its item lists and gold go to IaG.txt, not to the
	/// per-slot file.
	/// </summary>
	public GameObject inventoryObject;
	/// <summary>
	/// Gates the per-object trace logging; slot, file and open/close messages are logged regardless
	/// of this flag.
	/// </summary>
	public bool bShowDebugLog;


	/// <summary>
	/// Sorts the array in place by GameObject name, ascending, using string.Compare. Each pass
	/// swaps adjacent out-of-order pairs, and the outer loop ends once a pass makes no swap or
	/// after len passes. For names C, A, B the first pass gives A, C, B and then A, B, C; the
	/// second pass swaps nothing and ends the loop. An empty or one-element array makes a single
	/// pass with no comparisons.
	/// </summary>
	public virtual void BubbleSort(GameObject[] arrayToSort) {
		int i = 1;
		int j = 1;
		bool bHasSwapped = true;
		GameObject temp = null;
		int len = arrayToSort.Length;
		
		for(i = 1; i <= len && bHasSwapped != false; i++)
		{
			bHasSwapped = false;

			// Each pass scans the whole array rather than a shrinking range, so every pass costs
			// len - 1 comparisons.
			for (j = 0; j < len - 1; j++)
			{
				if (string.Compare(arrayToSort[j + 1].name, arrayToSort[j].name) < 0)
				{
					// switch elements
					temp = arrayToSort[j];
					arrayToSort[j] = arrayToSort[j + 1];
					arrayToSort[j + 1] = temp;
					bHasSwapped = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Logs each element's name, one Debug.Log line per element, in array order.
	/// </summary>
	public virtual void PrintArray(GameObject[] arrayToPrint) {
		int i = 0;

		for(i = 0; i < arrayToPrint.Length; i++)
		{
			Debug.Log("PrintArray: " + arrayToPrint[i].name);
		}
	}
	
	/// <summary>
	/// Writes the level state for slot whichSave: 0 is the dungeon sequence, 1 auto, 2 quick, 3
	/// arena and 4 arena challenge. It returns true on that path; for any other value it logs and
	/// returns false without writing anything. Values are written untagged, so LoadGame must read
	/// the same types in the same order, and any write added here needs a matching read there.
	/// Optional values follow an int marker: 1 when the value follows, 0 when it does not.
	/// </summary>
	public virtual bool SaveGame (int whichSave) {
		int i;
		int j;
		int k;
		PlayerInfo aPlayerInfo = null;
		EntityInfo aEntity = null;
		DKEntityInfo aDKEntity = null;
		EnemyBehavior aBehaviorInfo = null;
		GhostInfo aGhosttInfo = null;
		InteractiveStaticInfo aIntStaticInfo = null;
		ChestInfo aChestInfo = null;
		TriggerInfo aTriggerInfo = null;
		SecretDoorInfo aSecretDoorInfo = null;
		DoorInfo aDoorInfo = null;
		DestructableInfo aDestructableInfo = null;
		LightningCage aLightningCage = null;
		CageTrigger aCageTrigger = null;
		EscortBehavior aEscortBehavior = null;
		PyramidInfo aPyramidInfo = null;
		PhylacteryInfo aPhylacteryInfo = null;
		DungeonMaster aDungeon = null;
		ACDungeon aACDungeon = null;
		
		// The loaded scene's build index goes into the slot 0 and 4 file names. For slots 1 to 3
		// it is stored in PlayerPrefs, and LoadGame compares it with the current level before
		// reading.
		int level = Application.loadedLevel;
		ES2Writer writer = null;
		
		// 0 is sequential save off of the dungeon
		if(whichSave == 0)
		{
			// Slot 0 gets one file per level, so each level keeps its own sequence save and
			// LoadGame needs no level check for it.
			writer = ES2Writer.Create("DTSQ_" + level + ".txt");
			PlayerPrefs.SetInt("gLoadType", 0);
		}
		// 1 is auto save
		else if(whichSave == 1)
		{
			// Auto save uses one shared file for all levels. The AutoSaveLevel, SaveLevel and
			// LevelName keys record which level that file belongs to, and the current date string
			// is stored alongside.
			writer = ES2Writer.Create("sequentialSaveAuto.txt");
			PlayerPrefs.SetInt("AutoSaveLevel", level);
			PlayerPrefs.SetString("autoSaveDate", System.DateTime.Now.ToString());
			PlayerPrefs.SetInt("gLoadType", 4);
			PlayerPrefs.SetInt("SaveLevel", Application.loadedLevel);
			PlayerPrefs.SetString("LevelName", Application.loadedLevelName);
		}
		// 2 is quick save
		else if(whichSave == 2)
		{
			// Quick save sets the same kinds of keys as auto save under User names but uses its
			// own file, so the two slots don't overwrite each other.
			writer = ES2Writer.Create("sequentialSaveUser.txt");
			Debug.Log("Writing User Save: " + writer);
			PlayerPrefs.SetInt("UserSaveLevel", level);
			PlayerPrefs.SetString("userSaveDate", System.DateTime.Now.ToString());
			PlayerPrefs.SetInt("gLoadType", 2);
			PlayerPrefs.SetInt("SaveLevel", Application.loadedLevel);
			PlayerPrefs.SetString("LevelName", Application.loadedLevelName);
		}
		// 3 is arena
		else if(whichSave == 3)
		{
			// Arena save records its level and date but, unlike slots 1 and 2, leaves SaveLevel
			// and LevelName as they were.
			writer = ES2Writer.Create("sequentialSaveArena.txt");
			Debug.Log("Writing Arena Save: " + writer);
			PlayerPrefs.SetInt("ArenaSaveLevel", level);
			PlayerPrefs.SetString("arenaSaveDate", System.DateTime.Now.ToString());
			PlayerPrefs.SetInt("gLoadType", 2);
		}
		// 4 is arena challenge
		else if(whichSave == 4)
		{
			// Each level has its own challenge file, as in slot 0, and no level key is written to
			// PlayerPrefs for it.
			writer = ES2Writer.Create("sequentialSaveChallenge" + Application.loadedLevel + ".txt");
			Debug.Log("Writing Arena Save: " + writer);
			PlayerPrefs.SetInt("gLoadType", 2);
		}
		else 
		{
			// No file is created and no PlayerPrefs key is touched for an unknown slot.
			Debug.Log("SaveGame() - Unknown Identifier! Not saved!");
			return false;
		}

		Debug.Log("Saving Dungeon... Level " + Application.loadedLevel + ", whichSave: " + whichSave);
		aDungeon = dungeonObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		aACDungeon = dungeonObject.GetComponent(typeof(ACDungeon)) as ACDungeon;

		// Fog is optional: either 1 followed by the bool array, or a lone 0. LoadGame reads that
		// int first and reads the array only when it is above zero.
		if(aDungeon.gFogVisibilitySave != null) {
			if(bShowDebugLog) Debug.Log("Saving Fog: " + aDungeon.gFogVisibilitySave.Length);
			writer.Write(1);
			writer.Write(aDungeon.gFogVisibilitySave);
		}
		else 
			writer.Write(0);

		// Old DD water
		if(aDungeon.gWaterLevelSave != null) {
			// Same 1/0 marker scheme as the fog array.
			writer.Write(1);
			writer.Write(aDungeon.gWaterLevelSave);
		}
		else 
			writer.Write(0);
		// Unlike fog and water, the reward array gets no marker, and LoadGame always reads an int
		// array here. Next come the six run statistics and the group-move flag, in the order
		// LoadGame reads them.
		writer.Write(aDungeon.gRewardSave);
		writer.Write(aDungeon.statDamageDealt);
		writer.Write(aDungeon.statDamageTaken);
		writer.Write(aDungeon.statDamageHealed);
		writer.Write(aDungeon.statXPEarned);
		writer.Write(aDungeon.statSecretsFound);
		writer.Write(aDungeon.statGoldAccrued);
		writer.Write(aDungeon.allowGroupMove);
		
		if(bShowDebugLog) Debug.Log("Saving Players...");
		// Players come first after the dungeon block, with 12 values each and no count. LoadGame
		// therefore depends on playerObjects having the same length as when the file was written.
		for(i = 0; i < playerObjects.Length; i++)
		{
			aPlayerInfo = playerObjects[i].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			aEntity = playerObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			
			writer.Write(aPlayerInfo.gCurrentXP);
			writer.Write(aPlayerInfo.gCurrentLevel);
			writer.Write(aPlayerInfo.gEquippedWeaponID);
			writer.Write(aPlayerInfo.gEquippedArmorID);
			
			// The active state is read back through SetActive on the same object.
			writer.Write(playerObjects[i].activeInHierarchy);
			// The transform's data is written here; LoadGame reads it back into the existing
			// transform of the same player.
			writer.Write(playerObjects[i].transform);
			
			writer.Write(aEntity.gGridPos);
			writer.Write(aEntity.curMovement);
			writer.Write(aEntity.curHealth);
			writer.Write(aEntity.bHasAttacked);
			writer.Write(aEntity.gStatusType);
			writer.Write(aEntity.gStatusInfo);
		}

		// Save enemies.
		if(bShowDebugLog) Debug.Log("Saving " + enemyObjects.Length + " Enemies...");
		// Each enemy writes its entity block, then its AI state, three name lists and three
		// optional target names. After those come the taunt duration and, only when a DKEntityInfo
		// is attached, its acid count.
		for(i = 0; i < enemyObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Enemy " + i + ", " + enemyObjects[i].name);
			aEntity = enemyObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;	
			aDKEntity = enemyObjects[i].GetComponent(typeof(DKEntityInfo)) as DKEntityInfo;	
			aBehaviorInfo = enemyObjects[i].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			aGhosttInfo = enemyObjects[i].GetComponent(typeof(GhostInfo)) as GhostInfo;
			writer.Write(enemyObjects[i].activeInHierarchy);
			writer.Write(enemyObjects[i].transform);
					
			writer.Write(aEntity.gGridPos);
			writer.Write(aEntity.curMovement);
			writer.Write(aEntity.curHealth);
			writer.Write(aEntity.bHasAttacked);
			writer.Write(aEntity.gStatusType);
			writer.Write(aEntity.gStatusInfo);
			
			// The EnemyStates value is stored as an int, so LoadGame reads it with Read<int> and
			// casts it back.
			j = (int)aBehaviorInfo.gCurrentState;
			writer.Write(j);
			writer.Write(aBehaviorInfo.gPatrolPoint);
			writer.Write(aBehaviorInfo.bEnemyVisible);
			
			// Each transform list is saved by object name. First comes a count of entries that are
			// non-null and not named "New Game Object", then exactly those names in array order.
			// For [orc, null, New Game Object, bat] the count is 2, followed by orc and bat. Both
			// loops apply the same filter, which keeps the reader in step with the count. The bare
			// test uses Unity's object truth check, so destroyed objects count as null. An empty
			// array writes a lone 0.
			if(aBehaviorInfo.gSeenPastList.Length > 0) {
				k = 0;
				for(j = 0; j < aBehaviorInfo.gSeenPastList.Length; j++) {
					if(aBehaviorInfo.gSeenPastList[j]) {
						if(bShowDebugLog) Debug.Log("Enemy gSeenPastList " + aBehaviorInfo.gSeenPastList[j].gameObject.name);
						if(aBehaviorInfo.gSeenPastList[j].gameObject.name != "New Game Object")
							k++;
					}
				}
				if(bShowDebugLog) Debug.Log("Saving Enemy gSeenPastList " + aBehaviorInfo.gSeenPastList.Length + " actual count: " + k);
				writer.Write(k);
				for(j = 0; j < aBehaviorInfo.gSeenPastList.Length; j++) {
					if(bShowDebugLog) Debug.Log("gSeenPastList[" + j + "]: " + aBehaviorInfo.gSeenPastList[j]);
					if(aBehaviorInfo.gSeenPastList[j] && aBehaviorInfo.gSeenPastList[j].gameObject.name != "New Game Object")
						writer.Write(aBehaviorInfo.gSeenPastList[j].gameObject.name);
				}
			}
			else
				writer.Write(0);
			
			// Same count-then-names layout for gTargetList. The counting pass and the writing pass
			// both skip null and "New Game Object" entries.
			if(aBehaviorInfo.gTargetList.Length > 0) {
				k = 0;
				for(j = 0; j < aBehaviorInfo.gTargetList.Length; j++) {
					if(aBehaviorInfo.gTargetList[j]) {
						if(bShowDebugLog) Debug.Log("Enemy gTargetList " + aBehaviorInfo.gTargetList[j].gameObject.name);
						if(aBehaviorInfo.gTargetList[j].gameObject.name != "New Game Object")
							k++;
					}
				}
				if(bShowDebugLog) Debug.Log("Saving Enemy gTargetList " + aBehaviorInfo.gTargetList.Length + " actual count: " + k);
				writer.Write(k);
				for(j = 0; j < aBehaviorInfo.gTargetList.Length; j++) {
					if(aBehaviorInfo.gTargetList[j]) {
						if(bShowDebugLog) Debug.Log("gSeenPastList[" + j + "]: " + aBehaviorInfo.gTargetList[j]);
						if(aBehaviorInfo.gTargetList[j].gameObject.name != "New Game Object")
							writer.Write(aBehaviorInfo.gTargetList[j].gameObject.name);
					}
				}
			}
			else
				writer.Write(0);
			
			// Same count-then-names layout again, for gSeenCurrentList.
			if(aBehaviorInfo.gSeenCurrentList.Length > 0) {
				k = 0;
				for(j = 0; j < aBehaviorInfo.gSeenCurrentList.Length; j++) {
					if(aBehaviorInfo.gSeenCurrentList[j]) {
						if(bShowDebugLog) Debug.Log("Enemy gSeenCurrentList " + aBehaviorInfo.gSeenCurrentList[j].gameObject.name);
						if(aBehaviorInfo.gSeenCurrentList[j].gameObject.name != "New Game Object")
							k++;
					}
				}
				if(bShowDebugLog) Debug.Log("Saving Enemy gSeenCurrentList " + aBehaviorInfo.gSeenCurrentList.Length + " actual count: " + k);
				writer.Write(k);
				for(j = 0; j < aBehaviorInfo.gSeenCurrentList.Length; j++) {
					if(aBehaviorInfo.gSeenCurrentList[j]) {
						if(bShowDebugLog) Debug.Log("gSeenCurrentList[" + j + "]: " + aBehaviorInfo.gSeenCurrentList[j]);
						if(aBehaviorInfo.gSeenCurrentList[j].gameObject.name != "New Game Object")
							writer.Write(aBehaviorInfo.gSeenCurrentList[j].gameObject.name);
					}
				}
			}
			else
				writer.Write(0);
			
			// Single targets use the marker form: 1 followed by the object's name, or 0. LoadGame
			// resolves the name back to a transform through FindGameObjectByName.
			if(aBehaviorInfo.gTarget) {
				if(bShowDebugLog) Debug.Log("");
				writer.Write(1);
				writer.Write(aBehaviorInfo.gTarget.gameObject.name);
			}
			else
				writer.Write(0);
			
			if(aBehaviorInfo.gPrevTarget) {
				if(bShowDebugLog) Debug.Log("");
				writer.Write(1);
				writer.Write(aBehaviorInfo.gPrevTarget.gameObject.name);
			}
			else
				writer.Write(0);
			
			if(aBehaviorInfo.gTauntTarget) {
				if(bShowDebugLog) Debug.Log("");
				writer.Write(1);
				writer.Write(aBehaviorInfo.gTauntTarget.gameObject.name);
			}
			else
				writer.Write(0);
			// Taunt duration is written every time, even when there is no taunt target.
			writer.Write(aBehaviorInfo.gTauntDuration);
			
			// Written only when the component exists. LoadGame applies the same test to the same
			// enemy, so each enemy's components must match between save and load.
			if(aDKEntity)
				writer.Write(aDKEntity.gAcidCount);
		}

		// Interactive static objects are things that can be walked over and looted
		for(i = 0; i < intStaticObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Interactive Static Objects...");
			aIntStaticInfo = intStaticObjects[i].GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
			// Only the looted flag is kept; the position and active state of these objects are not
			// saved.
			writer.Write(aIntStaticInfo.bLooted);
		}

		// Chests
		for(i = 0; i < chestObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Chest Objects...");
			aChestInfo = chestObjects[i].GetComponent(typeof(ChestInfo)) as ChestInfo;
			// Chests store only their active flag and transform.
			writer.Write(chestObjects[i].activeInHierarchy);
			writer.Write(chestObjects[i].transform);
			// Don't need much more since the inventory is saved externally. 
		}

		// Triggers
		for(i = 0; i < triggerObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Trigger Objects...");
			aTriggerInfo = triggerObjects[i].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
			writer.Write(triggerObjects[i].activeInHierarchy);
			writer.Write(aTriggerInfo.bTriggered);
			
			if(bShowDebugLog) Debug.Log("Saving trigger: " + aTriggerInfo.gameObject.name + ", " + aTriggerInfo.gObjectiveList.Length + ", triggered: " + aTriggerInfo.bTriggered);
			// Objective names are written as a plain string array, and only for triggers flagged
			// bObjective. LoadGame tests the same flag, so it must hold the same value when this
			// trigger is loaded.
			if(aTriggerInfo.bObjective) {
				string[] namesTrigger = new string[aTriggerInfo.gObjectiveList.Length];
				for(j = 0; j < aTriggerInfo.gObjectiveList.Length; j++) {
					namesTrigger[j] = aTriggerInfo.gObjectiveList[j].name;
				}
				writer.Write(namesTrigger);
			}
		}

		// Secret Doors
		for(i = 0; i < secretDoorObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Secret Door Objects...");
			aSecretDoorInfo = secretDoorObjects[i].GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			writer.Write(secretDoorObjects[i].activeInHierarchy);
			writer.Write(aSecretDoorInfo.bOpen);
		}

		// Doors
		for(i = 0; i < doorObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Door Objects...");
			if(bShowDebugLog) Debug.Log("Door: " + doorObjects[i].name);
			aDoorInfo = doorObjects[i].GetComponent(typeof(DoorInfo)) as DoorInfo;
			writer.Write(doorObjects[i].activeInHierarchy);
			if(bShowDebugLog) Debug.Log("Active: " + doorObjects[i].activeInHierarchy);
			writer.Write(aDoorInfo.bOpen);
			if(bShowDebugLog) Debug.Log("bOpen: " + aDoorInfo.bOpen);
			// keyID is saved with each door, so a change made to it at runtime survives a load.
			writer.Write(aDoorInfo.keyID);
			if(bShowDebugLog) Debug.Log("KeyID: " + aDoorInfo.keyID);
		}

		// Destructables
		for(i = 0; i < destructableObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Destructable Objects...");
			aDestructableInfo = destructableObjects[i].GetComponent(typeof(DestructableInfo)) as DestructableInfo;
			writer.Write(destructableObjects[i].activeInHierarchy);
			// Durability is saved alongside the active flag.
			writer.Write(aDestructableInfo.durability);
		}

		// Lightning Cages
		for(i = 0; i < cagesObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Lightning Cages Objects...");
			aLightningCage = cagesObjects[i].GetComponent(typeof(LightningCage)) as LightningCage;
			// Cages store no active flag, only the cage-active bool and the phase int.
			writer.Write(aLightningCage.bCageActive);
			writer.Write(aLightningCage.gCagePhase);
		}
		// Cage Triggers
		for(i = 0; i < cageTriggerObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Cage Trigger Objects...");
			aTriggerInfo = cageTriggerObjects[i].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
			aCageTrigger = cageTriggerObjects[i].GetComponent(typeof(CageTrigger)) as CageTrigger;
			
			if(bShowDebugLog) Debug.Log("CageTrigger Object: " + i + ", " + cageTriggerObjects[i].name);
			
			writer.Write(cageTriggerObjects[i].activeInHierarchy);
			writer.Write(aTriggerInfo.bTriggered);
			// Objective names follow the same rule as ordinary triggers: written only when
			// bObjective is set.
			if(aTriggerInfo.bObjective) {
				string[] namesCage = new string[aTriggerInfo.gObjectiveList.Length];
				for(j = 0; j < aTriggerInfo.gObjectiveList.Length; j++) {
					namesCage[j] = aTriggerInfo.gObjectiveList[j].name;
				}
				writer.Write(namesCage);
			}
			// The caged entity's name is then written behind a 1/0 marker.
			if(aCageTrigger.gEntity != null) {
				writer.Write(1);
				writer.Write(aCageTrigger.gEntity.gameObject.name);
			}
			else
				writer.Write(0);
		}

		// Escorts
		for(i = 0; i < escortObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Escort...");
			aEntity = escortObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			aEscortBehavior = escortObjects[i].GetComponent(typeof(EscortBehavior)) as EscortBehavior;

			// Escorts write the same entity block as players and enemies, then the previous target
			// as a marker and name, then the group-move flag.
			writer.Write(escortObjects[i].activeInHierarchy);
			writer.Write(escortObjects[i].transform);
			
			writer.Write(aEntity.gGridPos);
			writer.Write(aEntity.curMovement);
			writer.Write(aEntity.curHealth);
			writer.Write(aEntity.bHasAttacked);
			writer.Write(aEntity.gStatusType);
			writer.Write(aEntity.gStatusInfo);

			if(aEscortBehavior.gPrevTarget) {
				writer.Write(1);
				writer.Write(aEscortBehavior.gPrevTarget.gameObject.name);
			}
			else
				writer.Write(0);
			
			writer.Write(aEscortBehavior.bGroupMove);
		}

		// Active/Inactive
		for(i = 0; i < isActiveObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving IsActive " + i);
			// One bool per object, with no count before it.
			writer.Write(isActiveObjects[i].activeInHierarchy);
		}

		// isPyramidObjects
		for(i = 0; i < pyramidObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Saving Pyramid " + i);
			aPyramidInfo = pyramidObjects[i].GetComponent(typeof(PyramidInfo)) as PyramidInfo;
			// One used flag per pyramid, in array order.
			writer.Write(aPyramidInfo.bUsed);
		}

		// Phylactery overrides
		if(phylacteryObject != null) {
			if(bShowDebugLog) Debug.Log("Saving Phylactery Object...");
			// The 1 marker is followed by one bool per generator with no length written. LoadGame
			// reads as many bools as its own bGeneratorUsed array holds.
			writer.Write(1);
			aPhylacteryInfo = phylacteryObject.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
			for(i = 0; i < aPhylacteryInfo.bGeneratorUsed.Length; i++)
				writer.Write(aPhylacteryInfo.bGeneratorUsed[i]);
		}
		else {
			if(bShowDebugLog) Debug.Log("NO Phylactery Objects...");
			writer.Write(0);
		}


		// The untagged data is committed and the writer released before the EasySave messages go
		// out and the inventory file is written.
		writer.Save(false);
		writer.Dispose();
		Debug.Log("Save Closed...");

		// each registered object's savers add their tagged records
		SaveMessage saveMessage = new SaveMessage(whichSave, level);
		// Each object in every array, plus the phylactery, dungeon and inventory objects, receives
		// an EasySave message carrying the slot and level. DontRequireReceiver skips objects that
		// have no handler, and the null test skips unassigned entries. An object listed in two
		// arrays receives the message twice.
		foreach(GameObject[] savedObjects in new GameObject[][] {playerObjects, enemyObjects, intStaticObjects, chestObjects, triggerObjects, secretDoorObjects, doorObjects, destructableObjects, cagesObjects, cageTriggerObjects, escortObjects, isActiveObjects, pyramidObjects, new GameObject[] {phylacteryObject, dungeonObject, inventoryObject}})
			foreach(GameObject savedObject in savedObjects)
				if(savedObject) savedObject.SendMessage("EasySave", saveMessage, SendMessageOptions.DontRequireReceiver);

		// Inventory and gold are written last, into IaG.txt, under tags that depend on the slot.
		SaveInventoryAndGold(whichSave);
		return true;
	}

	// Inventory and gold are saved/loaded seperately. 
	public virtual void SaveInventoryAndGold (int whichSave) {
		DungeonInventory aDungeonInventory = null;
		
		aDungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
		SaveInventoryAndGold(whichSave, aDungeonInventory.gGoldAmount);
	}
	
	/// <summary>
	/// Rewrites IaG.txt while keeping the other slots' inventories. It reads any existing lists for
	/// the three inventory tag groups, recreates the file, writes the current inventory under this
	/// slot's tags and writes back the other groups. Slots 0 and 1 have their own tags; every other
	/// value, including 3 and 4, uses the User tags. For whichSave 1, the current lists go to the
	/// Auto tags and the old plain and User lists are written back. The old Auto lists are dropped.
	/// </summary>
	public virtual void SaveInventoryAndGold (int whichSave, int goldAmount) {
		int[] aIDList = null;
		int[] aCountList = null;
		int[] aIDListAutoSave = null;
		int[] aCountListAutoSave = null;
		int[] aIDListUserSave = null;
		int[] aCountListUserSave = null;

		// Load in previous inventory/gold... I know it's kind of an odd way to do it. 
		if(ES2.Exists("IaG.txt")) {
			ES2Reader reader = null;
			reader = ES2Reader.Create("IaG.txt");

			if(reader != null) {
				// Each tag is tested with the path?tag= form before reading, so a group that is
				// absent leaves its arrays null. The count list is read on the ID tag's test
				// alone.
				if(ES2.Exists("IaG.txt?tag=InventoryIDList")) {
					aIDList = reader.ReadArray<int>("InventoryIDList");
					aCountList = reader.ReadArray<int>("InventoryCountList");
				}

				if(ES2.Exists("IaG.txt?tag=AutoInventoryIDList")) {
					aIDListAutoSave = reader.ReadArray<int>("AutoInventoryIDList");
					aCountListAutoSave = reader.ReadArray<int>("AutoInventoryCountList");
				}

				if(ES2.Exists("IaG.txt?tag=UserInventoryIDList")) {
					aIDListUserSave = reader.ReadArray<int>("UserInventoryIDList");
					aCountListUserSave = reader.ReadArray<int>("UserInventoryCountList");

				}
				reader.Dispose();
			}
		}
		
		DungeonInventory aDungeonInventory = null;
		aDungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
		
		ES2Writer writer = null;
		writer = ES2Writer.Create("IaG.txt");
		Debug.Log("Opening Inventory/Gold Save: " + goldAmount);
		
		// An empty current inventory writes no tag for this slot. A later LoadInventoryAndGold
		// then finds none and keeps the lists already in memory.
		if(aDungeonInventory.gInventoryIDList.Length > 0) {
			if(whichSave == 0) {
				Debug.Log("Saving Inventory ID 0");
				writer.Write(aDungeonInventory.gInventoryIDList, "InventoryIDList");
			}
			else if(whichSave == 1) {
				Debug.Log("Saving Inventory ID Auto");
				writer.Write(aDungeonInventory.gInventoryIDList, "AutoInventoryIDList");
			}
			else {
				Debug.Log("Saving Inventory ID User");
				writer.Write(aDungeonInventory.gInventoryIDList, "UserInventoryIDList");
			}
		}
		else
			Debug.Log("Didn't Save ID List!");
		// the other slots' lists are written back as they were
		if(whichSave != 0 && aIDList != null && aIDList.Length > 0)
			writer.Write(aIDList, "InventoryIDList");
		if(whichSave != 1 && aIDListAutoSave != null && aIDListAutoSave.Length > 0)
			writer.Write(aIDListAutoSave, "AutoInventoryIDList");
		// whichSave < 2 writes the User lists back only for slots 0 and 1, because slots 2 to 4
		// have just written them.
		if(whichSave < 2 && aIDListUserSave != null && aIDListUserSave.Length > 0)
			writer.Write(aIDListUserSave, "UserInventoryIDList");
		
		// Count lists use the same slot-to-tag mapping and write-back rules as the ID lists.
		if(aDungeonInventory.gInventoryCountList.Length > 0) {
			if(whichSave == 0) 
				writer.Write(aDungeonInventory.gInventoryCountList, "InventoryCountList");
			else if(whichSave == 1)
				writer.Write(aDungeonInventory.gInventoryCountList, "AutoInventoryCountList");
			else
				writer.Write(aDungeonInventory.gInventoryCountList, "UserInventoryCountList");
		}
		else
			Debug.Log("Didn't Save Count List!");
		if(whichSave != 0 && aCountList != null && aCountList.Length > 0)
			writer.Write(aCountList, "InventoryCountList");
		if(whichSave != 1 && aCountListAutoSave != null && aCountListAutoSave.Length > 0)
			writer.Write(aCountListAutoSave, "AutoInventoryCountList");
		if(whichSave < 2 && aCountListUserSave != null && aCountListUserSave.Length > 0)
			writer.Write(aCountListUserSave, "UserInventoryCountList");
		
		// A single GoldAmount tag holds the amount passed in, whatever the slot, so every slot
		// shares one gold value.
		writer.Write(goldAmount, "GoldAmount");
		writer.Save(false);
		writer.Dispose();
		Debug.Log("Save Closed...");
	}
	
	/// <summary>
	/// Reads the GoldAmount tag from IaG.txt, or returns 0 when the file doesn't exist.
	/// </summary>
	public virtual int GetGoldAmount() {
		ES2Reader reader = null;
		int aGoldAmount = 0;
		
		if(ES2.Exists("IaG.txt")) {
			reader = ES2Reader.Create("IaG.txt");
			aGoldAmount = reader.Read<int>("GoldAmount");
			reader.Dispose();
		}
		return aGoldAmount;
	}
	
	/// <summary>
	/// Sets the inventory's gold to amount and writes it under the GoldAmount tag of IaG.txt,
	/// calling Save(true) where the other writers here call Save(false). It returns false in every
	/// case.
	/// </summary>
	public virtual bool SaveAndApplyGold (int amount) {
		DungeonInventory aDungeonInventory = null;
		
		aDungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
		
		ES2Writer writer = null;
		writer = ES2Writer.Create("IaG.txt");
		
		aDungeonInventory.gGoldAmount = amount;
		writer.Write(amount, "GoldAmount");
		
		writer.Save(true);
		writer.Dispose();
		Debug.Log("Save and Apply Gold Closed...");
		
		return false;
	}

	/// <summary>
	/// Restores gold and this slot's inventory lists from IaG.txt into the DungeonInventory. It
	/// returns false only when the file is missing or the reader can't be created. A missing tag
	/// leaves that field as it was. Slot 0 maps to the plain tags, 1 to Auto, and 2 and above to
	/// User, matching SaveInventoryAndGold for slots 0 to 4.
	/// </summary>
	public virtual bool LoadInventoryAndGold (int whichSave) {
		DungeonInventory aDungeonInventory = null;
		aDungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;

		Debug.Log("LoadInventoryAndGold()");
		
		if(!ES2.Exists("IaG.txt")) {
			return false;
		}
		ES2Reader reader = null;
		reader = ES2Reader.Create("IaG.txt");
		
		if(reader == null) {
			return false;
		}
		
		// Gold is loaded whatever the slot, since all slots share one GoldAmount.
		if(ES2.Exists("IaG.txt?tag=GoldAmount")) {
			Debug.Log("Loading Gold");
			int aGoldAmount = reader.Read<int>("GoldAmount");
			aDungeonInventory.gGoldAmount = aGoldAmount;
		}

		Debug.Log("Loading Inventory ID" + whichSave);
		if(whichSave == 0 && ES2.Exists("IaG.txt?tag=InventoryIDList")) {
			Debug.Log("Loading Inventory ID 0");
			aDungeonInventory.gInventoryIDList = reader.ReadArray<int>("InventoryIDList");
		}
		else if(whichSave == 1 && ES2.Exists("IaG.txt?tag=AutoInventoryIDList")) {
			Debug.Log("Loading Inventory ID Auto");
			aDungeonInventory.gInventoryIDList = reader.ReadArray<int>("AutoInventoryIDList");
		}
		else if(whichSave >= 2 && ES2.Exists("IaG.txt?tag=UserInventoryIDList")) {
			Debug.Log("Loading Inventory ID User");
			aDungeonInventory.gInventoryIDList = reader.ReadArray<int>("UserInventoryIDList");
		}

		Debug.Log("Loading Inventory Count: " + whichSave);
		if(whichSave == 0 && ES2.Exists("IaG.txt?tag=InventoryCountList")) {
			Debug.Log("Loading Inventory Count 0");
			aDungeonInventory.gInventoryCountList = reader.ReadArray<int>("InventoryCountList");
		}
		else if(whichSave == 1 && ES2.Exists("IaG.txt?tag=AutoInventoryCountList")) {
			Debug.Log("Loading Inventory Count Auto");
			aDungeonInventory.gInventoryCountList = reader.ReadArray<int>("AutoInventoryCountList");
		}
		else if(whichSave >= 2 && ES2.Exists("IaG.txt?tag=UserInventoryCountList")) {
			Debug.Log("Loading Inventory Count User");
			aDungeonInventory.gInventoryCountList = reader.ReadArray<int>("UserInventoryCountList");
		}
		
		reader.Dispose();
		return true;
	}
	
	/// <summary>
	/// Reads the slot's file back into the scene and returns true, or returns false when the slot
	/// is unknown or its saved level differs from the current one. Each read mirrors a write in
	/// SaveGame, so array lengths, order, optional components and bObjective flags must match the
	/// save. Object references were saved as names and are resolved through FindGameObjectByName.
	/// After the main file it loads inventory and gold and sets gameWasLoaded on the DungeonMaster.
	/// </summary>
	public virtual bool LoadGame (int whichSave) {
		int i;
		int j;
		int k;
		int count;
		PlayerInfo aPlayerInfo = null;
		EntityInfo aEntity = null;
		DKEntityInfo aDKEntity = null;
		EnemyBehavior aBehaviorInfo = null;
		GhostInfo aGhostInfo = null;
		InteractiveStaticInfo aIntStaticInfo = null;
		ChestInfo aChestInfo = null;
		TriggerInfo aTriggerInfo = null;
		SecretDoorInfo aSecretDoorInfo = null;
		DoorInfo aDoorInfo = null;
		DestructableInfo aDestructableInfo = null;
		LightningCage aLightningCage = null;
		CageTrigger aCageTrigger = null;
		EscortBehavior aEscortBehavior = null;
		PyramidInfo aPyramidInfo = null;
		PhylacteryInfo aPhylacteryInfo = null;
		DungeonInventory aDungeonInventory = null;
		DungeonMaster aDungeon = null;
		ACDungeon aACDungeon = null;
		// This growable array collects resolved objects until ToBuiltin turns them into a typed
		// array. One instance is reused for every list, so it is cleared before each use.
		UnityScript.Lang.Array tempObjects = new UnityScript.Lang.Array();
		Transform tempTransform = null;
		string tempName = null;
		GameObject aGameObject = null;
		
		int level = Application.loadedLevel;
		bool fileToLoad = false;
		Debug.Log("ESMO - Loading Game... ");
		ES2Reader reader = null;
		
		// Slots 0 and 4 use per-level file names, so they always load without a level check.
		if(whichSave == 0) {
			reader = ES2Reader.Create("DTSQ_" + level + ".txt");
			fileToLoad = true;
		}
		else if(whichSave == 1) {
			reader = ES2Reader.Create("sequentialSaveAuto.txt");
			// Slots 1 to 3 each use one file for every level, so the level stored in PlayerPrefs
			// at save time must equal the current build index.
			fileToLoad = (PlayerPrefs.GetInt("AutoSaveLevel") == level);
			Debug.Log("bCorrectLeve: " + fileToLoad + " AutoSaveLevel: " + PlayerPrefs.GetInt("AutoSaveLevel") + " iCorrectLevel: " + level);
		}
		else if(whichSave == 2) {
			reader = ES2Reader.Create("sequentialSaveUser.txt");
			fileToLoad = (PlayerPrefs.GetInt("UserSaveLevel") == level);
			Debug.Log("bCorrectLeve: " + fileToLoad + " AutoSaveLevel: " + PlayerPrefs.GetInt("AutoSaveLevel") + " iCorrectLevel: " + level);
		}
		else if(whichSave == 3) {
			reader = ES2Reader.Create("sequentialSaveArena.txt");
			fileToLoad = (PlayerPrefs.GetInt("ArenaSaveLevel") == level);
			Debug.Log("bCorrectLeve: " + fileToLoad + " AutoSaveLevel: " + PlayerPrefs.GetInt("AutoSaveLevel") + " iCorrectLevel: " + level);
		}
		else if(whichSave == 4) {
			reader = ES2Reader.Create("sequentialSaveChallenge" + Application.loadedLevel + ".txt");
			fileToLoad = true;
		}
		
		// Also reached for an unknown whichSave, where reader stays null and fileToLoad stays
		// false.
		if(!fileToLoad) {
			if(reader != null)
				reader.Dispose();
			return false;
		}
		
		Debug.Log("Loading Dungeon...");
		aDungeon = dungeonObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		aACDungeon = dungeonObject.GetComponent(typeof(ACDungeon)) as ACDungeon;

		// This int is the 1/0 marker written before the optional fog array.
		count = reader.Read<int>();
		if(count > 0) {
			aDungeon.gFogVisibilitySave = reader.ReadArray<bool>();
			if(bShowDebugLog) Debug.Log("Loading Fog: " + aDungeon.gFogVisibilitySave.Length);
		}

		count = reader.Read<int>();
		if(count > 0) {
			aDungeon.gWaterLevelSave = reader.ReadArray<bool>();
		}

		// The reward array has no marker, matching SaveGame.
		aDungeon.gRewardSave = reader.ReadArray<int>();
		aDungeon.statDamageDealt = reader.Read<int>();
		aDungeon.statDamageTaken = reader.Read<int>();
		aDungeon.statDamageHealed = reader.Read<int>();
		aDungeon.statXPEarned = reader.Read<int>();
		aDungeon.statSecretsFound = reader.Read<int>();
		aDungeon.statGoldAccrued = reader.Read<int>();
		aDungeon.allowGroupMove = reader.Read<bool>();
		
		
		if(bShowDebugLog) Debug.Log("Loading Players...");
		for(i = 0; i < playerObjects.Length; i++)
		{
			aPlayerInfo = playerObjects[i].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			aEntity = playerObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			
			aPlayerInfo.gCurrentXP = reader.Read<int>();
			aPlayerInfo.gCurrentLevel = reader.Read<int>();
			aPlayerInfo.gEquippedWeaponID = reader.Read<int>();
			aPlayerInfo.gEquippedArmorID = reader.Read<int>();
			
			playerObjects[i].SetActive(reader.Read<bool>());
			reader.Read<Transform>(playerObjects[i].transform);
			
			aEntity.gGridPos = reader.Read<Vector2>();
			aEntity.curMovement = reader.Read<int>();
			aEntity.curHealth = reader.Read<int>();
			aEntity.bHasAttacked = reader.Read<bool>();
			aEntity.gStatusType = reader.ReadArray<int>();
			aEntity.gStatusInfo = reader.ReadArray<Vector3>();
		}
		
		if(bShowDebugLog) Debug.Log("Loading Enemies...");
		for(i = 0; i < enemyObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Loading Enemy " + i + ", " + enemyObjects[i].name);
			aEntity = enemyObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;	
			aDKEntity = enemyObjects[i].GetComponent(typeof(DKEntityInfo)) as DKEntityInfo;	
			aBehaviorInfo = enemyObjects[i].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			aGhostInfo = enemyObjects[i].GetComponent(typeof(GhostInfo)) as GhostInfo;
			
			enemyObjects[i].SetActive(reader.Read<bool>());
			reader.Read<Transform>(enemyObjects[i].transform);
			aEntity.gGridPos = reader.Read<Vector2>();
			aEntity.curMovement = reader.Read<int>();
			aEntity.curHealth = reader.Read<int>();
			aEntity.bHasAttacked = reader.Read<bool>();
			aEntity.gStatusType = reader.ReadArray<int>();
			aEntity.gStatusInfo = reader.ReadArray<Vector3>();
			
			aBehaviorInfo.gCurrentState = (EnemyStates)reader.Read<int>();
			aBehaviorInfo.gPatrolPoint = reader.Read<int>();
			aBehaviorInfo.bEnemyVisible = reader.Read<bool>();
			// count is the number of names written. Names that no longer resolve are skipped, so
			// the array can end up shorter than count. For count 3 with one object missing,
			// gSeenPastList gets 2 elements. A count of 0 gives a fresh array of five null slots
			// instead.
			count = reader.Read<int>();
			tempObjects.Clear();
			if(count > 0) {
				for(j = 0; j < count; j++) {
					tempName = reader.Read<string>();
					aGameObject = FindGameObjectByName(tempName);
					if(aGameObject != null)
						tempObjects.Add(aGameObject.transform);
				}
				aBehaviorInfo.gSeenPastList = (Transform[])tempObjects.ToBuiltin(typeof(Transform));
			}
			else 
				aBehaviorInfo.gSeenPastList = new Transform[5];
			
			count = reader.Read<int>();
			tempObjects.Clear();
			if(count > 0) {
				for(j = 0; j < count; j++) {
					tempName = reader.Read<string>();
					aGameObject = FindGameObjectByName(tempName);
					if(aGameObject != null)
						tempObjects.Add(aGameObject.transform);
				}
				aBehaviorInfo.gTargetList = (Transform[])tempObjects.ToBuiltin(typeof(Transform));
			}
			else 
				aBehaviorInfo.gTargetList = new Transform[5];
			
			count = reader.Read<int>();
			tempObjects.Clear();
			if(count > 0) {
				for(j = 0; j < count; j++) {
					tempName = reader.Read<string>();
					aGameObject = FindGameObjectByName(tempName);
					if(aGameObject != null)
						tempObjects.Add(aGameObject.transform);
				}
				aBehaviorInfo.gSeenCurrentList = (Transform[])tempObjects.ToBuiltin(typeof(Transform));
			}
			else 
				aBehaviorInfo.gSeenCurrentList = new Transform[5];
			
			// When its saved name can't be found, gTarget is set to null. gPrevTarget and
			// gTauntTarget below keep their current value in that case and become null only on a 0
			// marker.
			count = reader.Read<int>();
			if(count > 0) {
				tempName = reader.Read<string>();
				aGameObject = FindGameObjectByName(tempName);
				if(bShowDebugLog) Debug.Log("Find gTarget: " + tempName + ", " + aGameObject);
				if(aGameObject != null)
					aBehaviorInfo.gTarget = aGameObject.transform;
				else 
					aBehaviorInfo.gTarget = null;
			}
			else
				aBehaviorInfo.gTarget = null;

			count = reader.Read<int>();
			if(count > 0) {
				tempName = reader.Read<string>();
				aGameObject = FindGameObjectByName(tempName);
				if(bShowDebugLog) Debug.Log("Find gPrevTarget: " + tempName + ", " + aGameObject);
				if(aGameObject != null)
					aBehaviorInfo.gPrevTarget = aGameObject.transform;
			}
			else
				aBehaviorInfo.gPrevTarget = null;
			
			count = reader.Read<int>();
			if(count > 0) {
				tempName = reader.Read<string>();
				aGameObject = FindGameObjectByName(tempName);
				if(bShowDebugLog) Debug.Log("Find gTauntTarget: " + tempName + ", " + aGameObject);
				if(aGameObject != null)
					aBehaviorInfo.gTauntTarget = aGameObject.transform;
			}
			else
				aBehaviorInfo.gTauntTarget = null;
			
			aBehaviorInfo.gTauntDuration = reader.Read<int>();
			
			// Reads the acid count only when this enemy has a DKEntityInfo, matching the save
			// side.
			if(aDKEntity)
				aDKEntity.gAcidCount = reader.Read<int>();
		}
		
		if(bShowDebugLog) Debug.Log("Loading Interactive Static Objects...");
		for(i = 0; i < intStaticObjects.Length; i++)
		{
			aIntStaticInfo = intStaticObjects[i].GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
			// The looted flag is the only value stored for these objects.
			aIntStaticInfo.bLooted =reader.Read<bool>();
		}
		
		if(bShowDebugLog) Debug.Log("Loading Chest Objects...");
		for(i = 0; i < chestObjects.Length; i++)
		{
			aChestInfo = chestObjects[i].GetComponent(typeof(ChestInfo)) as ChestInfo;
			chestObjects[i].SetActive(reader.Read<bool>());
			reader.Read<Transform>(chestObjects[i].transform);
		}
		
		if(bShowDebugLog) Debug.Log("Loading Trigger Objects...");
		for(i = 0; i < triggerObjects.Length; i++)
		{
			aTriggerInfo = triggerObjects[i].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
			triggerObjects[i].SetActive(reader.Read<bool>());
			aTriggerInfo.bTriggered = reader.Read<bool>();
			
			if(bShowDebugLog) Debug.Log("Loading trigger: " + aTriggerInfo.gameObject.name + ", " + aTriggerInfo.gObjectiveList.Length + ", triggered: " + aTriggerInfo.bTriggered);
			// Objective names are read only when bObjective is set now. The resolved objects
			// replace gObjectiveList, and names that no longer resolve are dropped.
			if(aTriggerInfo.bObjective) {
				tempObjects.Clear();
				string[] namesTrigger = reader.ReadArray<string>();
				for(j = 0; j < namesTrigger.Length; j++) {
					aGameObject = FindGameObjectByName(namesTrigger[j]);
					if(aGameObject != null)
						tempObjects.Add(aGameObject);
				}
				aTriggerInfo.gObjectiveList = (GameObject[])tempObjects.ToBuiltin(typeof(GameObject));
			}
		}
		
		// Secret Doors
		if(bShowDebugLog) Debug.Log("Loading Secret Door Objects...");
		for(i = 0; i < secretDoorObjects.Length; i++)
		{
			aSecretDoorInfo = secretDoorObjects[i].GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			secretDoorObjects[i].SetActive(reader.Read<bool>());
			aSecretDoorInfo.bOpen = reader.Read<bool>();
		}
		
		// Doors
		if(bShowDebugLog) Debug.Log("Loading Door Objects...");
		for(i = 0; i < doorObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Door: " + doorObjects[i].name);
			aDoorInfo = doorObjects[i].GetComponent(typeof(DoorInfo)) as DoorInfo;
			doorObjects[i].SetActive(reader.Read<bool>());
			if(bShowDebugLog) Debug.Log("Active: " + doorObjects[i].activeInHierarchy);
			aDoorInfo.bOpen = reader.Read<bool>();
			if(bShowDebugLog) Debug.Log("bOpen: " + aDoorInfo.bOpen);
			aDoorInfo.keyID = reader.Read<int>();
			if(bShowDebugLog) Debug.Log("keyID: " + aDoorInfo.keyID);
		}
		
		// Destructables
		if(bShowDebugLog) Debug.Log("Loading Destructable Objects...");
		for(i = 0; i < destructableObjects.Length; i++)
		{
			aDestructableInfo = destructableObjects[i].GetComponent(typeof(DestructableInfo)) as DestructableInfo;
			destructableObjects[i].SetActive(reader.Read<bool>());
			aDestructableInfo.durability = reader.Read<int>();
		}
		
		// Lightning Cages
		if(bShowDebugLog) Debug.Log("Saving Lightning Cages Objects...");
		for(i = 0; i < cagesObjects.Length; i++)
		{
			aLightningCage = cagesObjects[i].GetComponent(typeof(LightningCage)) as LightningCage;
			aLightningCage.bCageActive = reader.Read<bool>();
			aLightningCage.gCagePhase = reader.Read<int>();
		}
		
		for(i = 0; i < cageTriggerObjects.Length; i++)
		{
			aTriggerInfo = cageTriggerObjects[i].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
			aCageTrigger = cageTriggerObjects[i].GetComponent(typeof(CageTrigger)) as CageTrigger;
			
			cageTriggerObjects[i].SetActive(reader.Read<bool>());
			aTriggerInfo.bTriggered = reader.Read<bool>();
			
			if(bShowDebugLog) Debug.Log("Saving trigger: " + gameObject.name + ", " + aTriggerInfo.gObjectiveList.Length + ", triggered: " + aTriggerInfo.bTriggered);
			if(aTriggerInfo.bObjective) {
				tempObjects.Clear();
				string[] namesCage = reader.ReadArray<string>();
				for(j = 0; j < namesCage.Length; j++) {
					aGameObject = FindGameObjectByName(namesCage[j]);
					if(aGameObject != null)
						tempObjects.Add(aGameObject);
				}
				aTriggerInfo.gObjectiveList = (GameObject[])tempObjects.ToBuiltin(typeof(GameObject));
			}
			
			// A 0 marker, or a caged entity whose name can't be found, leaves gEntity as it was.
			count = reader.Read<int>();
			if(count > 0) {
				tempName = reader.Read<string>();
				aGameObject = FindGameObjectByName(tempName);
				if(aGameObject != null)
					aCageTrigger.gEntity = aGameObject.transform;
			}
		}
		
		for(i = 0; i < escortObjects.Length; i++)
		{
			aEntity = escortObjects[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			aEscortBehavior = escortObjects[i].GetComponent(typeof(EscortBehavior)) as EscortBehavior;
			
			escortObjects[i].SetActive(reader.Read<bool>());
			reader.Read<Transform>(escortObjects[i].transform);
			aEntity.gGridPos = reader.Read<Vector2>();
			aEntity.curMovement = reader.Read<int>();
			aEntity.curHealth = reader.Read<int>();
			aEntity.bHasAttacked = reader.Read<bool>();
			aEntity.gStatusType = reader.ReadArray<int>();
			aEntity.gStatusInfo = reader.ReadArray<Vector3>();

			// Same marker-and-name form as for enemies; an unresolved name leaves gPrevTarget
			// unchanged.
			count = reader.Read<int>();
			if(count > 0) {
				tempName = reader.Read<string>();
				aGameObject = FindGameObjectByName(tempName);
				if(aGameObject != null)
					aEscortBehavior.gPrevTarget = aGameObject.transform;
			}
			else
				aEscortBehavior.gPrevTarget = null;
			aEscortBehavior.bGroupMove = reader.Read<bool>();
		}

		// Active/Inactive
		for(i = 0; i < isActiveObjects.Length; i++)
		{
			// Restores each object's active state in array order.
			isActiveObjects[i].SetActive(reader.Read<bool>());
		}
		
		if(bShowDebugLog) Debug.Log("Loading Pyramid Objects...");
		for(i = 0; i < pyramidObjects.Length; i++)
		{
			if(bShowDebugLog) Debug.Log("Loading Pyramid " + i);
			aPyramidInfo = pyramidObjects[i].GetComponent(typeof(PyramidInfo)) as PyramidInfo;
			aPyramidInfo.bUsed = reader.Read<bool>();
		}
		
		// This is the phylactery marker from SaveGame. When it is 1, one bool per generator is
		// read into the existing bGeneratorUsed array, and phylacteryObject must be assigned here.
		count = reader.Read<int>();
		if(count > 0) {
			if(bShowDebugLog) Debug.Log("Loading " + count + " Phylactery Objects...");
			aPhylacteryInfo = phylacteryObject.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
			for(i = 0; i < aPhylacteryInfo.bGeneratorUsed.Length; i++)
				aPhylacteryInfo.bGeneratorUsed[i] = reader.Read<bool>();
		}
		
		aDungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
		
		// The main file is released before LoadInventoryAndGold opens IaG.txt.
		reader.Dispose();
		
		LoadInventoryAndGold(whichSave);
		
		// Reached only after every read has completed; the early return above skips it.
		aDungeon.gameWasLoaded = true;
		Debug.Log("Ending Load...");
		
		return true;
	}
	
	/// <summary>
	/// Resolves a saved name to an object. It checks players first, then enemies, by exact name,
	/// and returns the first match. Otherwise it falls back to GameObject.Find, which searches the
	/// scene for active objects only. Because of the array checks, players and enemies are found
	/// even when inactive. Returns null when nothing matches.
	/// </summary>
	public virtual GameObject FindGameObjectByName (string name) {
		int i;
		
		for(i = 0; i < playerObjects.Length; i++)
			if(name == playerObjects[i].name)
				return playerObjects[i];
		for(i = 0; i < enemyObjects.Length; i++)
			if(name == enemyObjects[i].name)
				return enemyObjects[i];
		return GameObject.Find(name);
	}
}
