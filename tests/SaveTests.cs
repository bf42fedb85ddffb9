// Saving and loading: every save slot and its load, the savers' tagged records, Continue after a restart, the two
// restarts, inventory and gold, carrying the party to the next level, and the cloud save data.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	const int Second = 2;					// a second level, past the first (a reload of the first level starts it afresh)
	const string SecondName = "02 Level 1-2";
	/// <summary>
	/// Read by the second level's builder each time that scene is built, so it must be set before
	/// each LoadScene(Second); the constructor resets it to false.
	/// </summary>
	static bool challenge;

	/// <summary>
	/// xUnit makes a new instance for each test, so the second level and its loader are registered
	/// again before every test in this class.
	/// </summary>
	public SaveTests() { challenge = false; Register(); }

	/// <summary>Adds the second level (a copy of the first with a trigger, a destructible, a second enemy and the inventory's saver) and moves the loader last.</summary>
	static void Register()
	{
		// The builder runs on every load of Second, including the reload that restores a save, so
		// each load rebuilds the same trigger, barrel, ghoul and inventory saver.
		EngineHost.RegisterScene(Second, SecondName, () =>
		{
			// made before the level so that their savers register with the save master before the level loads its save
			GameObject trigger = Host.Obj("Trigger", null, typeof(TriggerInfo), typeof(ESTriggerSaver));
			GameObject barrel = Host.Obj("Barrel", null, typeof(DestructableInfo), typeof(ESDestructableSaver));
			// A starting durability of 3 lets Play (1) and the saver test (1, then 2) set values
			// that differ from the fresh level.
			barrel.GetComponent<DestructableInfo>().durability = 3;
			Scenes.LevelParts p = Scenes.BuildLevel();
			p.dungeon.bChallenge = challenge;
			trigger.transform.parent = p.dungeonObject.transform.Find("Triggers");
			barrel.transform.parent = p.dungeonObject.transform.Find("Static");
			barrel.transform.position = Scenes.Cell(3, 2);
			// enemyObjects is replaced with both the level's enemy and the ghoul, so State reports
			// both and the save covers both.
			EntityInfo ghoul = Scenes.Unit("Ghoul", p.dungeonObject.transform.Find("Dynamic"), (4, 2), true, 29, 10);
			p.saves.enemyObjects = new[] { p.enemy.gameObject, ghoul.gameObject };
			Host.Add<ESInventorySaver>(p.inventory.gameObject);
			// Concat builds a new array, so the loot table gains the sword with id 5 next to the
			// level's own items.
			p.inventory.gLootTable = p.inventory.gLootTable.Concat(new[] { Sword() }).ToArray();
		});
		// With Second at 2, the loader lands at index 3.
		EngineHost.RegisterScene(Second + 1, "Loading", () => Scenes.BuildLoader());
	}

	static DungeonItem Sword() => Scenes.Item(5, "Long Sword", ItemTypes.Weapon, ItemUsers.Pater);

	/// <summary>Everything a save keeps of the level, as text.</summary>
	static List<string> State(Scenes.LevelParts level)
	{
		DungeonMaster dm = level.dm;
		List<string> s = new List<string>();
		foreach (EntityInfo h in level.heroes)
		{
			PlayerInfo pi = h.GetComponent<PlayerInfo>();
			s.Add(h.name + " " + h.transform.position + " " + h.gGridPos + " hp " + h.curHealth + " xp " + pi.gCurrentXP + " lv " + pi.gCurrentLevel + " w " + pi.gEquippedWeaponID + " a " + pi.gEquippedArmorID);
		}
		foreach (GameObject e in level.saves.enemyObjects)
		{
			EnemyBehavior eb = e.GetComponent<EnemyBehavior>();
			// A null target is written as "-".
			s.Add(e.name + " " + e.activeSelf + " hp " + e.GetComponent<EntityInfo>().curHealth + " state " + eb.gCurrentState + " target " + (eb.gTarget ? eb.gTarget.name : "-"));
		}
		s.Add("chest " + level.chest.gameObject.activeSelf + " door " + level.door.bOpen + " key " + level.door.keyID);
		s.Add("trigger " + GameObject.Find("Trigger").GetComponent<TriggerInfo>().bTriggered + " barrel " + GameObject.Find("Barrel").GetComponent<DestructableInfo>().durability);
		s.Add("gold " + level.inventory.gGoldAmount + " items " + string.Join(",", level.inventory.gInventoryIDList) + " counts " + string.Join(",", level.inventory.gInventoryCountList));
		// A null water array prints as an empty run, so a level without water still gives a
		// comparable line; every flag is written as a 0 or 1 digit.
		s.Add("fog " + string.Join("", dm.gFogVisibilitySave.Select(b => b ? 1 : 0)) + " water " + string.Join("", (dm.gWaterLevelSave ?? new bool[0]).Select(b => b ? 1 : 0)) + " rewards " + string.Join(",", dm.gRewardSave));
		s.Add("stats " + dm.statDamageDealt + " " + dm.statDamageTaken + " " + dm.statDamageHealed + " " + dm.statXPEarned + " " + dm.statSecretsFound + " " + dm.statGoldAccrued + " group " + dm.allowGroupMove);
		return s;
	}

	/// <summary>Moves and hurts a hero, kills an enemy and sets the other's targets, opens the door, loots the chest, fires the trigger, breaks at the barrel, gains gold and an item.</summary>
	static void Play(Scenes.LevelParts level)
	{
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		hero.transform.position = Scenes.Cell(3, 3);
		hero.setPosition(hero.transform.position);
		hero.curHealth -= 6;
		hero.GetComponent<PlayerInfo>().gCurrentXP = 25;
		level.enemy.curHealth = 0;
		level.enemy.gameObject.SetActive(false);
		EnemyBehavior ghoul = level.saves.enemyObjects[1].GetComponent<EnemyBehavior>();
		ghoul.gTarget = level.heroes[1].transform;
		// State prints only gTarget, so these lists with null entries need only to save and load
		// without raising errors.
		ghoul.gTargetList = new[] { level.heroes[0].transform, null, level.heroes[1].transform };
		ghoul.gSeenCurrentList = new[] { null, level.heroes[1].transform };
		level.door.bOpen = true;
		level.door.keyID = 3;
		level.chest.gameObject.SetActive(false);
		GameObject.Find("Trigger").GetComponent<TriggerInfo>().bTriggered = true;
		GameObject.Find("Barrel").GetComponent<DestructableInfo>().durability = 1;
		level.inventory.gGoldAmount += 40;
		level.inventory.gInventoryIDList = level.inventory.gInventoryIDList.Concat(new[] { 3 }).ToArray();
		level.inventory.gInventoryCountList = level.inventory.gInventoryCountList.Concat(new[] { 2 }).ToArray();
		// Flipping cell 8 rather than setting it makes the saved fog differ from the start,
		// whatever the cell held before.
		dm.gFogVisibilitySave[8] = !dm.gFogVisibilitySave[8];
		// A fresh Size × Size array replaces the water data, with only cell 9 raised.
		dm.gWaterLevelSave = new bool[Scenes.Size * Scenes.Size];
		dm.gWaterLevelSave[9] = true;
		dm.gRewardSave[14] = 25;
		dm.statDamageDealt = 11; dm.statDamageTaken = 6; dm.statDamageHealed = 2; dm.statXPEarned = 25; dm.statSecretsFound = 1; dm.statGoldAccrued = 40;
		dm.allowGroupMove = false;
	}

	/// <summary>
	/// Turns fog of war off, loads the second level, then runs up to 1200 frames until the intro
	/// has finished, the game is unpaused and no event is running.
	/// </summary>
	static Scenes.LevelParts BootSecond()
	{
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Second);
		Scenes.LevelParts level = Scenes.Last;
		Player.RunUntil(() => Player.IntroFinished && !level.dm.gPauseGame && !level.dm.IsEventRunning(), 1200);
		return level;
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(4)]
	public void EachSlotSavesTheLevelAndTheGameLoadsItBack(int slot)
	{
		// Only the slot 4 case builds the level as a challenge, and the flag must be set before
		// BootSecond loads it.
		challenge = slot == 4;
		Scenes.LevelParts level = BootSecond();
		Play(level);
		List<string> saved = State(level);
		// Each branch writes one slot: 1 through the regroup coroutine's auto-save, 2 through the
		// save button, and 0 or 4 through SaveGameSequential(0).
		if (slot == 1)
		{
			level.dm.StartCoroutine(level.dm.EndGroupMove());	// the auto-save after the party regroups
			// Ten frames let the coroutine run on to its save.
			EngineHost.Run(10);
		}
		else if (slot == 2)
		{
			level.input.SaveGame();
			EngineHost.Run(2);
			// The save button's result is seen in the notification text after two frames.
			Assert.Equal("Your progress has been saved.", level.uGUI.GetComponent<uGUIComponents>().guNotificationText.text);
		}
		else
			level.dm.SaveGameSequential(0);					// the level-start slot; a challenge level saves to slot 4 instead
		Assert.Equal(0, EngineHost.ErrorCount);

		// Slot 0 maps to Reload, slot 2 to LoadGame, and both 1 and 4 to LoadAutoSave, so the
		// challenge level's slot-4 save is read back as its auto save.
		PlayerPrefsScript.SetLoadType(slot == 0 ? DungeonLoadType.Reload : slot == 2 ? DungeonLoadType.LoadGame : DungeonLoadType.LoadAutoSave);
		EngineHost.LoadScene(Second);
		Scenes.LevelParts loaded = Scenes.Last;
		Assert.True(loaded.dm.gameWasLoaded);
		// Joining the lines compares every reported field in one assertion.
		Assert.Equal(string.Join("\n", saved), string.Join("\n", State(loaded)));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void SaversKeepTaggedRecordsBesideEachSaveAndLoadThemBack()
	{
		Scenes.LevelParts level = BootSecond();				// the level start's save, slot 0
		TriggerInfo trigger = GameObject.Find("Trigger").GetComponent<TriggerInfo>();
		DestructableInfo barrel = GameObject.Find("Barrel").GetComponent<DestructableInfo>();
		TriggerEvent enable = new TriggerEvent();
		Host.Serialized(enable);
		enable.eventType = TriggerTypes.EnableObjects;
		enable.eventObject = new[] { barrel.gameObject };
		// The trigger's one event enables the barrel, so loading the fired trigger should turn the
		// barrel back on after it is deactivated below.
		trigger.gTriggerEvents = new[] { enable };
		trigger.bTriggered = true;
		barrel.durability = 1;
		level.dm.statDamageDealt = 9;
		level.inventory.gGoldAmount = 70;
		level.input.SaveGame();								// slot 2
		// Each value is then moved away from the saved one, so every assertion after the loads
		// shows the value came from slot 2.
		trigger.bTriggered = false;
		barrel.durability = 2;
		barrel.gameObject.SetActive(false);
		level.dm.statDamageDealt = 5;
		level.inventory.gGoldAmount = 0;

		// Pairs slot 2 with the second level's index.
		SaveMessage user = new SaveMessage(2, Second);
		trigger.GetComponent<ESTriggerSaver>().EasyLoad(user);	// a fired trigger loads the objects it enabled
		// SendMessage calls EasyLoad on every component of the object that has it, so all the
		// dungeon object's savers and then the inventory's saver load.
		level.dungeonObject.SendMessage("EasyLoad", user);
		level.inventory.SendMessage("EasyLoad", user);
		Assert.True(trigger.bTriggered);
		Assert.True(barrel.gameObject.activeSelf);
		Assert.Equal(1, barrel.durability);
		Assert.Equal(9, level.dm.statDamageDealt);
		Assert.Equal(70, level.inventory.gGoldAmount);

		SaveMessage start = new SaveMessage(0, Second);		// beside the sequential records of "DTSQ_<n>.txt"
		// Slot 0 was written at the level start, before the trigger fired and before any damage,
		// hence false and 0.
		trigger.GetComponent<ESTriggerSaver>().EasyLoad(start);
		level.dungeonObject.SendMessage("EasyLoad", start);
		Assert.False(trigger.bTriggered);
		Assert.Equal(0, level.dm.statDamageDealt);

		EnemyBehavior ghoul = level.saves.enemyObjects[1].GetComponent<EnemyBehavior>();	// an enemy's targets load back as the heroes themselves
		// Both enemy saver types are tried on the same ghoul: each is added, saves, has the
		// targets cleared, then loads.
		foreach (System.Type saverType in new[] { typeof(ESEnemySaver), typeof(ESReanimatorEnemySaver) })
		{
			ghoul.gTarget = level.heroes[1].transform;
			ghoul.gSeenCurrentList = new[] { level.heroes[0].transform };
			Component saver = Host.Add(ghoul.gameObject, saverType);
			saver.SendMessage("EasySave", user);
			ghoul.gTarget = null;
			ghoul.gSeenCurrentList = new Transform[0];
			saver.SendMessage("EasyLoad", user);
			// Assert.Same needs the very hero Transform back, not an equal copy.
			Assert.Same(level.heroes[1].transform, ghoul.gTarget);
			Assert.Equal(new[] { level.heroes[0].transform }, ghoul.gSeenCurrentList);
		}
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EachSlotKeepsItsInventoryListsThroughTheOtherSlotsSavesAPurchaseAndALevelChange()
	{
		Scenes.LevelParts level = BootLevel();
		ESMasterObject saves = level.saves;
		DungeonInventory inventory = level.inventory;
		// Slots are written from 2 down to 0 with distinct lists and gold of 100 + slot, so slot
		// 0, at 100 gold, is written last.
		for (int slot = 2; slot >= 0; slot--)
		{
			inventory.gInventoryIDList = new[] { 1, 2 + slot };
			inventory.gInventoryCountList = new[] { 1, 1 + slot };
			inventory.gGoldAmount = 100 + slot;
			saves.SaveInventoryAndGold(slot);
		}
		for (int slot = 0; slot < 3; slot++)
		{
			Assert.True(saves.LoadInventoryAndGold(slot));
			Assert.Equal(new[] { 1, 2 + slot }, inventory.gInventoryIDList);
			Assert.Equal(new[] { 1, 1 + slot }, inventory.gInventoryCountList);
			// Every slot loads 100 gold, the last amount written, so gold is kept once for all
			// slots while each slot keeps its own lists.
			Assert.Equal(100, inventory.gGoldAmount);
		}

		DungeonItem sword = Scenes.Item(7, "Long Sword", ItemTypes.Weapon, ItemUsers.Pater);
		// At a price of 30, buying from 100 gold leaves 70.
		sword.storePrice = 30;
		inventory.gLootTable = inventory.gLootTable.Concat(new[] { sword }).ToArray();
		DungeonIcon icon = Host.Obj("Long Sword", null, typeof(DungeonIcon)).GetComponent<DungeonIcon>();
		icon.gItem = sword;
		StoreHandler store = level.uGUI.GetComponentInChildren<StoreHandler>(true);
		store.PurchaseItemUGui(icon);
		store.ConfirmPurchase();
		Assert.Equal(70, saves.GetGoldAmount());
		// After the purchase and the between-level save, slots 1 and 2 must still hold their own
		// lists.
		level.dungeon.SaveBetweenLevelData();
		for (int slot = 1; slot < 3; slot++)
		{
			saves.LoadInventoryAndGold(slot);
			Assert.Equal(new[] { 1, 2 + slot }, inventory.gInventoryIDList);
		}
		saves.SaveAndApplyGold(90);		// a new gold amount leaves the lists be
		inventory.gInventoryIDList = new int[0];
		// Slot 2 still loads [1, 4] (1 and 2 + 2), and its gold now reads 90.
		Assert.True(saves.LoadInventoryAndGold(2));
		Assert.Equal(new[] { 1, 4 }, inventory.gInventoryIDList);
		Assert.Equal(90, inventory.gGoldAmount);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ContinueInTheNextRunLoadsTheAutoAndTheUserSaveOfTheLastRun()
	{
		Scenes.LevelParts level = BootLevel();
		// Different health in the auto save (11) and the user save (7) shows which save each
		// Continue path loads.
		level.heroes[0].curHealth = 11;
		level.dm.SaveGameSequential(1);
		level.heroes[0].curHealth = 7;
		level.input.SaveGame();
		Restart();
		// Registered again after Restart so the second level and its loader exist in the new run.
		Register();

		Open(Scenes.MainMenu);
		Assert.Equal(Scenes.Level, PlayerPrefs.GetInt("AutoSaveLevel"));
		Assert.Equal(Scenes.Level, PlayerPrefs.GetInt("UserSaveLevel"));
		Buttons.ContinueGame();
		Buttons.LoadAutoSave();
		Assert.True(RunUntilLoaded(Scenes.LevelName));
		Assert.True(Scenes.Last.dm.gameWasLoaded);
		Assert.Equal(11, Scenes.Last.heroes[0].curHealth);

		Open(Scenes.MainMenu);
		Buttons.ContinueGame();
		Buttons.LoadUserSave();
		Assert.True(RunUntilLoaded(Scenes.LevelName));
		Assert.Equal(7, Scenes.Last.heroes[0].curHealth);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void RestartsReloadTheAutoSaveOrTheLevelStart()
	{
		Scenes.LevelParts level = BootSecond();
		// Health 9 is auto-saved, then dropped to 3, so RestartFromAutoSave must bring back 9.
		level.heroes[0].curHealth = 9;
		level.dm.SaveGameSequential(1);
		level.heroes[0].curHealth = 3;
		level.input.RestartFromAutoSave();
		// Waits up to 300 frames for a new level to replace the old one.
		Assert.True(Player.RunUntil(() => Scenes.Last != level, 300));
		level = Scenes.Last;
		Assert.Equal(9, level.heroes[0].curHealth);

		level.input.RestartFromBeginningOfLevel();
		Assert.True(Player.RunUntil(() => Scenes.Last != level, 300));
		Assert.True(Scenes.Last.dm.gameWasLoaded);
		// A restart from the level start still counts as loaded but with iGameWasLoaded 0, and the
		// hero is back at the starting health of 20.
		Assert.Equal(0, Scenes.Last.dm.iGameWasLoaded);
		Assert.Equal(20, Scenes.Last.heroes[0].curHealth);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheNextLevelGetsThePartysGearXPAndInventoryLessKeysAndTheLastOneEndsAtTheMenu()
	{
		Scenes.LevelParts level = BootLevel();
		// Key 9 is held next to item 3, so the carried inventory shows the key dropped and the
		// other item kept.
		DungeonItem key = Scenes.Item(9, "Iron Key", ItemTypes.Key, ItemUsers.Pater);
		level.inventory.gLootTable = level.inventory.gLootTable.Concat(new[] { Sword(), key }).ToArray();
		PlayerInfo payter = level.heroes[0].GetComponent<PlayerInfo>();
		payter.gEquippedWeaponID = 5;
		payter.gCurrentXP = 40;
		level.inventory.gInventoryIDList = new[] { 3, 9 };
		level.inventory.gInventoryCountList = new[] { 2, 1 };
		level.inventory.gGoldAmount = 55;
		level.dm.EndLevel();
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
		level.input.LoadNextLevel();
		Assert.True(RunUntilLoaded(SecondName));

		Scenes.LevelParts next = Scenes.Last;
		PlayerInfo carried = next.heroes[0].GetComponent<PlayerInfo>();
		// Weapon 5 and 40 XP carry over, and the armor id is 2, the same id the boot-time XP
		// warning reports for this hero.
		Assert.Equal(new[] { 5, 2, 40 }, new[] { carried.gEquippedWeaponID, carried.gEquippedArmorID, carried.gCurrentXP });
		Assert.Equal(new[] { 3 }, next.inventory.gInventoryIDList);
		Assert.Equal(new[] { 2 }, next.inventory.gInventoryCountList);
		Assert.Equal(55, next.inventory.gGoldAmount);
		// Entering the second level moves both SaveLevel and LastLevelUnlocked to 2.
		Assert.Equal(Second, PlayerPrefs.GetInt("SaveLevel"));
		Assert.Equal(Second, PlayerPrefs.GetInt("LastLevelUnlocked"));

		next.dm.EndLevel();
		// Going on from the second level records it as the last level cleared and ends at the main
		// menu.
		next.dm.LoadNextLevel();
		Assert.Equal(Second, PlayerPrefs.GetInt("lastLevelCleared"));
		Assert.True(RunUntilLoaded(Scenes.MainMenuName));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void CloudSaveDataGoesBackIntoThePrefsAndTheSaveFile()
	{
		Scenes.LevelParts level = BootLevel();
		level.dm.SaveGameSequential(1);
		level.input.SaveGame();
		PlayerPrefs.SetInt("GoldAmount", 80);
		PlayerPrefsX.SetIntArray("AutoInventoryIDList", new[] { 3, 4 });
		PlayerPrefsX.SetIntArray("UserInventoryCountList", new[] { 2 });
		// Each key is read both as a string and as an int, so its value matches whichever type it
		// was stored as, and an absent key reads as "none".
		string[] keys = { "SaveLevel", "autoSaveDate", "userSaveDate", "AutoInventoryIDList", "UserInventoryCountList" };
		System.Func<string[]> prefs = () => keys.Select(k => PlayerPrefs.HasKey(k) ? PlayerPrefs.GetString(k, "") + PlayerPrefs.GetInt(k) : "none").ToArray();
		string[] saved = prefs();
		// The platform is Android only around CloudSave(2) and is restored right after it.
		RuntimePlatform platform = Application.platform;
		Application.platform = RuntimePlatform.Android;
		level.dm.CloudSave(2);
		Application.platform = platform;
		// The upload is taken from the text after the prefix of the cloud-save log line.
		string upload = EngineHost.Log.Find(l => l.StartsWith("Log: Cloud Save: ")).Substring("Log: Cloud Save: ".Length);

		PlayerPrefs.DeleteAll();								// another device
		Open(Scenes.MainMenu);
		MainMenuDriver2 driver = Object.FindObjectOfType(typeof(MainMenuDriver2)) as MainMenuDriver2;
		// After DeleteAll, loading the extra prefs must bring back gold 80 and each listed key as
		// it was before.
		driver.LoadAdditionalPlayerPrefs();
		Assert.Equal(80, PlayerPrefs.GetInt("GoldAmount"));
		Assert.Equal(saved, prefs());
		driver.SaveCloudSaveToLocal(upload);
		// The raw user sequential save must end up with the same contents as UserEasySave.txt.
		Assert.Equal(ES2.LoadRaw("sequentialSaveUser.txt"), ES2.LoadRaw("UserEasySave.txt"));
	}

	[Fact]
	public void LoadsRefuseAnotherLevelsSaveAMissingFileOrAnUnknownSlot()
	{
		Scenes.LevelParts level = BootLevel();
		level.dm.SaveGameSequential(1);
		// With AutoSaveLevel pointing at another level, LoadGame(1) refuses, and health stays at
		// 4.
		PlayerPrefs.SetInt("AutoSaveLevel", Second);			// the auto save now belongs to another level
		level.heroes[0].curHealth = 4;
		Assert.False(level.saves.LoadGame(1));
		Assert.Equal(4, level.heroes[0].curHealth);
		int files = System.IO.Directory.GetFiles(Application.persistentDataPath).Length;
		// Slot 5 is not a save slot: SaveGame returns false and no file is added to the persistent
		// data folder.
		Assert.False(level.saves.SaveGame(5));
		Assert.Equal(files, System.IO.Directory.GetFiles(Application.persistentDataPath).Length);

		System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "sequentialSaveAuto.txt"));
		level.input.RestartFromAutoSave();						// no auto save: the level starts afresh and saves its start
		Assert.True(Player.RunUntil(() => Scenes.Last != level, 300));
		Assert.False(Scenes.Last.dm.gameWasLoaded);
		Assert.Equal(DungeonLoadType.Initial, PlayerPrefsScript.gLoadType);
		// 20 is the hero's starting health, as in the restart test.
		Assert.Equal(20, Scenes.Last.heroes[0].curHealth);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
