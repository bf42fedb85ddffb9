/*
 * Runs the in-game gold store: it builds scrolling lists of weapons, armor and potions from the
 * inventory's loot table, lets the player buy them with saved gold, and sends real-money gold
 * packs to billing plugins. Start finds the scene objects and opens the weapon list. The Switch
 * methods change currentUser, and the category toggles call the Load methods; both end up in
 * ReloadStore, which uses the currentStore each Load records. Each Load method clears the grid,
 * filters and sorts items, instantiates a prefab per row, fills its labels and wires controller
 * navigation through LinkListButton. PurchaseItemUGui stores the chosen item, then ConfirmPurchase
 * writes ownership to PlayerPrefsX and gold to the save object before rebuilding the open list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[Serializable]
public class StoreHandler : MonoBehaviour
{
	public GridLayoutGroup uGuiStoreList;

	public ToggleGroup charToggleGroup;

	public Toggle payterStoreToggle;

	public Toggle aegonStoreToggle;

	public Toggle royStoreToggle;

	public Toggle winstonStoreToggle;

	public Toggle weaponsStoreToggle;

	public Toggle armorStoreToggle;

	public Toggle potionStoreToggle;

	public Toggle miscStoreToggle;

	public Button closeStoreButton;

	public GameObject decisionPanel;

	public GameObject insufficientFundsPanel;

	public GameObject appStoreDown;

	/// <summary>
	/// Number of rows built by the last Load call; UpdateScrollRect divides by it minus one to turn
	/// a row index into a scroll position.
	/// </summary>
	public int iScrollViewCount;

	public uGUIComponents uGC;

	public AudioClip beepClip;

	public AudioClip goldClip;

	private GameObject ezGUI;

	private GameObject uGUI;

	private DungeonInventory gInventory;

	/// <summary>
	/// Character whose gear is listed, compared with each item's itemUser cast to int: 1, 2 and 3
	/// pick the Egon, Ray and Peter prefabs, and any other value, such as the 4 set by
	/// SwitchToFailston, picks the Winston prefab.
	/// </summary>
	private int currentUser;

	/// <summary>
	/// Category last loaded; ReloadStore reads it to rebuild the same list after a purchase or a
	/// character switch.
	/// </summary>
	private Stores currentStore;

	private GameObject button_Aegon;

	private GameObject button_Payter;

	private GameObject button_Failston;

	private GameObject button_Roy;

	private GameObject desc_Effect;

	/// <summary>
	/// Item picked by PurchaseItemUGui and read by ConfirmPurchase, so a pick must come before the
	/// confirm; it stays set after the purchase.
	/// </summary>
	private DungeonItem selectedPurchaseItem;

	public Button IAP_Button1UGUI;

	public Button IAP_Button2UGUI;

	public Button IAP_Button3UGUI;

	public Button IAP_Button4UGUI;

	public Button IAP_Button5UGUI;

	public Text IAP_Button1UGUIText;

	public Text IAP_Button2UGUIText;

	public Text IAP_Button3UGUIText;

	public Text IAP_Button4UGUIText;

	public Text IAP_Button5UGUIText;

	private UnityScript.Lang.Array productList;

	private DungeonMaster gDM;

	private PlayerPrefsScript playerPrefsScript;

	/// <summary>
	/// Gate for the real-money store; set from the saved AndroidCanMakePayments flag, by
	/// BillingSupported, or directly on the ouyaChecker path in CheckStoreForFirstTime.
	/// </summary>
	private bool canMakePayments;

	/// <summary>
	/// Set by CameFromInventory and cleared by CameFromPause.
	/// </summary>
	private bool bCameFromInventory;

	private OUYAChecker ouyaChecker;

	/// <summary>
	/// Set true only after Start has finished its lookups on a level other than 0.
	/// </summary>
	public bool bInitialLoad;

	public bool bDisabledOnce;

	private UnityAnalyticsLogger analyticsLogger;

	/// <summary>
	/// Defaults to user 3 and the weapon store, matching the list Start builds first.
	/// </summary>
	public StoreHandler()
	{
		this.currentUser = 3;
		this.currentStore = Stores.Weapon;
		this.productList = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		// Level 0 gets no store setup, so gDM, gInventory and playerPrefsScript stay null in that
		// scene and the Load methods, which read gInventory, cannot run there.
		if (Application.loadedLevel == 0)
		{
			return;
		}
		GameObject gameObject = GameObject.Find("Dungeon");
		this.gDM = gameObject.GetComponent<DungeonMaster>();
		gameObject = GameObject.Find("PlayerPrefs");
		this.playerPrefsScript = gameObject.GetComponent<PlayerPrefsScript>();
		GameObject gameObject2 = GameObject.Find("Inventory");
		// When the Inventory object is missing gInventory stays null; ConfirmPurchase checks for
		// that before updating it, but the Load methods read gLootTable from it and need it
		// present.
		if (gameObject2)
		{
			this.gInventory = gameObject2.GetComponent<DungeonInventory>();
			Debug.Log("Inventory : " + gameObject2 + ", " + this.gInventory + ", " + gameObject2);
		}
		// The weapon list is the default view, built only when the grid reference is assigned in
		// the Inspector.
		if (this.uGuiStoreList)
		{
			this.LoadWeaponStoreUGui();
		}
		Debug.Log("Finished Starting StoreHandler");
		// The checker is looked up only when the device model contains this marker; the
		// PurchaseButton methods use it under the same condition.
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker = GameObject.Find("OUYAChecker").GetComponent<OUYAChecker>();
		}
		if (SystemInfo.deviceModel.Contains("Amazon"))
		{
			Debug.Log("Amazon - Instantiating UNIBILL");
			Instantiate(Resources.Load("UniBill"));
		}
		// The second argument false turns off Unity Ads test mode.
		Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
		this.bInitialLoad = true;
	}

	/// <summary>
	/// Rebuilds the grid with armor for currentUser that is not yet owned and has a positive
	/// itemValue, lowest bonus first. The gold label and the red price marking both use the value
	/// from ReadGoldAmount.
	/// </summary>
	public virtual void LoadArmorStoreUGui()
	{
		this.charToggleGroup.gameObject.SetActive(true);
		this.appStoreDown.SetActive(false);
		DungeonItem[] lootTable = this.gInventory.gLootTable;
		this.currentStore = Stores.Armor;
		int goldAmount = this.ReadGoldAmount();
		Debug.Log("Loading Armor Store w/ " + goldAmount + " Gold");
		// Unlike the weapon list there is no fallback lookup here, so the Gold Amount object must
		// exist under Background 2nd Layer.
		GameObject goldObject = GameObject.Find("Store View/Background 2nd Layer/Gold Amount");
		Text goldText = goldObject.GetComponent<Text>();
		goldText.text = goldAmount.ToString();
		Scrollbar scrollbar = GameObject.Find("Store View/Scrollbar").GetComponent<Scrollbar>();
		scrollbar.value = 1f;
		// Clearing must come before instantiating, because ClearStoreList destroys every
		// descendant of the grid.
		this.ClearStoreList();
		DungeonItem[] items = CollectItems(lootTable, ItemTypes.Armor);
		// Ascending by bonus, then by price; see CompareWeaponsArmor.
		Array.Sort(items, this.CompareWeaponsArmor);
		// Ids of armor already bought, appended by ConfirmPurchase; owned pieces are skipped so
		// each one is sold once.
		int[] purchasedArmor = PlayerPrefsX.GetIntArray("PurchasedArmor");
		// Starts at -1 so the first created row gets number 0; it counts only rows actually
		// created, not skipped items.
		int itemNumber = -1;
		this.iScrollViewCount = 0;
		Button previousButton = null;
		for (int i = 0; i < items.Length; i++)
		{
			if (IsPurchased(purchasedArmor, items[i].itemID))
			{
				continue;
			}
			GameObject listItem = null;
			// Items for another character or with itemValue 0 or less get no prefab, leave
			// listItem null and produce no row.
			if (items[i].itemType == ItemTypes.Armor && (int)items[i].itemUser == this.currentUser && items[i].itemValue > 0)
			{
				if (this.currentUser == 1)
				{
					listItem = (GameObject)Instantiate(this.gInventory.EgonArmorUguiListItemContainer);
				}
				else if (this.currentUser == 3)
				{
					listItem = (GameObject)Instantiate(this.gInventory.PeterArmorUguiListItemContainer);
				}
				else if (this.currentUser == 2)
				{
					listItem = (GameObject)Instantiate(this.gInventory.RayArmorUguiListItemContainer);
				}
				else
				{
					listItem = (GameObject)Instantiate(this.gInventory.WinstonArmorUguiListItemContainer);
				}
			}
			if (listItem)
			{
				Button button = listItem.GetComponent<Button>();
				itemNumber++;
				// For armor, the first row's Up and the last row's Down lead to payterStoreToggle.
				this.LinkListButton(button, previousButton, itemNumber == 0, this.payterStoreToggle);
				previousButton = button;
				this.iScrollViewCount++;
				// Sends the zero-based row index and the one-based running count; the third
				// created row gets (2, 3).
				listItem.SendMessage("SetItemNumber", new Vector2(itemNumber, this.iScrollViewCount));
				// Assigning parent keeps the world position, so ResetListItemTransform then
				// restores scale 1 and local z 0.
				listItem.transform.parent = this.uGuiStoreList.transform;
				ResetListItemTransform(listItem.transform);
				Transform child = listItem.transform.Find("Item Icon/Item Name");
				if (child)
				{
					Text nameText = child.GetComponent<Text>();
					if (nameText)
					{
						nameText.text = items[i].itemName;
					}
				}
				this.SetArmorBonusUGui(listItem.transform, items[i].itemValue, items[i].statusEffect);
				DungeonIcon dungeonIcon = listItem.GetComponent<DungeonIcon>();
				if (dungeonIcon)
				{
					// PurchaseItemUGui reads gItem from this component; if it stays null that call
					// opens the insufficient funds panel.
					dungeonIcon.gItem = items[i];
				}
				Transform levelTextTransform = listItem.transform.Find("Level Required/Text");
				if (levelTextTransform)
				{
					Text levelText = levelTextTransform.GetComponent<Text>();
					levelText.text = "" + items[i].itemLevelRequired;
				}
				child = listItem.transform.Find("Price");
				if (child)
				{
					Text priceText = child.GetComponent<Text>();
					if (priceText)
					{
						// Red marks items the saved gold cannot cover; rows are fresh prefab
						// instances, so affordable prices keep the prefab's color. With 300 gold,
						// a price of 450 turns red and a price of 300 does not.
						if (items[i].storePrice > goldAmount)
						{
							priceText.color = Color.red;
						}
						priceText.text = "" + items[i].storePrice;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same flow as the armor list but for weapons, except the gold label is searched in two places
	/// and the method returns before clearing the grid when neither exists.
	/// </summary>
	public virtual void LoadWeaponStoreUGui()
	{
		// Reset before the gold label lookup, so an early return leaves the count at 0 while the
		// old rows stay in the grid.
		this.iScrollViewCount = 0;
		this.charToggleGroup.gameObject.SetActive(true);
		this.appStoreDown.SetActive(false);
		DungeonItem[] lootTable = this.gInventory.gLootTable;
		this.currentStore = Stores.Weapon;
		int goldAmount = this.ReadGoldAmount();
		Debug.Log("Loading Weapon Store w/ " + goldAmount + " Gold");
		GameObject goldObject = GameObject.Find("Store View/Background 2nd Layer/Gold Amount");
		if (goldObject == null)
		{
			goldObject = GameObject.Find("Store View/Gold Amount");
		}
		if (goldObject == null)
		{
			return;
		}
		Text goldText = goldObject.GetComponent<Text>();
		goldText.text = goldAmount.ToString();
		Scrollbar scrollbar = GameObject.Find("Store View/Scrollbar").GetComponent<Scrollbar>();
		scrollbar.value = 1f;
		this.ClearStoreList();
		DungeonItem[] items = CollectItems(lootTable, ItemTypes.Weapon);
		Array.Sort(items, this.CompareWeaponsArmor);
		// Owned weapon ids; skipping them means each weapon is sold once.
		int[] purchasedWeapons = PlayerPrefsX.GetIntArray("PurchasedWeapons");
		int itemNumber = -1;
		Button previousButton = null;
		for (int i = 0; i < items.Length; i++)
		{
			if (IsPurchased(purchasedWeapons, items[i].itemID))
			{
				continue;
			}
			GameObject listItem = null;
			if (items[i].itemType == ItemTypes.Weapon && (int)items[i].itemUser == this.currentUser && items[i].itemValue > 0)
			{
				if (this.currentUser == 1)
				{
					listItem = (GameObject)Instantiate(this.gInventory.EgonWeaponUguiListItemContainer);
				}
				else if (this.currentUser == 3)
				{
					listItem = (GameObject)Instantiate(this.gInventory.PeterWeaponUguiListItemContainer);
				}
				else if (this.currentUser == 2)
				{
					listItem = (GameObject)Instantiate(this.gInventory.RayWeaponUguiListItemContainer);
				}
				else
				{
					listItem = (GameObject)Instantiate(this.gInventory.WinstonWeaponUguiListItemContainer);
				}
			}
			if (listItem)
			{
				Button button = listItem.GetComponent<Button>();
				itemNumber++;
				this.LinkListButton(button, previousButton, itemNumber == 0, this.payterStoreToggle);
				previousButton = button;
				this.iScrollViewCount++;
				listItem.SendMessage("SetItemNumber", new Vector2(itemNumber, this.iScrollViewCount));
				// SetParent with its default of keeping world position acts like the parent
				// assignment used in the armor and potion lists.
				listItem.transform.SetParent(this.uGuiStoreList.transform);
				ResetListItemTransform(listItem.transform);
				Transform child = listItem.transform.Find("Item Icon/Item Name");
				if (child)
				{
					Text nameText = child.GetComponent<Text>();
					if (nameText)
					{
						nameText.text = items[i].itemName;
					}
				}
				this.SetWeaponBonusUGui(listItem.transform, items[i].itemValue, items[i].statusEffect);
				DungeonIcon dungeonIcon = listItem.GetComponent<DungeonIcon>();
				if (dungeonIcon)
				{
					dungeonIcon.gItem = items[i];
				}
				Transform levelTextTransform = listItem.transform.Find("Level Required/Text");
				if (levelTextTransform)
				{
					Text levelText = levelTextTransform.GetComponent<Text>();
					levelText.text = "" + items[i].itemLevelRequired;
				}
				child = listItem.transform.Find("Price");
				if (child)
				{
					Text priceText = child.GetComponent<Text>();
					if (priceText)
					{
						if (items[i].storePrice > goldAmount)
						{
							priceText.color = Color.red;
						}
						priceText.text = "" + items[i].storePrice;
					}
				}
			}
		}
	}

	/// <summary>
	/// Lists every potion in the loot table grouped by type, showing the owned count from the
	/// parallel PlayerPrefsX arrays; potions are never hidden as owned, and the character toggles
	/// are hidden because this list does not filter by user.
	/// </summary>
	public virtual void LoadPotionStoreUGui()
	{
		this.charToggleGroup.gameObject.SetActive(false);
		this.appStoreDown.SetActive(false);
		DungeonItem[] lootTable = this.gInventory.gLootTable;
		this.currentStore = Stores.Potion;
		int goldAmount = this.ReadGoldAmount();
		Debug.Log("Loading Potion Store w/ " + goldAmount + " Gold");
		GameObject goldObject = GameObject.Find("Store View/Background 2nd Layer/Gold Amount");
		Text goldText = goldObject.GetComponent<Text>();
		goldText.text = goldAmount.ToString();
		// Unlike the other lists, the scrollbar value is left as it was.
		GameObject.Find("Store View/Scrollbar").GetComponent<Scrollbar>();
		int[] purchasedPotions = PlayerPrefsX.GetIntArray("PurchasedPotions");
		// Parallel to PurchasedPotions: the count at index j belongs to the id at index j.
		int[] purchasedPotionCount = PlayerPrefsX.GetIntArray("PurchasedPotionCount");
		this.ClearStoreList();
		Debug.Log("Inventory Length: " + lootTable.Length);
		int itemNumber = -1;
		this.iScrollViewCount = 0;
		DungeonItem[] items = CollectItems(lootTable, ItemTypes.Potion);
		Array.Sort(items, this.ComparePotions);
		GameObject listItem = null;
		Button previousButton = null;
		for (int i = 0; i < items.Length; i++)
		{
			// Healing uses the red prefab, Cure the green one, the stat and removal potions the
			// blue one, and UnStun its own prefab.
			switch (items[i].potionType)
			{
				case PotionTypes.Healing:
					listItem = (GameObject)Instantiate(this.gInventory.PotionRedUguiListItemContainer);
					break;
				case PotionTypes.Cure:
					listItem = (GameObject)Instantiate(this.gInventory.PotionGreenUguiListItemContainer);
					break;
				case PotionTypes.Strength:
				case PotionTypes.Defense:
				case PotionTypes.Speed:
				case PotionTypes.Fortify:
				case PotionTypes.Antidote:
				case PotionTypes.Thaw:
				case PotionTypes.Douse:
					listItem = (GameObject)Instantiate(this.gInventory.PotionBlueUguiListItemContainer);
					break;
				case PotionTypes.UnStun:
					listItem = (GameObject)Instantiate(this.gInventory.PotionFalseToothUguiListItemContainer);
					break;
			}
			if (listItem)
			{
				Button button = listItem.GetComponent<Button>();
				itemNumber++;
				// Potion rows link to closeStoreButton above the first row and below the last
				// instead of a character toggle.
				this.LinkListButton(button, previousButton, itemNumber == 0, this.closeStoreButton);
				previousButton = button;
				this.iScrollViewCount++;
				listItem.SendMessage("SetItemNumber", new Vector2(itemNumber, this.iScrollViewCount));
				listItem.transform.parent = this.uGuiStoreList.transform;
				ResetListItemTransform(listItem.transform);
				Transform child = listItem.transform.Find("Item Icon/Item Name");
				if (child)
				{
					Text nameText = child.GetComponent<Text>();
					if (nameText)
					{
						nameText.text = items[i].itemName;
					}
				}
				this.SetPotionBonusUGui(listItem.transform, items[i].itemValue, items[i].itemDuration, items[i].potionType);
				DungeonIcon dungeonIcon = listItem.GetComponent<DungeonIcon>();
				if (dungeonIcon)
				{
					Debug.Log("adding item to DIcon: " + items[i].itemName + ", " + items[i]);
					dungeonIcon.gItem = items[i];
				}
				child = listItem.transform.Find("Price");
				if (child)
				{
					Text priceText = child.GetComponent<Text>();
					if (priceText)
					{
						if (items[i].storePrice > goldAmount)
						{
							priceText.color = Color.red;
						}
						priceText.text = "" + items[i].storePrice;
					}
				}
				// Linear search for the item id; j ends equal to the array length only when
				// nothing matched, which shows a count of 0. With ids [12, 40] and counts [3, 1],
				// item 40 shows 1.
				int j = 0;
				for (; j < purchasedPotions.Length; j++)
				{
					if (purchasedPotions[j] == items[i].itemID)
					{
						Debug.Log("Count: " + purchasedPotionCount[j]);
						this.SetItemCountUGui(listItem.transform, purchasedPotionCount[j]);
						break;
					}
				}
				if (j == purchasedPotions.Length)
				{
					this.SetItemCountUGui(listItem.transform, 0);
				}
			}
		}
	}

	/// <summary>
	/// Sort key for weapons and armor: ascending itemValue, ties broken by ascending storePrice.
	/// Two +5 items priced 100 and 80 sort as 80, then 100.
	/// </summary>
	public virtual int CompareWeaponsArmor(DungeonItem x, DungeonItem y)
	{
		int result = x.itemValue.CompareTo(y.itemValue);
		if (result == 0)
		{
			result = x.storePrice.CompareTo(y.storePrice);
		}
		return result;
	}

	/// <summary>
	/// Sort key for potions: potionType in enum order, then ascending itemValue, so each type forms
	/// one block with weaker potions first.
	/// </summary>
	public virtual int ComparePotions(DungeonItem x, DungeonItem y)
	{
		int result = x.potionType.CompareTo(y.potionType);
		if (result == 0)
		{
			result = x.itemValue.CompareTo(y.itemValue);
		}
		return result;
	}

	/// <summary>
	/// Writes the owned count into the Item Icon/Count label when the row has one; rows without it
	/// are left unchanged.
	/// </summary>
	public virtual void SetItemCountUGui(Transform @object, int count)
	{
		Transform countTransform = @object.Find("Item Icon/Count");
		if (countTransform)
		{
			Text countText = countTransform.GetComponent<Text>();
			countText.text = count.ToString();
		}
	}

	/// <summary>
	/// Builds the armor line as "+bonus" plus, for resist types, ", hitChance% Resist ...". Bonus 4
	/// with FIRE and hitChance 25 reads "+4, 25% Resist Ign"; any other status type shows only
	/// "+4".
	/// </summary>
	public virtual void SetArmorBonusUGui(Transform @object, int itemBonus, StatusEffect statusEffect)
	{
		Transform effectsTransform = @object.Find("Status Effects");
		if (effectsTransform)
		{
			Text effectsText = effectsTransform.GetComponent<Text>();
			if (effectsText)
			{
				effectsText.text = "+" + itemBonus.ToString();
				switch (statusEffect.statusType)
				{
					case statusEffects.FIRE:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist Ign";
						break;
					case statusEffects.ICE:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist Frz";
						break;
					case statusEffects.POISON:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist Psn";
						break;
					case statusEffects.STUN:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist Stun";
						break;
					case statusEffects.KNOCKBACK:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist Knockback";
						break;
					case statusEffects.STATUSIMMUNE:
						effectsText.text += ", " + statusEffect.hitChance + "% Resist All";
						break;
				}
			}
		}
	}

	/// <summary>
	/// Same pattern for weapons, but each status type picks which StatusEffect fields follow: STUN
	/// adds turnDuration, GOLDSTEAL shows minDamage-maxDamage, and the EQUIP types leave out
	/// hitChance. POISON with hitChance 10 and minDamage 3 on bonus 6 reads "+6, 10% Psn +3".
	/// </summary>
	public virtual void SetWeaponBonusUGui(Transform @object, int itemBonus, StatusEffect statusEffect)
	{
		Transform effectsTransform = @object.Find("Status Effects");
		if (effectsTransform)
		{
			Text effectsText = effectsTransform.GetComponent<Text>();
			if (effectsText)
			{
				effectsText.text = "+" + itemBonus.ToString();
				switch (statusEffect.statusType)
				{
					case statusEffects.FIRE:
						effectsText.text += ", " + statusEffect.hitChance + "% Ign +" + statusEffect.minDamage;
						break;
					case statusEffects.ICE:
						effectsText.text += ", " + statusEffect.hitChance + "% Frz +" + statusEffect.minDamage;
						break;
					case statusEffects.POISON:
						effectsText.text += ", " + statusEffect.hitChance + "% Psn +" + statusEffect.minDamage;
						break;
					case statusEffects.STUN:
						effectsText.text += ", " + statusEffect.hitChance + "% Stun, " + statusEffect.turnDuration + " Trn";
						break;
					case statusEffects.GOLDSTEAL:
						effectsText.text += ", " + statusEffect.hitChance + "% Gold, " + statusEffect.minDamage + "-" + statusEffect.maxDamage;
						break;
					case statusEffects.LIFESTEAL:
						effectsText.text += ", " + statusEffect.hitChance + "% Life Steal";
						break;
					case statusEffects.RESTOREATTACK:
						effectsText.text += ", " + statusEffect.hitChance + "% Restore Atk";
						break;
					case statusEffects.KNOCKBACK:
						effectsText.text += ", " + statusEffect.hitChance + "% Push, +" + statusEffect.turnDuration;
						break;
					case statusEffects.DOUBLEATTACK:
						effectsText.text += ", " + statusEffect.hitChance + "% Double Atk";
						break;
					case statusEffects.MOVEBOOST:
						effectsText.text += ", " + statusEffect.hitChance + "% +" + statusEffect.minDamage + " Buff Mov";
						break;
					case statusEffects.ATTACKBOOST:
						effectsText.text += ", " + statusEffect.hitChance + "% +" + statusEffect.minDamage + " Buff Atk";
						break;
					case statusEffects.EQUIP_FORTIFYHEALTH:
						effectsText.text += ", +" + statusEffect.minDamage + " Fortify HP";
						break;
					case statusEffects.EQUIP_MOVEBOOST:
						effectsText.text += ", +" + statusEffect.minDamage + " Move";
						break;
					case statusEffects.EQUIP_DEFENSEBOOST:
						effectsText.text += ", +" + statusEffect.minDamage + " Def";
						break;
				}
			}
		}
	}

	/// <summary>
	/// Replaces the whole label by potionType, adding itemDuration for timed types; Strength with
	/// bonus 2 and duration 3 reads "+2 Str / 3 Turns". A type not listed leaves the prefab text as
	/// it was.
	/// </summary>
	public virtual void SetPotionBonusUGui(Transform @object, int itemBonus, int itemDuration, PotionTypes potionType)
	{
		Transform effectsTransform = @object.Find("Status Effects");
		if (effectsTransform)
		{
			Text effectsText = effectsTransform.GetComponent<Text>();
			if (effectsText)
			{
				switch (potionType)
				{
					case PotionTypes.Healing:
						effectsText.text = "+" + itemBonus.ToString() + " HP";
						break;
					case PotionTypes.Cure:
						effectsText.text = "-" + itemBonus.ToString() + " Status Effects";
						break;
					case PotionTypes.Strength:
						effectsText.text = "+" + itemBonus.ToString() + " Str / " + itemDuration + " Turns";
						break;
					case PotionTypes.Defense:
						effectsText.text = "+" + itemBonus.ToString() + " Def / " + itemDuration + " Turns";
						break;
					case PotionTypes.Speed:
						effectsText.text = "+" + itemBonus.ToString() + " MP / " + itemDuration + " Turns";
						break;
					case PotionTypes.Fortify:
						effectsText.text = "+" + itemBonus.ToString() + " Max HP / " + itemDuration + " Turns";
						break;
					case PotionTypes.UnStun:
						effectsText.text = "Unstuns";
						break;
					case PotionTypes.Thaw:
						effectsText.text = "Removes Freeze";
						break;
					case PotionTypes.Douse:
						effectsText.text = "Removes Fire";
						break;
					case PotionTypes.Antidote:
						effectsText.text = "Removes Poison";
						break;
				}
			}
		}
	}

	/// <summary>
	/// Called from a list row: remembers the row's item, then opens the decision panel if saved
	/// gold covers the price and the insufficient funds panel otherwise. Gold equal to the price is
	/// enough; a null item also leads to the insufficient funds panel.
	/// </summary>
	public virtual void PurchaseItemUGui(DungeonIcon dIcon)
	{
		int goldAmount = this.ReadGoldAmount();
		this.selectedPurchaseItem = dIcon.gItem;
		Debug.Log("dIcon: " + dIcon);
		if (this.selectedPurchaseItem != null && goldAmount >= this.selectedPurchaseItem.storePrice)
		{
			this.decisionPanel.SetActive(true);
		}
		else
		{
			this.insufficientFundsPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Runs after the decision panel is confirmed and depends on selectedPurchaseItem being set.
	/// Gold here comes from ESMasterObject, not from ReadGoldAmount.
	/// </summary>
	public virtual void ConfirmPurchase()
	{
		int[] purchasedIds = null;
		int[] potionCounts = null;
		List<int> values = null;
		GameObject saveObject = GameObject.Find("EasySave Master Object");
		ESMasterObject saveMaster = saveObject.GetComponent<ESMasterObject>();
		int goldAmount = saveMaster.GetGoldAmount();
		Debug.Log("Attempting to Purchase");
		// Weapons and armor are one-time buys: an id already in the owned list returns without
		// charging, saving or reloading.
		if (this.selectedPurchaseItem.itemType == ItemTypes.Weapon)
		{
			purchasedIds = PlayerPrefsX.GetIntArray("PurchasedWeapons");
			if (IsPurchased(purchasedIds, this.selectedPurchaseItem.itemID))
			{
				return;
			}
			// PlayerPrefsX arrays are stored whole, so the list is copied, extended and written
			// back.
			values = new List<int>(purchasedIds);
			values.Add(this.selectedPurchaseItem.itemID);
			purchasedIds = values.ToArray();
			PlayerPrefsX.SetIntArray("PurchasedWeapons", purchasedIds);
			this.PlayCoinSound();
			// The price is taken from the gold read at the top of this method; the affordability
			// comparison is made in PurchaseItemUGui.
			goldAmount -= this.selectedPurchaseItem.storePrice;
			saveMaster.SaveInventoryAndGold(0, goldAmount);
			Debug.Log("Purchased item " + this.selectedPurchaseItem.itemName + "!");
			// The in-memory inventory gets the item and the new gold so the running scene matches
			// the save.
			if (this.gInventory)
			{
				this.gInventory.AddInventory(this.selectedPurchaseItem);
				this.gInventory.gGoldAmount = goldAmount;
			}
		}
		else if (this.selectedPurchaseItem.itemType == ItemTypes.Armor)
		{
			purchasedIds = PlayerPrefsX.GetIntArray("PurchasedArmor");
			if (IsPurchased(purchasedIds, this.selectedPurchaseItem.itemID))
			{
				return;
			}
			values = new List<int>(purchasedIds);
			values.Add(this.selectedPurchaseItem.itemID);
			purchasedIds = values.ToArray();
			PlayerPrefsX.SetIntArray("PurchasedArmor", purchasedIds);
			this.PlayCoinSound();
			goldAmount -= this.selectedPurchaseItem.storePrice;
			saveMaster.SaveInventoryAndGold(0, goldAmount);
			Debug.Log("Purchased item " + this.selectedPurchaseItem.itemName + "!");
			if (this.gInventory)
			{
				this.gInventory.AddInventory(this.selectedPurchaseItem);
				this.gInventory.gGoldAmount = goldAmount;
			}
		}
		else if (this.selectedPurchaseItem.itemType == ItemTypes.Potion)
		{
			// Potions can be bought again and again: a new id is appended to both parallel arrays
			// with count 1, and a known id has the count at its index raised by one.
			purchasedIds = PlayerPrefsX.GetIntArray("PurchasedPotions");
			potionCounts = PlayerPrefsX.GetIntArray("PurchasedPotionCount");
			int i = 0;
			for (; i < purchasedIds.Length; i++)
			{
				if (purchasedIds[i] == this.selectedPurchaseItem.itemID)
				{
					break;
				}
			}
			Debug.Log("# potions, i: " + purchasedIds.Length + ", " + i);
			if (i == purchasedIds.Length)
			{
				values = new List<int>(purchasedIds);
				values.Add(this.selectedPurchaseItem.itemID);
				purchasedIds = values.ToArray();
				PlayerPrefsX.SetIntArray("PurchasedPotions", purchasedIds);
				values = new List<int>(potionCounts);
				values.Add(1);
				potionCounts = values.ToArray();
				PlayerPrefsX.SetIntArray("PurchasedPotionCount", potionCounts);
			}
			else
			{
				// Buying id 40 again with ids [12, 40] and counts [3, 1] makes the counts [3, 2].
				potionCounts[i] = potionCounts[i] + 1;
				PlayerPrefsX.SetIntArray("PurchasedPotionCount", potionCounts);
			}
			this.PlayCoinSound();
			goldAmount -= this.selectedPurchaseItem.storePrice;
			saveMaster.SaveInventoryAndGold(0, goldAmount);
			Debug.Log("Purchased item " + this.selectedPurchaseItem.itemName + "!");
			// For potions only the gold is pushed to the inventory; the owned count lives in
			// PlayerPrefsX.
			if (this.gInventory)
			{
				this.gInventory.gGoldAmount = goldAmount;
			}
		}
		// Rebuilding refreshes the gold label and the red prices and, for weapons and armor, drops
		// the item just bought.
		this.ReloadStore();
	}

	/// <summary>
	/// Dispatches on currentStore; any other Stores value does nothing.
	/// </summary>
	public virtual void ReloadStore()
	{
		switch (this.currentStore)
		{
			case Stores.Weapon:
				this.LoadWeaponStoreUGui();
				break;
			case Stores.Armor:
				this.LoadArmorStoreUGui();
				break;
			case Stores.Potion:
				this.LoadPotionStoreUGui();
				break;
		}
	}

	/// <summary>
	/// Each Switch method sets its currentUser code and rebuilds whichever category is open, so
	/// switching while potions are shown just reloads the potions.
	/// </summary>
	public virtual void SwitchToAegon()
	{
		Debug.Log("Store - Switching to Aegon");
		this.currentUser = 1;
		this.ReloadStore();
	}

	public virtual void SwitchToPayter()
	{
		Debug.Log("Store - Switching to PAyter");
		this.currentUser = 3;
		this.ReloadStore();
	}

	public virtual void SwitchToRoy()
	{
		Debug.Log("Store - Switching to Roy");
		this.currentUser = 2;
		this.ReloadStore();
	}

	public virtual void SwitchToFailston()
	{
		Debug.Log("Store - Switching to Failston");
		this.currentUser = 4;
		this.ReloadStore();
	}

	/// <summary>
	/// Decides whether to show the real-money store. Off the main menu and off the ouyaChecker
	/// device, canMakePayments is taken from the saved flag; this method only turns it on, never
	/// off. Devices matching neither model string send the product query whatever the flag says.
	/// </summary>
	public virtual void LoadIAPStore()
	{
		if (!SystemInfo.deviceModel.Contains("OUYA") && Application.loadedLevelName != "00 Main Menu")
		{
			Debug.Log("Not in main menu, checking player prefs to see if we can purchase.");
			if (PlayerPrefs.GetInt("AndroidCanMakePayments") == 1)
			{
				this.canMakePayments = true;
			}
		}
		Debug.Log("StoreKit canMakePayments: " + this.canMakePayments);
		if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
		{
			string[] productIds = new string[] { "dc_1000gold", "dc_7500gold", "dc_20kgold", "dc_50kgold", "dc_200kgold" };
			GoogleIAB.queryInventory(productIds);
		}
		if (this.canMakePayments)
		{
			this.LoadIAPStore2();
		}
		else
		{
			this.AppStoreDown();
		}
	}

	/// <summary>
	/// Starts the billing plugin with the key chosen by whether persistentDataPath contains the SD
	/// package name, then clears the saved flag; it stays 0 until BillingSupported sets it to 1.
	/// </summary>
	public virtual void InitAndroidIAP()
	{
		if (SystemInfo.deviceModel.Contains("OUYA") || SystemInfo.deviceModel.Contains("Amazon"))
		{
			return;
		}
		Debug.Log("Initializing Android Store");
		string publicKey = null;
		if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
		{
			Debug.Log("Dungeon Crawlers SD");
			publicKey = "GOOGLE_PLAY_PUBLIC_KEY_SD";
		}
		else
		{
			Debug.Log("Dungeon Crawlers HD");
			publicKey = "GOOGLE_PLAY_PUBLIC_KEY_HD";
		}
		GoogleIAB.init(publicKey);
		PlayerPrefs.SetInt("AndroidCanMakePayments", 0);
	}

	/// <summary>
	/// Marks billing available for this session and in PlayerPrefs, where LoadIAPStore and
	/// CheckStoreForFirstTime read it.
	/// </summary>
	public virtual void BillingSupported()
	{
		Debug.Log("StoreHandler Android - Can Make Payments setting to true");
		this.canMakePayments = true;
		PlayerPrefs.SetInt("AndroidCanMakePayments", 1);
	}

	public virtual void LoadIAPStore2()
	{
		Debug.Log("Bringing in StoreFront");
	}

	/// <summary>
	/// Empties the grid and shows the appStoreDown panel; every Load method hides that panel again.
	/// </summary>
	public virtual void AppStoreDown()
	{
		Debug.Log("App Store Down!");
		this.ClearStoreList();
		this.appStoreDown.SetActive(true);
	}

	/// <summary>
	/// Needs an AudioSource on this same GameObject.
	/// </summary>
	public virtual void PlayCoinSound()
	{
		this.GetComponent<AudioSource>().PlayOneShot(this.goldClip);
	}

	/// <summary>
	/// Gold pack buttons: on the ouyaChecker device the checker buys with its own ids, otherwise
	/// the Google id prefix depends on whether persistentDataPath contains the SD package name.
	/// ouyaChecker is assigned by Start or CheckStoreForFirstTime on that device.
	/// </summary>
	public virtual void PurchaseButton1()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker.PurchaseProduct("DC_1000Gold");
		}
		else
		{
			Debug.Log("Trying to Purchase 1000 Gold on Android");
			if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
			{
				GoogleIAB.purchaseProduct("dc_1000gold");
			}
			else
			{
				GoogleIAB.purchaseProduct("dchd_1000gold");
			}
		}
	}

	public virtual void PurchaseButton2()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker.PurchaseProduct("DC_7500Gold");
		}
		else if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
		{
			GoogleIAB.purchaseProduct("dc_7500gold");
		}
		else
		{
			GoogleIAB.purchaseProduct("dchd_7500gold");
		}
	}

	public virtual void PurchaseButton3()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker.PurchaseProduct("DC_20000Gold");
		}
		else if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
		{
			GoogleIAB.purchaseProduct("dc_20kgold");
		}
		else
		{
			GoogleIAB.purchaseProduct("dchd_20kgold");
		}
	}

	public virtual void PurchaseButton4()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker.PurchaseProduct("DC_50000Gold");
		}
		else if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
		{
			GoogleIAB.purchaseProduct("dc_50kgold");
		}
		else
		{
			GoogleIAB.purchaseProduct("dchd_50kgold");
		}
	}

	public virtual void PurchaseButton5()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.ouyaChecker.PurchaseProduct("DC_200000Gold");
		}
		else if (Application.persistentDataPath.Contains("dungeoncrawlersandroid"))
		{
			GoogleIAB.purchaseProduct("dc_200kgold");
		}
		else
		{
			GoogleIAB.purchaseProduct("dchd_200kgold");
		}
	}

	public virtual void RemoveAds()
	{
		Debug.Log("Remove Ads!");
	}

	/// <summary>
	/// Per-platform billing setup before the store opens, after which the free gold and remove ads
	/// buttons on the main menu are hidden if found.
	/// </summary>
	public virtual void CheckStoreForFirstTime()
	{
		if (SystemInfo.deviceModel.Contains("OUYA"))
		{
			this.canMakePayments = true;
			this.ouyaChecker = GameObject.Find("OUYAChecker").GetComponent<OUYAChecker>();
		}
		else if (SystemInfo.deviceModel.Contains("Amazon"))
		{
			if (PlayerPrefs.GetInt("AndroidCanMakePayments") == 1)
			{
				Debug.Log("Amazon UniBill CheckStoreForFirstTime() - true");
				this.canMakePayments = true;
			}
			else
			{
				Debug.Log("Amazon UniBill CheckStoreForFirstTime() - false");
			}
		}
		else
		{
			this.InitAndroidIAP();
		}
		GameObject menuButton = GameObject.Find("MainMenu/Store Potion Weapon Panel/Button Free Gold Android");
		if (menuButton && menuButton.activeInHierarchy)
		{
			menuButton.SetActive(false);
		}
		menuButton = GameObject.Find("MainMenu/Store Potion Weapon Panel/Button Remove Ads");
		if (menuButton && menuButton.activeInHierarchy)
		{
			menuButton.SetActive(false);
		}
		Debug.Log("Loading Store: " + PlayerPrefs.GetInt("GoldAmount"));
	}

	public virtual void LoadStoreFromLimbo()
	{
		Debug.Log("Loading Store: " + PlayerPrefs.GetInt("GoldAmount"));
	}

	public virtual void OnApplicationPause(bool focus)
	{
	}

	public virtual void ShowOfferWall()
	{
	}

	public virtual void CameFromInventory()
	{
		this.bCameFromInventory = true;
	}

	public virtual void CameFromPause()
	{
		this.bCameFromInventory = false;
	}

	/// <summary>
	/// Scrolls the store so the selected row stays in view, only under controller input. Row index
	/// over count minus one is the fraction from the top: with 5 rows, row 2 gives 0.5 and the
	/// position 0.5, row 0 gives 1. With one row or none the position is 1.
	/// </summary>
	public virtual void UpdateScrollRect(float itemNumber)
	{
		if (this.gDM == null)
		{
			this.gDM = GameObject.Find("Dungeon").GetComponent<DungeonMaster>();
		}
		if (!this.gDM.bConsoleControls)
		{
			return;
		}
		float scrollAmount = this.iScrollViewCount > 1 ? itemNumber / (this.iScrollViewCount - 1) : 0f;
		this.uGC.guStoreScrollRect.verticalNormalizedPosition = 1f - scrollAmount;
	}

	/// <summary>
	/// Refreshes the gold label from ESMasterObject without rebuilding the list; the Background 2nd
	/// Layer label must exist.
	/// </summary>
	public virtual void SetGoldAmount()
	{
		Debug.Log("Setting Gold Amount in GUI");
		GameObject saveObject = GameObject.Find("EasySave Master Object");
		ESMasterObject saveMaster = saveObject.GetComponent<ESMasterObject>();
		int goldAmount = saveMaster.GetGoldAmount();
		GameObject goldObject = GameObject.Find("Store View/Background 2nd Layer/Gold Amount");
		Text goldText = goldObject.GetComponent<Text>();
		goldText.text = goldAmount.ToString();
	}

	/// <summary>
	/// Shows an ad only when one is ready; otherwise nothing happens.
	/// </summary>
	public virtual void ShowUnityAd()
	{
		if (Advertisement.isReady())
		{
			Advertisement.Show();
		}
	}

	/// <summary>
	/// Reads gold from the ES2 save file, returning 0 when that file does not exist yet.
	/// </summary>
	private int ReadGoldAmount()
	{
		int goldAmount = 0;
		if (ES2.Exists("IaG.txt"))
		{
			ES2Reader reader = ES2Reader.Create("IaG.txt");
			goldAmount = reader.Read<int>("GoldAmount");
			reader.Dispose();
		}
		return goldAmount;
	}

	private void ClearStoreList()
	{
		// Collects every descendant of the grid, inactive ones included; the grid itself is kept
		// by matching names, so any child sharing its name would be kept too. The array is taken
		// before new rows exist, so rows built right after this call are never destroyed here.
		Component[] children = this.uGuiStoreList.transform.GetComponentsInChildren(typeof(Transform), true);
		for (int i = 0; i < children.Length; i++)
		{
			if (children[i].gameObject.name != this.uGuiStoreList.gameObject.name)
			{
				Destroy(children[i].gameObject);
			}
		}
	}

	/// <summary>
	/// Filters by itemType in loot table order; the result may be empty, which leaves the grid
	/// empty.
	/// </summary>
	private static DungeonItem[] CollectItems(DungeonItem[] lootTable, ItemTypes itemType)
	{
		List<DungeonItem> items = new List<DungeonItem>();
		for (int i = 0; i < lootTable.Length; i++)
		{
			if (lootTable[i].itemType == itemType)
			{
				items.Add(lootTable[i]);
			}
		}
		return items.ToArray();
	}

	/// <summary>
	/// Linear search; an empty array means nothing is owned yet.
	/// </summary>
	private static bool IsPurchased(int[] purchasedIds, int itemId)
	{
		for (int i = 0; i < purchasedIds.Length; i++)
		{
			if (purchasedIds[i] == itemId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets scale to 1, local z to 0 and the y component of the local rotation quaternion to 0,
	/// leaving local x and y position alone.
	/// </summary>
	private static void ResetListItemTransform(Transform itemTransform)
	{
		itemTransform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 position = itemTransform.localPosition;
		position.z = 0f;
		itemTransform.localPosition = position;
		Quaternion rotation = itemTransform.localRotation;
		rotation.y = 0f;
		itemTransform.localRotation = rotation;
	}

	/// <summary>
	/// Wires controller navigation for one row. The first row's Up leads to edgeTarget, and the
	/// four character toggles' Down and the four category toggles' Left lead to it; later rows link
	/// Up and Down with the row before. Every call sets its row's Down to edgeTarget and points the
	/// toggles' Up and Right at it, so after rows A, B, C the links are A.Down=B, B.Up=A, B.Down=C,
	/// C.Down=edgeTarget, and the toggles' Up and Right lead to C.
	/// </summary>
	private void LinkListButton(Button button, Button previousButton, bool isFirst, Selectable edgeTarget)
	{
		if (isFirst)
		{
			SetSelectOnUp(button, edgeTarget);
			SetSelectOnDown(this.payterStoreToggle, button);
			SetSelectOnDown(this.aegonStoreToggle, button);
			SetSelectOnDown(this.royStoreToggle, button);
			SetSelectOnDown(this.winstonStoreToggle, button);
			SetSelectOnLeft(this.weaponsStoreToggle, button);
			SetSelectOnLeft(this.armorStoreToggle, button);
			SetSelectOnLeft(this.potionStoreToggle, button);
			SetSelectOnLeft(this.miscStoreToggle, button);
		}
		else
		{
			SetSelectOnUp(button, previousButton);
			SetSelectOnDown(previousButton, button);
		}
		SetSelectOnDown(button, edgeTarget);
		SetSelectOnLeft(button, this.miscStoreToggle);
		SetSelectOnRight(button, this.weaponsStoreToggle);
		SetSelectOnUp(this.payterStoreToggle, button);
		SetSelectOnUp(this.aegonStoreToggle, button);
		SetSelectOnUp(this.royStoreToggle, button);
		SetSelectOnUp(this.winstonStoreToggle, button);
		SetSelectOnRight(this.weaponsStoreToggle, button);
		SetSelectOnRight(this.armorStoreToggle, button);
		SetSelectOnRight(this.potionStoreToggle, button);
		SetSelectOnRight(this.miscStoreToggle, button);
	}

	private static void SetSelectOnUp(Selectable target, Selectable value)
	{
		// Navigation is a struct, so it is copied, changed and assigned back; changing a field on
		// target.navigation in place would not reach the Selectable.
		Navigation navigation = target.navigation;
		navigation.selectOnUp = value;
		target.navigation = navigation;
	}

	private static void SetSelectOnDown(Selectable target, Selectable value)
	{
		Navigation navigation = target.navigation;
		navigation.selectOnDown = value;
		target.navigation = navigation;
	}

	private static void SetSelectOnLeft(Selectable target, Selectable value)
	{
		Navigation navigation = target.navigation;
		navigation.selectOnLeft = value;
		target.navigation = navigation;
	}

	private static void SetSelectOnRight(Selectable target, Selectable value)
	{
		Navigation navigation = target.navigation;
		navigation.selectOnRight = value;
		target.navigation = navigation;
	}
}
