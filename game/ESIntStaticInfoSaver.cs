using UnityEngine;

//Attach this script to Interactive Static Objects that your would like to save/load.
[System.Serializable]
public class ESIntStaticInfoSaver : MonoBehaviour
{
	public string objectName;
	public InteractiveStaticInfo iasInfo;
	
	//Set master object and infos
	public virtual void Awake()
	{
		GameObject ESMaster = GameObject.Find("EasySave Master Object");

		if(ESMaster)
		{
			//Add this object to master object's array and sort the array
			ESMasterObject ESMasterComponent = ESMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			GameObject[] tempArray = new GameObject[ESMasterComponent.intStaticObjects.Length + 1];
			
			int i = 0;
			for (; i < ESMasterComponent.intStaticObjects.Length; ++i) {
				tempArray[i] = ESMasterComponent.intStaticObjects[i];
			}
			
			tempArray[i] = this.gameObject;
			ESMasterComponent.intStaticObjects = tempArray;
			
			ESMasterComponent.BubbleSort(ESMasterComponent.intStaticObjects);
		}
		
		InitInfos();
	}
	
	//Set default infos
	public virtual void InitInfos()
	{	
		objectName = this.gameObject.name;
		iasInfo = this.gameObject.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
	}
	
	//Save looted status
	public virtual void EasySave(SaveMessage saveMessage) 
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


		ES2.Save(iasInfo.bLooted, fileName + "?tag=ESInfo" + objectName + "bLooted");

	}
	
	//Load looted status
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

		//Load looted status
		iasInfo.bLooted = ES2.Load<bool>(fileName + "?tag=ESInfo" + objectName + "bLooted");
	}
}
