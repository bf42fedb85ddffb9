using UnityEngine;


//Attach this script to GameObjects to be turned on/off/etc to be saved.
[System.Serializable]
public class ESIsActiveSaver : MonoBehaviour
{
	public string objectName;

	//Set master object and infos
	public virtual void Awake()
	{
		GameObject ESMaster = GameObject.Find("EasySave Master Object");

		if(ESMaster)
		{
			//Add this object to master object's array and sort the array
			ESMasterObject ESMasterComponent = ESMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			GameObject[] tempArray = new GameObject[ESMasterComponent.isActiveObjects.Length + 1];
			
			int i = 0;
			for (; i < ESMasterComponent.isActiveObjects.Length; ++i) {
				tempArray[i] = ESMasterComponent.isActiveObjects[i];
			}
			
			tempArray[i] = this.gameObject;
			ESMasterComponent.isActiveObjects = tempArray;
			
			ESMasterComponent.BubbleSort(ESMasterComponent.isActiveObjects);
		}
		
		InitInfos();
	}
	
	//Set default infos
	public virtual void InitInfos()
	{	
		objectName = this.gameObject.name;
	}
	
	//Save ISActive
	public virtual void EasySave(SaveMessage saveMessage) 
	{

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
		

		//Save isActive
		ES2.Save(this.gameObject.activeInHierarchy, fileName + "?tag=Static" + objectName + "IsActive");

	}
	
	//Load ISActive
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

		Debug.Log("ESStatic Loading data for: " + fileName + ", " + this.gameObject.name);

		//Check if the entry exists, if not, return
		if(!ES2.Exists(fileName + "?tag=Static" + objectName + "IsActive"))
		{
			return;
		}

		Debug.Log("ESStatic Found data for: " + fileName + ", " + this.gameObject.name);

		//Load isActive
		this.gameObject.SetActive(ES2.Load<bool>(fileName + "?tag=Static" + objectName + "IsActive"));
	}
}
