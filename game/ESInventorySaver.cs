/*
 * Registers the object as the master object's single inventory and caches its DungeonInventory
 * component. Saving writes the item ID list, the count list and the gold amount under tags made of
 * "Inventory", the object name and the field name. The file is one of three, chosen by the save
 * message's iIndex. Loading leaves the inventory unchanged when the ID list tag is missing, and
 * otherwise reads all three values back.
 */
using UnityEngine;

//Attach this script to Inventory Object that your would like to save/load.
[System.Serializable]
public class ESInventorySaver : MonoBehaviour
{
	public string objectName;
	public DungeonInventory dungeonInventory;

	//Set master object and infos
	public virtual void Awake()
	{
		GameObject ESMaster = GameObject.Find("EasySave Master Object");

		if(ESMaster)
		{
			//Register this object as the master object's inventory
			ESMasterObject ESMasterComponent = ESMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			// The master holds only one inventory slot, so if several objects carry this script,
			// the one whose Awake runs last is kept.
			ESMasterComponent.inventoryObject = this.gameObject;
		}
		
		InitInfos();
	}

	//Set default infos
	public virtual void InitInfos()
	{	
		objectName = this.gameObject.name;
		dungeonInventory = this.gameObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
	}
	
	//Save inventory
	public virtual void EasySave(SaveMessage saveMessage) 
	{
		InitInfos();
		string fileName = null;
		
		//Determine file path
		if (saveMessage.iIndex == 0) {
			// Example: iIndex 0 with iLevelNum 2 saves to "DTSQ_2.txt"; iIndex 1 uses the autosave
			// file and any other value the user file.
			fileName = "DTSQ_" + saveMessage.iLevelNum + ".txt";
			
		}
		else if (saveMessage.iIndex == 1) {
			fileName = "AutoEasySave.txt";
		}
		else {
			fileName = "UserEasySave.txt";
		}

		Debug.Log("Saving Inventory...");
		
		//Save inventory infos
		ES2.Save(dungeonInventory.gInventoryIDList, fileName + "?tag=Inventory" + objectName + "gInventoryIDList");
		ES2.Save(dungeonInventory.gInventoryCountList, fileName + "?tag=Inventory" + objectName + "gInventoryCountList");
		ES2.Save(dungeonInventory.gGoldAmount, fileName + "?tag=Inventory" + objectName + "gGoldAmount");

	}
	
	//Load inventory
	public virtual void EasyLoad(SaveMessage saveMessage) 
	{
		InitInfos();
		string fileName = null;
		
		//Determine file path
		if (saveMessage.iIndex == 0) {
			fileName = "DTSQ_" + saveMessage.iLevelNum + ".txt";
			
		}
		else if (saveMessage.iIndex == 1) {
			fileName = "AutoEasySave.txt";
		}
		else {
			fileName = "UserEasySave.txt";
		}

		Debug.Log("Checking if we can load Inventory...");

		// Only the ID list tag is checked; the count list and gold entries are then loaded on the
		// assumption that they were saved alongside it.
		if(!ES2.Exists(fileName + "?tag=Inventory" + objectName + "gInventoryIDList"))
		{
			return;
		}

		Debug.Log("Loading Inventory...");

		//Load inventory infos
		dungeonInventory.gInventoryIDList = ES2.LoadArray<int>(fileName + "?tag=Inventory" + objectName + "gInventoryIDList");
		dungeonInventory.gInventoryCountList = ES2.LoadArray<int>(fileName + "?tag=Inventory" + objectName + "gInventoryCountList");
		dungeonInventory.gGoldAmount = ES2.Load<int>(fileName + "?tag=Inventory" + objectName + "gGoldAmount");

	}
}
