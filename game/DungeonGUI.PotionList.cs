/*
 * Rebuilds the inventory card's potion list, either from the purchased-potion records saved in
 * PlayerPrefs or from the potion entries of the live inventory. PopulatePotionsUGui first destroys
 * the old list rows and switches the card to the inventory view. It then shows portrait toggles
 * only for characters in the player list and wires keyboard/gamepad navigation between the
 * portraits, the close button, the category toggles and the purchased/found toggles. Finally it
 * instantiates one row per potion and chains each row into that navigation. It reads and writes
 * the shared fields bPopulatingInventory, iScrollViewCount and bLookingAtPurchasedPotions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class DungeonGUI : MonoBehaviour
{
    /// <summary>
    /// When bPurchased is true, rows come from the saved PurchasedPotions and PurchasedPotionCount
    /// arrays. When it is false, rows come from every inventory entry whose itemType is Potion.
    /// Either way the list container is cleared first, so the rows from the previous call are
    /// replaced, not added to.
    /// </summary>
    public virtual void PopulatePotionsUGui(bool bPurchased)
    {
        // Re-entrancy guard: a call made while a population is still running returns at once and
        // builds nothing. The flag is set on the next line and cleared only at the very end of the
        // method.
        if (bPopulatingInventory)
            return;
        bPopulatingInventory = true;
        // Copies the inventory list into a typed DungeonItem array. Only the found branch walks
        // this array; the purchased branch never reads it.
        DungeonItem[] aryTempLootTable = (DungeonItem[])gInventory.gInventoryList.ToBuiltin(typeof(DungeonItem));
        GameObject go = null;
        Button prevBtn = null;
        Navigation nav;
        // Two parallel arrays: the entry at index n of PurchasedPotions is an item ID, and index n
        // of PurchasedPotionCount is its count. For example, IDs [5, 9] with counts [2, 1] give
        // two rows, showing item 5 with 2 and item 9 with 1.
        int[] tempPurchasedPotions = PlayerPrefsX.GetIntArray("PurchasedPotions");
        int[] tempPurchasedPotionCount = PlayerPrefsX.GetIntArray("PurchasedPotionCount");
        // get a list of all player objects.
        Transform[] playerList = gDM.GetPlayerList();
        // gCardEntity's player decides which portrait toggle starts switched on further down.
        PlayerInfo pInfo = gCardEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
        // The true argument also returns inactive children. GetComponentsInChildren includes the
        // container's own Transform, which is why the name check below skips it.
        Component[] childrenPotions = guCardInventoryList.transform.GetComponentsInChildren(typeof(Transform), true);
        foreach (Component childTransform in childrenPotions)
        {
            if (childTransform.gameObject.name != guCardInventoryList.gameObject.name)
            {
                // Object.Destroy takes effect at the end of the frame. The old rows therefore
                // still exist while the new ones are added below.
                UnityEngine.Object.Destroy(childTransform.gameObject);
            }
        }
        // Switches the card from the character sheet to the inventory view. It also hides the
        // level label and shows the purchased/found toggle pair.
        guCardCharacterSheet.gameObject.SetActive(false);
        guCardInventoryView.gameObject.SetActive(true);
        uGUIComponentsObj.guInvLevelLabel.gameObject.SetActive(false);
        uGUIComponentsObj.guCardPurchasedFoundGroup.SetActive(true);

        // All four portraits are hidden first. The loop below re-enables only those whose name
        // matches a player in the list, so absent characters stay hidden.
        uGUIComponentsObj.guCardCharToggleAegon.gameObject.SetActive(false);
        uGUIComponentsObj.guCardCharTogglePayter.gameObject.SetActive(false);
        uGUIComponentsObj.guCardCharToggleRoy.gameObject.SetActive(false);
        uGUIComponentsObj.guCardCharToggleWinston.gameObject.SetActive(false);

        // When bPurchased is set and the purchased toggle is off, the purchased toggle is turned
        // on and found is turned off.
        if (bPurchased && !uGUIComponentsObj.guCardPurchasedToggle.isOn)
        {
            uGUIComponentsObj.guCardPurchasedToggle.isOn = true;
            uGUIComponentsObj.guCardFoundToggle.isOn = false;
        }
        else
        {
            uGUIComponentsObj.guCardPurchasedToggle.isOn = false;
            uGUIComponentsObj.guCardFoundToggle.isOn = true;
        }

        // Make character portraits only available for characters that are really playing
        for (int player = 0; player < playerList.Length; player++)
        {
            // Reads each listed player's PlayerInfo so its name can be matched against the fixed
            // portrait names.
            PlayerInfo tPInfo = playerList[player].GetComponent(typeof(PlayerInfo)) as PlayerInfo;
            string strTempPlayerName = tPInfo.GetPlayerName();
            // The match is an exact, case-sensitive string comparison. A name equal to none of the
            // four enables no portrait. The name "Failston" enables the Winston toggle.
            if (strTempPlayerName == "Aegon")
                uGUIComponentsObj.guCardCharToggleAegon.gameObject.SetActive(true);
            else
            if (strTempPlayerName == "Payter")
                uGUIComponentsObj.guCardCharTogglePayter.gameObject.SetActive(true);
            else
            if (strTempPlayerName == "Roy")
                uGUIComponentsObj.guCardCharToggleRoy.gameObject.SetActive(true);
            else
            if (strTempPlayerName == "Failston")
                uGUIComponentsObj.guCardCharToggleWinston.gameObject.SetActive(true);
        }
        // Clears every portrait's isOn state before switching on the one that matches
        // gCardEntity's player. If that name matches none, all four stay off.
        uGUIComponentsObj.guCardCharToggleAegon.isOn = false;
        uGUIComponentsObj.guCardCharTogglePayter.isOn = false;
        uGUIComponentsObj.guCardCharToggleRoy.isOn = false;
        uGUIComponentsObj.guCardCharToggleWinston.isOn = false;
        string playerName = pInfo.GetPlayerName();
        if (playerName == "Aegon")
            uGUIComponentsObj.guCardCharToggleAegon.isOn = true;
        else
        if (playerName == "Payter")
            uGUIComponentsObj.guCardCharTogglePayter.isOn = true;
        else
        if (playerName == "Roy")
            uGUIComponentsObj.guCardCharToggleRoy.isOn = true;
        else
        if (playerName == "Failston")
            uGUIComponentsObj.guCardCharToggleWinston.isOn = true;
        // Set cross-wire buttons for direction keys to work (one way triggered)
        nav = uGUIComponentsObj.guCardCharCloseButton.navigation;
        // Navigation is a struct. Every edit must therefore copy the value, change the field and
        // assign it back, otherwise the Selectable keeps its old links. The close button's left
        // and right both start at Payter, and left is overwritten just below.
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharCloseButton.navigation = nav;
        nav = uGUIComponentsObj.guCardCharCloseButton.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharCloseButton.navigation = nav;
        // activeSelf reflects the portrait loop above. If the Winston portrait is shown, the close
        // button's left goes to it. Otherwise Roy and the close button are linked to each other in
        // both directions.
        if (uGUIComponentsObj.guCardCharToggleWinston.gameObject.activeSelf)
        {
            nav = uGUIComponentsObj.guCardCharCloseButton.navigation;
            nav.selectOnLeft = uGUIComponentsObj.guCardCharToggleWinston;
            uGUIComponentsObj.guCardCharCloseButton.navigation = nav;
        }
        else
        {
            nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
            nav.selectOnRight = uGUIComponentsObj.guCardCharCloseButton;
            uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
            nav = uGUIComponentsObj.guCardCharCloseButton.navigation;
            nav.selectOnLeft = uGUIComponentsObj.guCardCharToggleRoy;
            uGUIComponentsObj.guCardCharCloseButton.navigation = nav;
        }
        // Down from any portrait goes to the purchased toggle. The first list row re-applies the
        // same link later, so it stays in place whether or not any rows are built.
        nav = uGUIComponentsObj.guCardCharTogglePayter.navigation;
        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
        uGUIComponentsObj.guCardCharTogglePayter.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleAegon.navigation;
        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
        uGUIComponentsObj.guCardCharToggleAegon.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
        uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleWinston.navigation;
        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
        uGUIComponentsObj.guCardCharToggleWinston.navigation = nav;
        // The category toggles' left and right links both start at Payter. When rows are built,
        // left is moved to the first row and right to the last row. With an empty list both links
        // remain on Payter.
        nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
        nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
        nav.selectOnLeft = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;
        // Cross-linking works both ways
        nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
        nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
        nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
        nav.selectOnRight = uGUIComponentsObj.guCardCharTogglePayter;
        uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;

        // Debug trace marking entry into the population path.
        Debug.Log("PopulatePoitionsUGui");
        // Only need the potions if the player purchased/found them
        if (bPurchased)
        {
            // ** Maintain shopping cart potions only **
            int lastScrollViewItem = -1;
            // lastScrollViewItem is the zero-based index of the row just built, and
            // iScrollViewCount is the running one-based count. Because both rise together, the
            // first row is numbered (0, 1) and the third (2, 3).
            iScrollViewCount = 0;
            for (int itemCount = 0; itemCount < tempPurchasedPotions.Length; itemCount++)
            {
                // The saved value is only an ID. The full item record supplies the row prefab, the
                // name and the potion bonus values.
                DungeonItem tempPotion = gInventory.GetItemByID(tempPurchasedPotions[itemCount]);
                Debug.Log("item: " + tempPurchasedPotions[itemCount]);
                Debug.Log("inventory: " + tempPotion.itemName);
                // Each item carries its own list-row prefab, so rows for different potions can
                // differ in layout.
                go = Instantiate(tempPotion.uGuiListItemContainer) as GameObject;
                // Assigning transform.parent keeps the row's world transform. The scale, z
                // position and rotation are therefore reset afterwards so the row sits flat in the
                // list.
                go.transform.parent = guCardInventoryList.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
                go.transform.localRotation = new Quaternion(go.transform.localRotation.x, 0f, go.transform.localRotation.z, go.transform.localRotation.w);
                Button tempBtn = go.GetComponent(typeof(Button)) as Button;
                lastScrollViewItem++;
                // Only the first row is linked up to the purchased toggle, and both the purchased
                // and found toggles point down to it. The category toggles' left also goes to this
                // first row.
                if (lastScrollViewItem == 0)
                {
                    nav = tempBtn.navigation;
                    nav.selectOnUp = uGUIComponentsObj.guCardPurchasedToggle;
                    tempBtn.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharTogglePayter.navigation;
                    nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                    uGUIComponentsObj.guCardCharTogglePayter.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleAegon.navigation;
                    nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                    uGUIComponentsObj.guCardCharToggleAegon.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
                    nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                    uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleWinston.navigation;
                    nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                    uGUIComponentsObj.guCardCharToggleWinston.navigation = nav;
                    nav = uGUIComponentsObj.guCardPurchasedToggle.navigation;
                    nav.selectOnDown = tempBtn;
                    uGUIComponentsObj.guCardPurchasedToggle.navigation = nav;
                    nav = uGUIComponentsObj.guCardFoundToggle.navigation;
                    nav.selectOnDown = tempBtn;
                    uGUIComponentsObj.guCardFoundToggle.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
                    nav.selectOnLeft = tempBtn;
                    uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
                    nav.selectOnLeft = tempBtn;
                    uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
                    nav.selectOnLeft = tempBtn;
                    uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
                    nav.selectOnLeft = tempBtn;
                    uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
                    nav.selectOnLeft = tempBtn;
                    uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;
                }
                else
                {
                    // For every later row, up goes to the previous row and the previous row's down
                    // goes to this one, building a vertical chain.
                    nav = tempBtn.navigation;
                    nav.selectOnUp = prevBtn;
                    tempBtn.navigation = nav;
                    nav = prevBtn.navigation;
                    nav.selectOnDown = tempBtn;
                    prevBtn.navigation = nav;
                }
                // These links are set on every row, but the next row's chaining overwrites the
                // previous row's down. For rows A, B and C, only C ends with down to Payter. Left
                // to Misc and right to Weapon stay on every row.
                nav = tempBtn.navigation;
                nav.selectOnDown = uGUIComponentsObj.guCardCharTogglePayter;
                tempBtn.navigation = nav;
                nav = tempBtn.navigation;
                nav.selectOnLeft = uGUIComponentsObj.guCardCharToggleMisc;
                tempBtn.navigation = nav;
                nav = tempBtn.navigation;
                nav.selectOnRight = uGUIComponentsObj.guCardCharToggleWeapon;
                tempBtn.navigation = nav;
                // The portraits' up links and the category toggles' right links are rewritten on
                // each pass. After the loop they point at the last row built.
                nav = uGUIComponentsObj.guCardCharTogglePayter.navigation;
                nav.selectOnUp = tempBtn;
                uGUIComponentsObj.guCardCharTogglePayter.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleAegon.navigation;
                nav.selectOnUp = tempBtn;
                uGUIComponentsObj.guCardCharToggleAegon.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
                nav.selectOnUp = tempBtn;
                uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleWinston.navigation;
                nav.selectOnUp = tempBtn;
                uGUIComponentsObj.guCardCharToggleWinston.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
                nav.selectOnRight = tempBtn;
                uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
                nav.selectOnRight = tempBtn;
                uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
                nav.selectOnRight = tempBtn;
                uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
                nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
                nav.selectOnRight = tempBtn;
                uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
                nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
                nav.selectOnRight = tempBtn;
                uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;
                // Remembers this row so the next iteration can chain onto it.
                prevBtn = tempBtn;
                iScrollViewCount++;
                // SendMessage calls SetItemNumber on components of the row's root object, passing
                // (index, count). With the default options, Unity logs an error if no component on
                // the row receives the message.
                go.SendMessage("SetItemNumber", new Vector2((float)(lastScrollViewItem), (float)(iScrollViewCount)));
                // The name label is looked up by its child path inside the prefab. The (bool)
                // casts use Unity's null test, so a prefab missing the label or its Text is simply
                // skipped.
                Transform itemName = go.transform.Find("Item Icon/Item Name");
                if ((bool)itemName)
                {
                    // Stop ghosting from second potion on
                    Text textItemName = itemName.GetComponent(typeof(Text)) as Text;
                    if ((bool)textItemName)
                        textItemName.text = tempPotion.itemName;
                }
                // The count comes from the parallel count array at the same index as the ID, not
                // from the item record.
                SetItemCountUGui(go.transform, tempPurchasedPotionCount[itemCount]);
                // Passes the record's value, duration and potion type so the row can display the
                // potion's bonus.
                SetPotionBonusUGui(go.transform, tempPotion.itemValue, tempPotion.itemDuration, tempPotion.potionType);
                // Gives the row's DungeonIcon the item record, so the row carries its item.
                DungeonIcon tempDI = go.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
                if ((bool)tempDI)
                {
                    Debug.Log("adding item to DIcon: " + tempPotion.itemName + ", " + tempPotion);
                    tempDI.gItem = tempPotion;
                }
                // The price label is set to a single space, so list rows show no price.
                Transform itemPrice = go.transform.Find("Price");
                if ((bool)itemPrice)
                {
                    Text textItemPrice = itemPrice.GetComponent(typeof(Text)) as Text;
                    if ((bool)textItemPrice)
                        textItemPrice.text = " ";
                }
                // This is set inside the loop, so it changes only when at least one purchased row
                // is built. An empty purchased list leaves the previous value.
                bLookingAtPurchasedPotions = true;
            }
        }
        else
        {
            // The found branch uses the same row-numbering scheme, but counts only potion entries.
            // For an inventory of [sword, potion, shield, potion], the two rows get indices 0 and
            // 1.
            int lastScrollViewItem = -1;
            iScrollViewCount = 0;
            for (int i = 0; i < aryTempLootTable.Length; i++)
            {
                DungeonItem tempI = null;
                // go is reset every pass, so a non-potion entry leaves it null and the row block
                // below is skipped. Without this reset, the previous row would be processed again.
                go = null;
                // Only need the potions
                if (aryTempLootTable[i].itemType == ItemTypes.Potion)
                {
                    Debug.Log("inventory itemID: " + aryTempLootTable[i].itemID);
                    // The item is looked up again by ID to get its full record. The inventory
                    // entry itself supplies only the count used further down.
                    tempI = gInventory.GetItemByID(aryTempLootTable[i].itemID);
                    go = Instantiate(tempI.uGuiListItemContainer) as GameObject;
                    go.transform.parent = guCardInventoryList.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
                    go.transform.localRotation = new Quaternion(go.transform.localRotation.x, 0f, go.transform.localRotation.z, go.transform.localRotation.w);
                }
                // This is set on each pass through the loop, so it changes only when the inventory
                // has at least one entry.
                bLookingAtPurchasedPotions = false;
                // Non-potion entries reach this point with go still null and are skipped. The row
                // index therefore advances only for potion rows.
                if ((bool)go)
                {
                    // The navigation wiring that follows matches the purchased branch: the first
                    // row links to the toggles, and later rows chain to the previous row.
                    Button tempBtn = go.GetComponent(typeof(Button)) as Button;
                    lastScrollViewItem++;
                    if (lastScrollViewItem == 0)
                    {
                        nav = tempBtn.navigation;
                        nav.selectOnUp = uGUIComponentsObj.guCardPurchasedToggle;
                        tempBtn.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharTogglePayter.navigation;
                        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                        uGUIComponentsObj.guCardCharTogglePayter.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleAegon.navigation;
                        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                        uGUIComponentsObj.guCardCharToggleAegon.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
                        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                        uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleWinston.navigation;
                        nav.selectOnDown = uGUIComponentsObj.guCardPurchasedToggle;
                        uGUIComponentsObj.guCardCharToggleWinston.navigation = nav;
                        nav = uGUIComponentsObj.guCardPurchasedToggle.navigation;
                        nav.selectOnDown = tempBtn;
                        uGUIComponentsObj.guCardPurchasedToggle.navigation = nav;
                        nav = uGUIComponentsObj.guCardFoundToggle.navigation;
                        nav.selectOnDown = tempBtn;
                        uGUIComponentsObj.guCardFoundToggle.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
                        nav.selectOnLeft = tempBtn;
                        uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
                        nav.selectOnLeft = tempBtn;
                        uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
                        nav.selectOnLeft = tempBtn;
                        uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
                        nav.selectOnLeft = tempBtn;
                        uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
                        nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
                        nav.selectOnLeft = tempBtn;
                        uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;
                    }
                    else
                    {
                        nav = tempBtn.navigation;
                        nav.selectOnUp = prevBtn;
                        tempBtn.navigation = nav;
                        nav = prevBtn.navigation;
                        nav.selectOnDown = tempBtn;
                        prevBtn.navigation = nav;
                    }
                    nav = tempBtn.navigation;
                    nav.selectOnDown = uGUIComponentsObj.guCardCharTogglePayter;
                    tempBtn.navigation = nav;
                    nav = tempBtn.navigation;
                    nav.selectOnLeft = uGUIComponentsObj.guCardCharToggleMisc;
                    tempBtn.navigation = nav;
                    nav = tempBtn.navigation;
                    nav.selectOnRight = uGUIComponentsObj.guCardCharToggleWeapon;
                    tempBtn.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharTogglePayter.navigation;
                    nav.selectOnUp = tempBtn;
                    uGUIComponentsObj.guCardCharTogglePayter.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleAegon.navigation;
                    nav.selectOnUp = tempBtn;
                    uGUIComponentsObj.guCardCharToggleAegon.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleRoy.navigation;
                    nav.selectOnUp = tempBtn;
                    uGUIComponentsObj.guCardCharToggleRoy.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleWinston.navigation;
                    nav.selectOnUp = tempBtn;
                    uGUIComponentsObj.guCardCharToggleWinston.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleStats.navigation;
                    nav.selectOnRight = tempBtn;
                    uGUIComponentsObj.guCardCharToggleStats.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleWeapon.navigation;
                    nav.selectOnRight = tempBtn;
                    uGUIComponentsObj.guCardCharToggleWeapon.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleArmor.navigation;
                    nav.selectOnRight = tempBtn;
                    uGUIComponentsObj.guCardCharToggleArmor.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharTogglePotions.navigation;
                    nav.selectOnRight = tempBtn;
                    uGUIComponentsObj.guCardCharTogglePotions.navigation = nav;
                    nav = uGUIComponentsObj.guCardCharToggleMisc.navigation;
                    nav.selectOnRight = tempBtn;
                    uGUIComponentsObj.guCardCharToggleMisc.navigation = nav;
                    prevBtn = tempBtn;
                    iScrollViewCount++;
                    go.SendMessage("SetItemNumber", new Vector2((float)(lastScrollViewItem), (float)(iScrollViewCount)));
                    Transform itemName = go.transform.Find("Item Icon/Item Name");
                    if ((bool)itemName)
                    {
                        // Stop ghosting from second potion on
                        Text textItemName = itemName.GetComponent(typeof(Text)) as Text;
                        if ((bool)textItemName)
                            textItemName.text = tempI.itemName;
                    }
                    // The count comes from the inventory entry's own itemCount.
                    SetItemCountUGui(go.transform, aryTempLootTable[i].itemCount);
                    // Bonus values come from the looked-up record, as in the purchased branch.
                    SetPotionBonusUGui(go.transform, tempI.itemValue, tempI.itemDuration, tempI.potionType);
                    DungeonIcon tempDI = go.GetComponent(typeof(DungeonIcon)) as DungeonIcon;
                    if ((bool)tempDI)
                    {
                        Debug.Log("adding item to DIcon: " + tempI.itemName + ", " + tempI);
                        tempDI.gItem = tempI;
                    }
                    Transform itemPrice = go.transform.Find("Price");
                    if ((bool)itemPrice)
                    {
                        Text textItemPrice = itemPrice.GetComponent(typeof(Text)) as Text;
                        if ((bool)textItemPrice)
                            textItemPrice.text = " ";
                    }
                }
            }
        }
        // Clears the guard so the next call can rebuild the list.
        bPopulatingInventory = false;
    }
}
