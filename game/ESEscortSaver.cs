/*
 * Registers the escort with a master object found by name at Awake, appending it to the master's
 * escort array and passing that array to the master's BubbleSort, then caches the object's name
 * and its EntityInfo and EscortBehavior components. EasySave and EasyLoad pick one of three file
 * names from the save message's iIndex and write or read each value under a tag made of "Entity",
 * the object's name and a field name. A save and its later load therefore have to use the same
 * object name and iIndex. The previous target is stored by name, and on load it is looked up in
 * the scene by that name.
 */
using UnityEngine;

//Attach this script to Escorts that your would like to save/load.
[System.Serializable]
public class ESEscortSaver : MonoBehaviour
{
	public string objectName;
	public EntityInfo entityInfo;
	public EscortBehavior escortBehavior;

	//Set master object and infos
	public virtual void Awake()
	{
		GameObject ESMaster = GameObject.Find("EasySave Master Object");
		
		if(ESMaster)
		{
			//Add this object to master object's array and sort the array
			ESMasterObject ESMasterComponent = ESMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			// The array grows by one on each registration: the old entries are copied over and
			// this object goes in the last slot, so 3 registered escorts give a 4-slot array with
			// this one at index 3.
			GameObject[] tempArray = new GameObject[ESMasterComponent.escortObjects.Length + 1];

			int i = 0;
			for (; i < ESMasterComponent.escortObjects.Length; ++i) {
				tempArray[i] = ESMasterComponent.escortObjects[i];
			}

			tempArray[i] = this.gameObject;
			ESMasterComponent.escortObjects = tempArray;

			ESMasterComponent.BubbleSort(ESMasterComponent.escortObjects);
		}

		InitInfos();
	}

	//Set default infos
	public virtual void InitInfos()
	{	
		// Every tag includes objectName, so renaming the GameObject changes which saved entries it
		// writes and reads.
		objectName = this.gameObject.name;
		entityInfo = this.gameObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
		escortBehavior = this.gameObject.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
	}
	
	//Save Escort
	public virtual void EasySave(SaveMessage saveMessage) 
	{

		// Refreshes the cached components before their fields are read.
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


		Debug.Log("saving ESCORT " + objectName + ", active: " + this.gameObject.activeInHierarchy);
		
		//Save Escort Infos
		ES2.Save(this.gameObject.activeInHierarchy, fileName + "?tag=Entity" + objectName + "IsActive");
		// With objectName "Escort1" and the level file above, this tag is
		// "DTSQ_3.txt?tag=EntityEscort1tTransform".
		ES2.Save(this.transform, fileName + "?tag=Entity" + objectName + "tTransform");

		ES2.Save(entityInfo.gGridPos, fileName + "?tag=Entity" + objectName + "gGridPos");
		ES2.Save(entityInfo.curMovement, fileName + "?tag=Entity" + objectName + "curMovement");
		ES2.Save(entityInfo.curHealth, fileName + "?tag=Entity" + objectName + "curHealth");
		ES2.Save(entityInfo.bHasAttacked, fileName + "?tag=Entity" + objectName + "bHasAttacked");

		//Save status arrays
		ES2.Save(entityInfo.gStatusType, fileName + "?tag=Entity" + objectName + "gStatusType");
		ES2.Save(entityInfo.gStatusInfo, fileName + "?tag=Entity" + objectName + "gStatusInfo");


		// A name is written only when a target is set, which is why the load checks whether the
		// tag exists.
		if(escortBehavior.gPrevTarget)
		{
			ES2.Save(escortBehavior.gPrevTarget.name, fileName + "?tag=Entity" + objectName + "gPrevTarget");
		}

		ES2.Save(escortBehavior.bGroupMove, fileName + "?tag=Entity" + objectName + "bGroupMove");

	}
	
	//Load Escort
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


		Debug.Log("Loading data for: " + fileName + ", " + this.gameObject.name);
		
		//Load infos
		this.gameObject.SetActive(ES2.Load<bool>(fileName + "?tag=Entity" + objectName + "IsActive"));
		// This overload writes the loaded values into the existing transform rather than returning
		// a new one.
		ES2.Load<Transform>(fileName + "?tag=Entity" + objectName + "tTransform", this.transform);

		entityInfo.gGridPos = ES2.Load<Vector2>(fileName + "?tag=Entity" + objectName + "gGridPos");
		entityInfo.curMovement = ES2.Load<int>(fileName + "?tag=Entity" + objectName + "curMovement");
		entityInfo.curHealth = ES2.Load<int>(fileName + "?tag=Entity" + objectName + "curHealth");
		entityInfo.bHasAttacked = ES2.Load<bool>(fileName + "?tag=Entity" + objectName + "bHasAttacked");
		entityInfo.gStatusType = ES2.LoadArray<int>(fileName + "?tag=Entity" + objectName + "gStatusType");
		entityInfo.gStatusInfo = ES2.LoadArray<Vector3>(fileName + "?tag=Entity" + objectName + "gStatusInfo");

		// When the tag is absent, gPrevTarget keeps its current value.
		if (ES2.Exists(fileName + "?tag=Entity" + objectName + "gPrevTarget"))
		{
			Transform tempTraans = FindTarget(ES2.Load<string>(fileName + "?tag=Entity" + objectName + "gPrevTarget"));
			escortBehavior.gPrevTarget = tempTraans;
		}

		//Load Group Move Value
		escortBehavior.bGroupMove = ES2.Load<bool>(fileName + "?tag=Entity" + objectName + "bGroupMove");

	}

	//Find the saved target by its name
	public virtual Transform FindTarget(string targetName)
	{
		GameObject target = GameObject.Find(targetName);
		// Returns null when GameObject.Find finds no active object with that name.
		return target ? target.transform : null;
	}
}
