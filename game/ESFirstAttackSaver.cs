using UnityEngine;

//Attach this script to the first attack monitor to save/load.
[System.Serializable]
public class ESFirstAttackSaver : MonoBehaviour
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
	
	//Save monitor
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
		

		//Save upon whether it has been activated or not
		ES2.Save(this.gameObject.activeInHierarchy, fileName + "?tag=FirstAttackMonitor" + objectName + "IsActive");

	}
	
	//Load monitor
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

		//If this entry doesn't exist, just return
		if(!ES2.Exists(fileName + "?tag=FirstAttackMonitor" + objectName + "IsActive"))
		{
			return;
		}


		Debug.Log("Setting First Attack Monitor: " + ES2.Load<bool>(fileName + "?tag=FirstAttackMonitor" + objectName + "IsActive"));

		//Load active status and set the object accordingly
		this.gameObject.SetActive(ES2.Load<bool>(fileName + "?tag=FirstAttackMonitor" + objectName + "IsActive"));
		
	}
}
