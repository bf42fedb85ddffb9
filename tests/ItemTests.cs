// Items and the level's objects: loot (chest, interactive object, lore tablet), gold piles, equipping, potions, doors and traps.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
	/// <summary>A list-item prefab as the inventory's containers hold it: a button with its name, count, price and level texts.</summary>
	static GameObject Row(string name)
	{
		// Builds the container with a Button, a DungeonIcon, a DungeonItemInventory and a
		// BroadcastPurchaseOrEquipItem, then gives each listed child path a RectTransform and a
		// Text. The chest test later reads "Item Name" and "Item Icon/Count" off listed rows, so
		// those two paths must stay in the list.
		return EngineHost.Asset(() =>
		{
			GameObject go = new GameObject(name, typeof(RectTransform), typeof(Button), typeof(DungeonIcon), typeof(DungeonItemInventory), typeof(BroadcastPurchaseOrEquipItem));
			foreach (string t in new[] { "Item Name", "Item Icon/Count", "Price", "Level Required", "Status Effects", "Item Icon/Item Name" })
				{ Host.At<RectTransform>(go, t); Host.At<Text>(go, t); }
			return go;
		});
	}

	/// <summary>Gives the level's loot table rows to show in lists, and the gold row.</summary>
	static void Rows(Scenes.LevelParts level, params DungeonItem[] extra)
	{
		// Concat puts the extra items after the level's own table, so entries already there keep
		// their places; every entry, old or new, then gets a fresh container named after its item.
		level.inventory.gLootTable = level.inventory.gLootTable.Concat(extra).ToArray();
		foreach (DungeonItem item in level.inventory.gLootTable) item.uGuiListItemContainer = Row(item.itemName);
		// The gold row has its own container; in the chest test it lists first as "/25", with an
		// empty name text and the amount as its count.
		level.inventory.GoldUguiListItemContainer = Row("Gold");
	}

	/// <summary>
	/// Level defaults to 0; the card test gives the Great Sword 4, and that is enough to keep it
	/// from being equipped.
	/// </summary>
	static DungeonItem Gear(int id, string name, ItemTypes type, ItemUsers user, int value, int level = 0)
	{
		DungeonItem item = Scenes.Item(id, name, type, user);
		item.itemValue = value;
		item.itemLevelRequired = level;
		return item;
	}

	/// <summary>
	/// Potions always take ItemUsers.All. itemValue is the potion's strength: a value of 5 heals 12
	/// to 17, and 2 raises bonus damage by 2. Duration defaults to 0 for one-off potions, while the
	/// flasks pass 3.
	/// </summary>
	static DungeonItem Potion(int id, string name, PotionTypes type, int value, int duration = 0)
	{
		DungeonItem item = Scenes.Item(id, name, ItemTypes.Potion, ItemUsers.All);
		item.potionType = type;
		item.itemValue = value;
		item.itemDuration = duration;
		return item;
	}

	/// <summary>
	/// Damage is fixed at 1 (min equals max) and the effect lasts 3 turns; the type and id are the
	/// caller's.
	/// </summary>
	static StatusEffect Status(statusEffects type, int id)
	{
		StatusEffect effect = new StatusEffect();
		effect.statusID = id;
		effect.statusType = type;
		effect.minDamage = effect.maxDamage = 1;
		effect.turnDuration = 3;
		return effect;
	}

	/// <summary>Clicks the potion row named <paramref name="name"/> on the card's open potion list, then Drink on the confirm panel if it shows.</summary>
	static bool Drink(Scenes.LevelParts level, uGUIComponents ui, string name)
	{
		Animator card = ui.guCharCardAnimator;
		// Hidden first, so that afterwards the panel's activeSelf reflects only this drink.
		ui.guCantDrinkPanel.SetActive(false);
		// An item name with no row throws KeyNotFoundException, which fails the test outright
		// rather than returning false.
		CardRows(ui)[name].onClick.Invoke();
		// Any ConfirmPotion value but 1 means the click was refused before the confirm step, so
		// Drink is never pressed.
		if (card.GetInteger("ConfirmPotion") != 1) return false;
		level.input.DrinkPotion();
		return !ui.guCantDrinkPanel.activeSelf;
	}

	/// <summary>The potion refused on the card's potion list: the can't-drink panel shows <paramref name="reason"/>.</summary>
	static void Refused(Scenes.LevelParts level, string name, string reason)
	{
		// Tab 3 is the tab every potion test opens.
		uGUIComponents ui = OpenCard(level, 3);
		Assert.False(Drink(level, ui, name));
		Assert.True(ui.guCantDrinkPanel.activeSelf);
		Assert.Equal(reason, ui.guCantDrinkText.text);
	}

	/// <summary>The character card opened by its button (its 3D hero given the idle clips), on tab <paramref name="tab"/>.</summary>
	static uGUIComponents OpenCard(Scenes.LevelParts level, int tab)
	{
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		foreach (Transform hero in ui.guCardCharacters) Host.Anim(hero.gameObject, Host.Clip("Idle01", 2f), Host.Clip("Idle02", 2f));
		level.input.ToggleCharacterCard();
		level.input.SetCardTab(tab);
		// Two frames pass so the tab's list is built before CardRows reads it; the tests do the
		// same after SetCardTab and LoadPotionsUGui.
		EngineHost.Run(2);
		return ui;
	}

	/// <summary>The card list's rows by item name; a click on one is its button's onClick.</summary>
	static Dictionary<string, Button> CardRows(uGUIComponents ui)
	{
		Dictionary<string, Button> rows = new Dictionary<string, Button>();
		// Icons with no item are skipped. A later icon with the same item name replaces the
		// earlier one, so each name maps to one button.
		foreach (DungeonIcon icon in ui.guCardInventoryList.GetComponentsInChildren<DungeonIcon>())
			if (icon.gItem != null) rows[icon.gItem.itemName] = icon.GetComponent<Button>();
		return rows;
	}

	/// <summary>
	/// On failure, the message joins the engine log lines that begin with "Error" or "Exception",
	/// so the cause shows in the test output.
	/// </summary>
	static void NoErrors() => Assert.True(EngineHost.ErrorCount == 0, string.Join("\n", EngineHost.Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception"))));

	/// <summary>
	/// Checks only that the id is present, not its count. If ToBuiltin does not yield a DungeonItem
	/// array, the pattern fails and the answer is false.
	/// </summary>
	static bool Has(Scenes.LevelParts level, int itemID) => level.inventory.gInventoryList.ToBuiltin(typeof(DungeonItem)) is DungeonItem[] a && a.Any(i => i.itemID == itemID);

	/// <summary>Sends the current hero at a tile (select, then select again) and waits until everything has settled.</summary>
	static void SendAt(Scenes.LevelParts level, Transform tile, Transform other)
	{
		DungeonMaster dm = level.dm;
		// The first select must be accepted. The second select, after five watched frames, gives
		// the order.
		Assert.True(dm.SelectTile(tile, other));
		Player.Watch(5);
		dm.SelectTile(tile, other);
		// Waits at most 60 frames for a move to start. If the hero acts without moving, as when
		// disarming from the next cell, this wait simply runs out.
		Player.RunUntil(() => dm.GetEntity().GetComponent<EntityInfo>().IsMoving(), 60);
		// Then waits up to 900 frames for the move to end and for input, pause and events to be
		// free. The RunUntil results are ignored, so a timeout shows only in the caller's asserts.
		Player.RunUntil(() => !dm.GetEntity().GetComponent<EntityInfo>().IsMoving() && !dm.gBlockInput && !dm.gPauseGame && !dm.IsEventRunning(), 900);
		Player.Watch(5);
	}

	/// <summary>Puts an object of the level into its layer at (row, col) and links it as the dungeon links its layers on waking.</summary>
	static T Place<T>(Scenes.LevelParts level, string layer, int row, int col) where T : DynamicInfo
	{
		// The object is made under the layer's child of the dungeon object, with an AudioSource
		// and a MeshRenderer beside the info component.
		GameObject go = Host.Obj(typeof(T).Name, level.dungeonObject.transform.Find(layer), typeof(T), typeof(AudioSource), typeof(MeshRenderer));
		go.transform.position = Scenes.Cell(row, col);
		T info = go.GetComponent<T>();
		Host.Serialized(info);
		info.setDM(level.dm, level.dungeon);
		info.setPosition(go.transform.position);
		// Only the "Chests" layer registers with the dungeon master and has its node set through
		// EnableNodeAtPosition with false. Interactive urns and tablets are placed there too. A
		// chest placed on a gold pile takes the pile, as the gold test shows.
		if (layer == "Chests")
		{
			level.dm.registerChest(info);
			level.dm.EnableNodeAtPosition(go.transform.position, false, 5, null);
		}
		return info;
	}


	/// <summary>
	/// A trap in the level's trap layer at (row, col), held by its tile as the scene holds it; its trap object (a prefab) plays
	/// a clip whose ApplyDamage event lands the blow. The trap deals 3 and poisons for sure.
	/// </summary>
	static TrapInfo Trap(Scenes.LevelParts level, int row, int col, int resets)
	{
		TrapInfo trap = Place<TrapInfo>(level, "Traps", row, col);
		trap.objectName = "Spike Trap";
		// The number of resets is one less than the number of springs: with 1 reset, the step test
		// sees the trap spring twice and then stay spent.
		trap.numTrapResets = resets;
		trap.gTrapObject = EngineHost.Asset(() =>
		{
			GameObject go = new GameObject("Spikes", typeof(AudioSource));
			// The half-second clip fires ApplyDamage at 0.3 s; that event lands the blow, so the
			// damage arrives some frames after the step.
			Host.Anim(go, Host.Clip("Spikes Up", 0.5f, "ApplyDamage", 0.3f));
			Host.Add<TrapObjectInfo>(go);
			return go;
		});
		// Min and max are both 3, so the blow does not vary; the hero loses 2 per spring.
		trap.overwriteTrapAttack.damageMin = trap.overwriteTrapAttack.damageMax = 3;
		trap.overwriteTrapAttack.statusEffect = Status(statusEffects.POISON, 3);
		// A hit chance of 100 makes the poison land every time, so the status count can be
		// asserted exactly.
		trap.overwriteTrapAttack.statusEffect.hitChance = 100;
		// The tile points at the trap's transform as its gTrap, so stepping on the tile reaches
		// the trap.
		level.tiles[row, col].gTrap = trap.transform;
		return trap;
	}

	/// <summary>The level's enemy killed: the party explores freely.</summary>
	static void Explore(Scenes.LevelParts level)
	{
		// 100 damage kills the level's enemy. The wait of up to 600 frames is not asserted; only
		// bFreeMove is, so a timeout surfaces as that failure.
		level.enemy.TakeDamage(100, false);
		Player.RunUntil(() => !level.enemy.gameObject.activeSelf && !level.dm.IsEventRunning() && !level.dm.gPauseGame, 600);
		Assert.True(level.dm.bFreeMove);
	}

	[Fact]
	public void AHeroSentAtTheChestOpensItAndTheLootPopupFillsTheInventory()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Rows(level, Scenes.Item(20, "Red Potion", ItemTypes.Potion, ItemUsers.All), Scenes.Item(21, "Iron Key", ItemTypes.Key, ItemUsers.All));
		// The loot entries have empty names and match the table's rows by id; the popup shows "Red
		// Potion" and "Iron Key" from the table.
		level.chest.lootInfo = new[] { Scenes.Item(20, "", ItemTypes.Potion, ItemUsers.All), Scenes.Item(21, "", ItemTypes.Key, ItemUsers.All) };
		// A count of 2 lists as "Red Potion/2"; the key keeps its default count of 1.
		level.chest.lootInfo[0].itemCount = 2;
		// Hidden first, so activeSelf afterwards proves that the chest opened the popup.
		ui.guLootPopup.SetActive(false);
		level.chest.eventSequence = new GameObject("After Loot");	// queued behind the loot: runs once the popup is closed
		Explore(level);

		Transform chestTile = level.chest.GetTile();
		SendAt(level, chestTile, level.chest.transform);
		Assert.True(ui.guLootPopup.activeSelf);
		Assert.True(level.chest.IsLooted());
		Assert.False(level.chest.gameObject.activeSelf);
		string[] listed = ui.guLootList.transform.Cast<Transform>().Select(t => t.Find("Item Name").GetComponent<Text>().text + "/" + t.Find("Item Icon/Count").GetComponent<Text>().text).ToArray();
		// The 25 gold is not set in this test; it lists first, ahead of the items in loot order.
		Assert.Equal(new[] { "/25", "Red Potion/2", "Iron Key/1" }, listed);
		Assert.Equal(25, level.inventory.gGoldAmount);
		Assert.Equal(25, dm.statGoldAccrued);
		Assert.True(Has(level, 20) && Has(level, 21));
		Assert.True(dm.gPauseGame);
		Assert.True(dm.IsEventRunning());		// the popup holds the queue

		// Closing the popup releases both the pause and the event queue in one call.
		level.input.ToggleLootPopup();
		Assert.False(ui.guLootPopup.activeSelf);
		Assert.False(dm.gPauseGame);
		Assert.False(dm.IsEventRunning());
		NoErrors();
	}

	[Fact]
	public void AnInteractiveObjectGivesItsLootOnceAndALoreTabletShowsItsPages()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Rows(level, Scenes.Item(20, "Red Potion", ItemTypes.Potion, ItemUsers.All));
		ui.guLootPopup.SetActive(false);
		ui.guParchmentGameObject.SetActive(false);
		Explore(level);
		// Placed after Explore, so the urn and the tablet are not in the way during the kill's
		// events.
		InteractiveStaticInfo urn = Place<InteractiveStaticInfo>(level, "Chests", 3, 2);
		urn.goldAmount = 7;
		urn.lootInfo = new[] { Scenes.Item(20, "", ItemTypes.Potion, ItemUsers.All) };
		urn.lootInfo[0].itemCount = 3;
		InteractiveStaticInfo tablet = Place<InteractiveStaticInfo>(level, "Chests", 1, 4);
		tablet.gObjectType = InteractiveType.Lore;
		// Two pages, 0 and 1. The left arrow hides on the first page and the right arrow on the
		// last.
		tablet.loreID = new[] { 0, 1 };

		SendAt(level, urn.GetTile(), urn.transform);
		Assert.True(ui.guLootPopup.activeSelf);
		// Two rows: the 7 gold and the potion.
		Assert.Equal(2, ui.guLootList.transform.childCount);
		Assert.Equal(7, level.inventory.gGoldAmount);
		Assert.True(Has(level, 20) && urn.IsLooted());
		// The count is found by the potion id's index in the parallel ID list: 3, from the loot
		// entry's itemCount.
		Assert.Equal(3, level.inventory.gInventoryCountList[System.Array.IndexOf(level.inventory.gInventoryIDList, 20)]);
		level.input.ToggleLootPopup();
		Assert.False(ui.guLootPopup.activeSelf || dm.gPauseGame);
		SendAt(level, urn.GetTile(), urn.transform);		// opened again: empty
		Assert.False(ui.guLootPopup.activeSelf);
		Assert.Equal(7, level.inventory.gGoldAmount);

		SendAt(level, tablet.GetTile(), tablet.transform);
		Assert.True(ui.guParchmentGameObject.activeSelf);
		Text page = ui.guParchmentText;
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LORE_UGUI, 0), page.text);
		Assert.False(ui.guParchmentLeft.gameObject.activeSelf);
		level.input.LorePageRight();
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LORE_UGUI, 1), page.text);
		Assert.False(ui.guParchmentRight.gameObject.activeSelf);
		level.input.LorePageRight();			// the last page: stays
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LORE_UGUI, 1), page.text);
		level.input.LorePageLeft();
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LORE_UGUI, 0), page.text);
		level.input.DismissLorePopupUgui();
		Assert.False(dm.gPauseGame || dm.IsEventRunning());
		Assert.False(tablet.IsLooted());		// a tablet may be read again
		NoErrors();
	}

	[Fact]
	public void AKilledEnemyMayDropGoldWhichTheHeroPicksUpBySelectingItsTile()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		TileInfo tile = level.enemy.GetTile().GetComponent<TileInfo>();
		// Reseeds before Explore, because the kill's drop roll happens inside Explore; with
		// Fresh's seed of 7, this test does not set up a drop.
		UnityEngine.Random.InitState(0);		// the roll drops gold
		Explore(level);
		DungeonReward pile = tile.gReward;
		Assert.True(pile);
		Assert.Equal(tile.transform, pile.transform.parent);
		// LoadReward reads the gold stored for the tile's grid cell: 10 before the pickup, 0
		// after.
		Assert.Equal(10, dm.LoadReward(tile.gGridPos));

		tile.OnObjectSelected(true);		// the click on the pile's tile
		// A destroyed Unity object converts to false, so this asserts that the pile is gone.
		Assert.False(pile);
		Assert.Null(tile.gReward);
		Assert.Equal(10, level.inventory.gGoldAmount);
		Assert.Equal(10, dm.statGoldAccrued);
		Assert.Equal(0, dm.LoadReward(tile.gGridPos));
		Assert.Contains(level.uGUI.transform.Find("Overhead Canvas").GetComponentsInChildren<Text>(), t => t.text.Contains("+10 Gold"));
		NoErrors();
	}

	[Fact]
	public void GoldDroppedTwiceOnATileMakesOnePileAndAChestPlacedThereTakesIt()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		TileInfo tile = level.tiles[3, 2];
		// The two drops add up to one reward of 10 + 5 = 15 on the same tile.
		dm.SpawnGoldAtTile(tile, 10);
		dm.SpawnGoldAtTile(tile, 5);
		Assert.Equal(15, tile.gReward.gRewardAmount);
		Assert.Single(tile.GetComponentsInChildren<DungeonReward>());

		ChestInfo chest = Place<ChestInfo>(level, "Chests", 3, 2);
		// The chest takes all 15 as its own gold; the pile and the cell's stored reward are
		// cleared.
		Assert.Equal(15, chest.goldAmount);
		Assert.Empty(tile.GetComponentsInChildren<DungeonReward>());
		Assert.Equal(0, dm.LoadReward(tile.gGridPos));
	}

	[Fact]
	public void TheCardEquipsAWeaponAndArmourItsHeroMayUseAndTheOldOnesGoBackToTheBag()
	{
		Scenes.LevelParts level = BootLevel();
		PlayerInfo payter = level.heroes[0].GetComponent<PlayerInfo>();
		DungeonItem[] found = { Gear(5, "Long Sword", ItemTypes.Weapon, ItemUsers.Pater, 3), Gear(6, "Great Sword", ItemTypes.Weapon, ItemUsers.Pater, 9, 4),
			Gear(7, "War Axe", ItemTypes.Weapon, ItemUsers.Winfred, 4), Gear(8, "Chainmail", ItemTypes.Armor, ItemUsers.Pater, 2) };
		Rows(level, found);
		// Every item goes into the bag, but only the rows the first hero may use are listed.
		foreach (DungeonItem item in found) level.inventory.AddInventory(item);

		// Tab 1 lists weapons, tab 2 armour, and tab 0 the stats.
		uGUIComponents ui = OpenCard(level, 1);
		Assert.True(level.dm.gPauseGame);
		Dictionary<string, Button> rows = CardRows(ui);
		Assert.Equal(new[] { "Great Sword", "Long Sword" }, rows.Keys.OrderBy(k => k));	// the dwarf's axe is not listed
		rows["Long Sword"].onClick.Invoke();
		Assert.Equal(5, payter.GetEquippedWeapon().itemID);
		Assert.True(Has(level, 1) && !Has(level, 5));		// the short sword is back in the bag
		// The click is taken, but level 4 is out of reach, so the Long Sword stays equipped and
		// the Great Sword stays in the bag.
		CardRows(ui)["Great Sword"].onClick.Invoke();		// level 4 required
		Assert.Equal(5, payter.GetEquippedWeapon().itemID);
		Assert.True(Has(level, 6));

		level.input.SetCardTab(2);
		EngineHost.Run(2);
		CardRows(ui)["Chainmail"].onClick.Invoke();
		Assert.Equal(8, payter.GetEquippedArmor().itemID);
		// Item 2 is the armour the hero wore before; it returns to the bag as the short sword did.
		Assert.True(Has(level, 2) && !Has(level, 8));

		level.input.SetCardTab(0);
		// 6 is the base strength 3 plus the Long Sword's itemValue 3; the defense of 3 is 1 plus
		// the Chainmail's 2.
		Assert.EndsWith("6 (3+3)", ui.guCardStrengthLabel.text);
		Assert.Equal("Defense: 3 (1+2)", ui.guCardDefenseLabel.text);
		Assert.Equal(6, level.heroes[0].GetBonusDamage());	// strength and the sword's bonus in the next attack
		level.input.ToggleCharacterCard();
		Assert.False(level.dm.gPauseGame);
		NoErrors();
	}

	[Fact]
	public void AFoundHealingPotionDrunkFromTheCardHealsTheHeroAndLeavesTheBag()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		Rows(level, Potion(20, "Red Potion", PotionTypes.Healing, 5));
		level.inventory.AddInventory(level.inventory.GetItemByID(20));
		// Two adds of the same id make one bag entry with a count of 2; the drink below leaves 1.
		level.inventory.AddInventory(level.inventory.GetItemByID(20));
		hero.curHealth = 12;

		uGUIComponents ui = OpenCard(level, 3);
		Assert.True(Drink(level, ui, "Red Potion"));
		Assert.Equal(17, hero.getHealth());
		Assert.Equal(new[] { 1 }, level.inventory.gInventoryCountList);
		Assert.Equal(0, ui.guCharCardAnimator.GetInteger("ConfirmPotion"));
		Assert.False(level.dm.gPauseGame);		// the card closes

		hero.curHealth = hero.getHealthMax();
		Refused(level, "Red Potion", "Currently at Full Health!");
		Assert.True(Has(level, 20));

		// The bag is rebuilt from parallel saved arrays: id 20 with a count of 2.
		level.inventory.gInventoryList.Clear();
		level.inventory.gInventoryIDList = new[] { 20 };
		level.inventory.gInventoryCountList = new[] { 2 };
		level.inventory.Start();						// a saved bag of two
		level.inventory.AddInventory(level.inventory.GetItemByID(20));
		Assert.Equal(new[] { 3 }, level.inventory.gInventoryCountList);
		// Adding counts in the bag (2 + 1 = 3) while the loot table's shared item keeps its count
		// of 1.
		Assert.Equal(1, level.inventory.GetItemByID(20).itemCount);	// the loot table's entry stays as it was
		NoErrors();
	}

	[Fact]
	public void StatusPotionsLiftTheirOwnAfflictionAndARemedyWithNothingToLiftIsRefused()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		(PotionTypes potion, statusEffects status)[] remedies = { (PotionTypes.Cure, statusEffects.POISON), (PotionTypes.Antidote, statusEffects.POISON),
			(PotionTypes.Thaw, statusEffects.ICE), (PotionTypes.Douse, statusEffects.FIRE), (PotionTypes.UnStun, statusEffects.STUN) };
		// Ids 30 to 34, each named by its potion type, each with a value of 1.
		Rows(level, remedies.Select((r, i) => Potion(30 + i, r.potion.ToString(), r.potion, 1)).ToArray());
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		for (int i = 0; i < remedies.Length; i++)
		{
			level.inventory.AddInventory(level.inventory.GetItemByID(30 + i));
			// Each pass afflicts the hero with exactly the status its own remedy lifts, and then
			// drinks that remedy.
			hero.AddStatusEffect(Status(remedies[i].status, 3), null, false);
			// The card is opened again on every pass, because a successful drink closes it.
			OpenCard(level, 3);
			Assert.True(Drink(level, ui, remedies[i].potion.ToString()), remedies[i].potion.ToString());
			Assert.Equal(0, hero.GetNegativeStatusCount());
			Assert.False(hero.IsStunned());
			Assert.False(Has(level, 30 + i));
		}

		// Cure again, now with no status on the hero, so it has nothing to lift.
		level.inventory.AddInventory(level.inventory.GetItemByID(30));
		Refused(level, "Cure", "Not afflicted!");		// nothing to cure: the potion is kept
		Assert.True(Has(level, 30));
		NoErrors();
	}

	[Fact]
	public void AFlaskRaisesItsStatAndBlocksASecondFlaskButNotACure()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		Rows(level, Potion(40, "Strength Flask", PotionTypes.Strength, 2, 3), Potion(41, "Defense Flask", PotionTypes.Defense, 2, 3),
			Potion(42, "Cure", PotionTypes.Cure, 1), Potion(43, "Eagle Eye", PotionTypes.Accuracy, 100, 2));
		foreach (int id in new[] { 40, 41, 42, 43 }) level.inventory.AddInventory(level.inventory.GetItemByID(id));
		// Read before any flask, so the +2 below is measured against it.
		int bonus = hero.GetBonusDamage();

		uGUIComponents ui = OpenCard(level, 3);
		Assert.True(Drink(level, ui, "Strength Flask"));
		Assert.Equal(bonus + 2, hero.GetBonusDamage());
		Assert.Equal(PotionTypes.Strength, hero.GetCurrentFlaskType());

		Refused(level, "Defense Flask", "Can't drink this because...");	// one flask at a time
		// The refusal's body names the flask in effect and its amount.
		Assert.Contains("2 Strength", ui.guPotionPanelBodyLabel.text);

		hero.AddStatusEffect(Status(statusEffects.POISON, 3), null, false);
		Assert.True(Drink(level, ui, "Cure"));			// a flask does not stand in the way of a cure
		Assert.Equal(0, hero.GetNegativeStatusCount());
		Assert.Equal(bonus + 2, hero.GetBonusDamage());	// the flask stays

		// Hands the turn to the second hero; waits up to 300 frames for the dungeon master's
		// current entity to change.
		level.dm.cycleEntity(true);
		Player.RunUntil(() => level.dm.GetEntity() == level.heroes[1].transform, 300);
		EntityInfo dwarf = level.heroes[1];
		OpenCard(level, 3);
		Assert.True(Drink(level, ui, "Eagle Eye"));
		// An accuracy flask of value 100 brings the modified accuracy to exactly 100.
		Assert.Equal(100, dwarf.GetModifiedAccuracy(statusEffects.ACCURACY));
		NoErrors();
	}

	[Fact]
	public void SpeedAndFortifyFlasksRaiseMovementAndHealth()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo payter = level.heroes[0], dwarf = level.heroes[1];
		Rows(level, Potion(44, "Speed Flask", PotionTypes.Speed, 2, 3), Potion(45, "Fortify Flask", PotionTypes.Fortify, 4, 3));
		level.inventory.AddInventory(level.inventory.GetItemByID(44));
		level.inventory.AddInventory(level.inventory.GetItemByID(45));
		// Read before the drinks. Speed adds its 2 to movement; Fortify adds 4 to both maximum and
		// current health.
		int moves = payter.getMovement(), health = dwarf.getHealth(), max = dwarf.getHealthMax();

		Assert.True(Drink(level, OpenCard(level, 3), "Speed Flask"));
		Assert.Equal(moves + 2, payter.getMovement());
		level.dm.cycleEntity(true);
		Player.RunUntil(() => level.dm.GetEntity() == dwarf.transform, 300);
		Assert.True(Drink(level, OpenCard(level, 3), "Fortify Flask"));
		Assert.Equal(max + 4, dwarf.getHealthMax());
		Assert.Equal(health + 4, dwarf.getHealth());
		NoErrors();
	}

	[Fact]
	public void APurchasedPotionDrunkFromThePurchasedListUsesUpItsCount()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		Rows(level, Potion(20, "Red Potion", PotionTypes.Healing, 5), Potion(21, "Big Red Potion", PotionTypes.Healing, 9));
		// Parallel saved arrays: id 21 with a count of 1, and id 20 with a count of 2.
		PlayerPrefsX.SetIntArray("PurchasedPotions", new[] { 21, 20 });
		PlayerPrefsX.SetIntArray("PurchasedPotionCount", new[] { 1, 2 });

		// Two passes, with left = 1 and then 0. Each drink heals 5 to 10 and takes one from id
		// 20's count; at 0, its entry leaves both arrays and only 21 remains.
		for (int left = 1; left >= 0; left--)
		{
			hero.curHealth = 5;
			uGUIComponents ui = OpenCard(level, 3);
			// Switches the card's potion list to the purchased potions, which it lists instead of
			// the bag.
			level.input.LoadPotionsUGui(true);
			EngineHost.Run(2);
			Assert.True(Drink(level, ui, "Red Potion"));
			Assert.Equal(10, hero.getHealth());
			Assert.Equal(left == 1 ? new[] { 21, 20 } : new[] { 21 }, PlayerPrefsX.GetIntArray("PurchasedPotions"));
			Assert.Equal(left == 1 ? new[] { 1, 1 } : new[] { 1 }, PlayerPrefsX.GetIntArray("PurchasedPotionCount"));
		}
		// The purchased potions never passed through the bag.
		Assert.False(Has(level, 20));
		NoErrors();
	}

	[Fact]
	public void WithTheKeyHeldTheHeroOpensTheLockedDoorAndItsTileIsFreed()
	{
		Scenes.LevelParts level = BootLevel();
		Transform doorTile = level.door.GetTile();
		level.door.keyID = 3;
		DungeonItem key = Scenes.Item(9, "Iron Key", ItemTypes.Key, ItemUsers.All);
		// The key opens the door by its itemValue of 3, which equals the door's keyID, not by its
		// item id of 9.
		key.itemValue = 3;
		level.inventory.AddInventory(key);
		Explore(level);

		SendAt(level, doorTile, level.door.transform);
		Assert.True(level.door.bOpen);
		Assert.True(level.door.gDoorTransform.animation.IsPlaying("Door Open"));
		// Once opened, the door's tile is walkable on the units' grid, holds no entity and has its
		// collider off, so it no longer blocks.
		Assert.True(Walkable(doorTile.position));
		Assert.Null(doorTile.GetComponent<TileInfo>().getEntity());
		Assert.False(level.door.GetComponent<BoxCollider>().enabled);
		Assert.False(level.dm.IsEventRunning() || level.dm.gBlockInput);
		NoErrors();
	}



	[Fact]
	public void AHeroSteppingOnATrapSpringsItTakingItsDamageAndStatusUntilItsResetsRunOut()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		// One reset: two springs in all.
		TrapInfo trap = Trap(level, 1, 2, 1);
		int health = hero.getHealth();

		SendAt(level, trap.GetTile(), null);
		Assert.True(Player.RunUntil(() => hero.getHealth() < health, 120));
		Assert.Equal(trap.GetTile(), hero.GetTile());
		Assert.Equal(health - 2, hero.getHealth());		// 3, less 1 defense, scaled as an enemy's blow on normal difficulty
		Assert.Equal(1, hero.GetNegativeStatusCount());
		Assert.True(trap.gameObject.activeSelf);		// one reset left

		// Stepping to (1,1) and back through setPosition re-enters the trap's tile without a move
		// order.
		hero.setPosition(Scenes.Cell(1, 1));
		hero.setPosition(Scenes.Cell(1, 2));			// back onto it: the last spring
		Assert.True(Player.RunUntil(() => hero.getHealth() < health - 2, 120));
		Assert.False(trap.gameObject.activeSelf);
		// The spent trap is recorded as "Trap" plus its object name in this turn's deactivated
		// list.
		Assert.Contains("Trap" + trap.name, level.dm.sDeactivatedThisTurnList.ToBuiltin(typeof(string)) as string[]);
		hero.setPosition(Scenes.Cell(1, 1));
		hero.setPosition(Scenes.Cell(1, 2));			// spent: nothing happens
		Player.Watch(60);
		// The total of 4 is two springs of 2 each; the third step changed nothing.
		Assert.Equal(health - 4, hero.getHealth());
		Assert.False(level.dm.IsEventRunning() || level.dm.gBlockInput);
		NoErrors();
	}

	[Fact]
	public void ADetectedTrapIsDisarmedOnlyWithTheDisarmAbility()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		TrapInfo trap = Trap(level, 1, 2, 3);
		// With trap detection on, the tile reports a detected trap, and selecting it asks for the
		// disarm ability instead of stepping on it.
		hero.GetComponent<PlayerInfo>().bDetectsTraps = true;
		attackStats disarm = new attackStats();
		Host.Serialized(disarm);
		disarm.attackName = "Disarm Traps";
		disarm.enabled = true;
		disarm.attackRangeMax = 1;
		// The DISARM status type is what marks this attack as the disarm ability.
		disarm.statusEffect.statusType = statusEffects.DISARM;
		// The one-second clip fires FinalizeDisarm at 0.5 s; that event removes the trap.
		disarm.attackAnim = Host.Clip("Disarm", 1f, "FinalizeDisarm", 0.5f);
		Host.Anim(hero.gameObject, disarm.attackAnim);
		// Appended after the hero's own attacks; SelectAbilityNext then moves from the current
		// melee attack to it.
		hero.attacks = hero.attacks.Append(disarm).ToArray();
		Transform tile = trap.GetTile();
		Assert.True(level.dm.TestTileForDetectedTraps(tile.GetComponent<TileInfo>()));

		SendAt(level, tile, trap.transform);		// the melee ability
		Assert.Equal("You must select the Disarm Traps ability.", Messages(level).Last());
		Assert.True(trap.gameObject.activeSelf);

		level.input.SelectAbilityNext();			// the ability wheel's next button
		Assert.Same(disarm, hero.getCurrentAttack());
		Player.Watch(60);							// the hero's move cache is rebuilt for the new ability before the next click
		SendAt(level, tile, trap.transform);
		Assert.True(Player.RunUntil(() => !trap.gameObject.activeSelf, 120));
		// Range 1 lets the hero disarm from the next cell, (1,1), beside the trap at (1,2).
		Assert.Equal(Scenes.Cell(1, 1), hero.transform.position);	// never stepped on it
		Assert.EndsWith(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 55), Messages(level).Last());
		Assert.Null(tile.GetComponent<TileInfo>().getTrap());
		Assert.False(level.dm.gBlockInput);
		NoErrors();
	}
}
