// The gold store: its lists per hero, a purchase and the want of gold; the real-money packs and the full-game unlock,
// whose billing stand-ins answer unpaid.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact builds a level with the wares added by StoreLevel, drives the StoreHandler through its
/// own tab and button methods, and then checks the saved gold, the PlayerPrefsX arrays and the
/// listed row names.
/// </summary>
public class StoreTests : GameTest
{
	/// <summary>A store row prefab as the inventory holds it: button, icon, name, price, bonus and level texts.</summary>
	static GameObject Row(string name)
	{
		// The child paths below are the ones the tests and the store read later through
		// transform.Find, such as "Price" and "Item Icon/Count", so a path renamed here breaks
		// those lookups.
		return EngineHost.Asset(() =>
		{
			GameObject go = new GameObject(name, typeof(RectTransform), typeof(Button), typeof(DungeonIcon), typeof(DungeonItemInventory), typeof(BroadcastPurchaseOrEquipItem));
			foreach (string path in new[] { "Item Icon/Item Name", "Item Icon/Count", "Price", "Status Effects", "Level Required/Text" })
				Host.At<Text>(go, path);
			return go;
		});
	}

	/// <summary>
	/// itemValue carries the bonus shown in the row and storePrice the cost in gold taken by a
	/// purchase.
	/// </summary>
	static DungeonItem ForSale(int id, string name, ItemTypes type, ItemUsers user, int bonus, int price)
	{
		DungeonItem item = Scenes.Item(id, name, type, user);
		item.itemValue = bonus;
		item.storePrice = price;
		return item;
	}

	/// <summary>The level with the store's wares in the loot table, the inventory's row prefabs and gold saved.</summary>
	static Scenes.LevelParts StoreLevel(int gold)
	{
		Scenes.LevelParts level = BootLevel();
		DungeonInventory inv = level.inventory;
		inv.PeterWeaponUguiListItemContainer = Row("Payter Weapon Row");
		inv.PeterArmorUguiListItemContainer = Row("Payter Armor Row");
		inv.WinstonWeaponUguiListItemContainer = Row("Failston Weapon Row");
		inv.PotionRedUguiListItemContainer = Row("Red Potion Row");
		// The loot table is copied and then appended to, so the items BootLevel already placed
		// stay in it ahead of the store's wares.
		List<DungeonItem> loot = new List<DungeonItem>(inv.gLootTable);
		// The wares are split by user: Pater gets two weapons and one armour, Winfred one weapon,
		// and All the potion, so each tab and hero shows a known list.
		loot.Add(ForSale(20, "Long Sword", ItemTypes.Weapon, ItemUsers.Pater, 2, 100));
		loot.Add(ForSale(21, "Claymore", ItemTypes.Weapon, ItemUsers.Pater, 4, 500));
		loot.Add(ForSale(22, "Chain Mail", ItemTypes.Armor, ItemUsers.Pater, 2, 150));
		loot.Add(ForSale(23, "Battle Axe", ItemTypes.Weapon, ItemUsers.Winfred, 3, 200));
		DungeonItem potion = ForSale(24, "Red Potion", ItemTypes.Potion, ItemUsers.All, 10, 20);
		potion.potionType = PotionTypes.Healing;
		loot.Add(potion);
		inv.gLootTable = loot.ToArray();
		// The gold goes into save slot 0, which is where GetGoldAmount reads it back in the
		// asserts.
		level.saves.SaveInventoryAndGold(0, gold);
		Host.Get<AudioSource>(Store(level).gameObject);	// the coin sound's source; the panels start hidden
		// Both panels are hidden here, so any later check that finds one active shows the store
		// opened it.
		Store(level).decisionPanel.SetActive(false);
		Store(level).insufficientFundsPanel.SetActive(false);
		return level;
	}

	static StoreHandler Store(Scenes.LevelParts level) => level.uGUI.GetComponent<uGUIComponents>().guStoreHandler;

	static DungeonIcon[] Rows(StoreHandler store)
	{
		EngineHost.Run(1);	// the rows start (their buttons wire up)
		return store.uGuiStoreList.GetComponentsInChildren<DungeonIcon>();
	}

	/// <summary>
	/// The names come back in row order, so the equality asserts also fix the order of the list.
	/// </summary>
	static string[] Names(DungeonIcon[] rows) => System.Array.ConvertAll(rows, r => r.gItem.itemName);

	[Fact]
	public void AHeroBuysAWeaponInTheStoreWithItsGold()
	{
		// With 300 gold the Claymore at 500 is out of reach and its price turns red, while the
		// Long Sword at 100 keeps its normal colour.
		Scenes.LevelParts level = StoreLevel(300);
		StoreHandler store = Store(level);
		level.input.LoadStore(true);
		EngineHost.Run(20);
		Assert.Equal("300", GameObject.Find("Store View/Background 2nd Layer/Gold Amount").GetComponent<Text>().text);
		store.LoadWeaponStoreUGui();			// the weapons tab
		DungeonIcon[] rows = Rows(store);
		Assert.Equal(new[] { "Long Sword", "Claymore" }, Names(rows));
		Assert.Equal(Color.red, rows[1].transform.Find("Price").GetComponent<Text>().color);	// dearer than the gold held
		Assert.NotEqual(Color.red, rows[0].transform.Find("Price").GetComponent<Text>().color);

		// A click on an affordable row only opens the decision panel, and ConfirmPurchase then
		// charges it: 300 - 100 = 200, both in the save and in the inventory.
		rows[0].GetComponent<Button>().onClick.Invoke();
		Assert.True(store.decisionPanel.activeSelf);
		store.ConfirmPurchase();
		Assert.Equal(200, level.saves.GetGoldAmount());
		Assert.Equal(200, level.inventory.gGoldAmount);
		Assert.Equal(new[] { 20 }, PlayerPrefsX.GetIntArray("PurchasedWeapons"));
		Assert.Contains(level.inventory.gInventoryList.ToBuiltin(typeof(DungeonItem)) as DungeonItem[], i => i.itemID == 20);
		Assert.Equal(new[] { "Claymore" }, Names(Rows(store)));	// the bought sword is gone from the list
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EachHeroHasItsOwnWaresAPriceAboveTheGoldIsRefusedAndPotionsAreCounted()
	{
		// With 120 gold, the Chain Mail at 150 costs more than is held, so the click opens the
		// insufficient-funds panel and not the decision panel.
		Scenes.LevelParts level = StoreLevel(120);
		StoreHandler store = Store(level);
		store.LoadArmorStoreUGui();
		DungeonIcon[] rows = Rows(store);
		Assert.Equal(new[] { "Chain Mail" }, Names(rows));
		rows[0].GetComponent<Button>().onClick.Invoke();
		Assert.True(store.insufficientFundsPanel.activeSelf);
		Assert.False(store.decisionPanel.activeSelf);

		// The armour tab is still the open one, so switching heroes relists armour for Failston.
		store.SwitchToFailston();
		Assert.Empty(Rows(store));				// no armour for the dwarf
		store.LoadWeaponStoreUGui();
		Assert.Equal(new[] { "Battle Axe" }, Names(Rows(store)));

		store.LoadPotionStoreUGui();
		rows = Rows(store);
		Assert.Equal(new[] { "Red Potion" }, Names(rows));
		Assert.Equal("0", rows[0].transform.Find("Item Icon/Count").GetComponent<Text>().text);
		rows[0].GetComponent<Button>().onClick.Invoke();
		// One click followed by two confirms buys the potion twice: 120 - 20 - 20 = 80, with ID 24
		// stored once and its count of 2 kept in the parallel array.
		store.ConfirmPurchase();
		store.ConfirmPurchase();
		Assert.Equal(80, level.saves.GetGoldAmount());
		Assert.Equal(new[] { 24 }, PlayerPrefsX.GetIntArray("PurchasedPotions"));
		Assert.Equal(new[] { 2 }, PlayerPrefsX.GetIntArray("PurchasedPotionCount"));
		Assert.Equal("2", Rows(store)[0].transform.Find("Item Icon/Count").GetComponent<Text>().text);
	}

	[Fact]
	public void GoldPacksGoToBillingWhichAnswersUnpaidSoNoGoldIsCreditedAndTheStoreIsShownDown()
	{
		Scenes.LevelParts level = StoreLevel(50);
		StoreHandler store = Store(level);
		// The panel is turned off first, so the next assert proves that LoadIAPStore itself showed
		// it.
		store.appStoreDown.SetActive(false);
		store.LoadIAPStore();
		Assert.True(store.appStoreDown.activeSelf);		// no billing on this device

		// Clearing the log leaves only the five buttons' product IDs, in button order.
		GoogleIAB.Requested.Clear();
		store.PurchaseButton1();
		store.PurchaseButton2();
		store.PurchaseButton3();
		store.PurchaseButton4();
		store.PurchaseButton5();
		EngineHost.Run(5);
		Assert.Equal(new[] { "dchd_1000gold", "dchd_7500gold", "dchd_20kgold", "dchd_50kgold", "dchd_200kgold" }, GoogleIAB.Requested);
		// No purchase is completed, so the 50 gold held stays as it was.
		Assert.Equal(50, level.saves.GetGoldAmount());
	}

	[Fact]
	public void OnOuyaTheFullGameButtonAndTheGoldPacksAskTheOuyaStoreWhichAnswersUnpaid()
	{
		// The device model and the joystick name are set before the scenes load, and each scene
		// adds an OUYAChecker.
		SystemInfo.deviceModel = "OUYA Console";
		EngineHost.RegisterScene(Scenes.MainMenu, Scenes.MainMenuName, () => { Scenes.BuildMainMenu(); new GameObject("OUYAChecker", typeof(OUYAChecker)); });
		EngineHost.RegisterScene(Scenes.Level, Scenes.LevelName, () => { Scenes.BuildLevel(); new GameObject("OUYAChecker", typeof(OUYAChecker)); });
		Input.SetJoystickNames(new[] { "OUYA Game Controller" });
		Open(Scenes.MainMenu);
		OuyaStore.Requested.Clear();
		// The button is held for two frames and then released, so it is read as one press.
		Input.SetKey(KeyCode.JoystickButton2, true);		// the pad's buy button
		EngineHost.Run(2);
		Input.SetKey(KeyCode.JoystickButton2, false);
		GameObject.Find("Main Menu").GetComponent<MainMenuDriver2>().storeHandler.PurchaseButton1();	// the menu's store front
		Assert.Equal(new[] { "DC_FullGame", "DC_1000Gold" }, OuyaStore.Requested);
		Assert.Equal(0, PlayerPrefs.GetInt("OGU"));

		// Requested is not cleared here, so the level's third pack is added after the two menu
		// requests, and OGU stays 0 because nothing was paid.
		Scenes.LevelParts level = StoreLevel(50);
		Store(level).PurchaseButton3();
		Assert.Equal(new[] { "DC_FullGame", "DC_1000Gold", "DC_20000Gold" }, OuyaStore.Requested);
		Assert.Equal(50, level.saves.GetGoldAmount());
		Assert.Equal(0, PlayerPrefs.GetInt("OGU"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
