/*
 * Saves and restores one secret door's active flag and open state through Easy Save 2, using keys
 * formed as file + "?tag=SecretDoor" + object name + field name. Awake appends the door to the
 * master object's secretDoorObjects array and sorts it, in the same way as the enemy saver's
 * registration.
 */
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class ESSecretDoorSaver : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField()]
	public string objectName = default(string);
	
	[UnityEngine.SerializeField()]
	public SecretDoorInfo secretDoorInfo = (SecretDoorInfo)null;
	
	public virtual void Awake()
	{
		UnityEngine.GameObject esMasterObj = UnityEngine.GameObject.Find("EasySave Master Object");
		if (esMasterObj)
		{
			ESMasterObject esmasterObject = esMasterObj.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			// Grows the array by one and places this door in the last slot, because the copy loop
			// leaves i at the old length.
			UnityEngine.GameObject[] newSecretDoorObjects = new UnityEngine.GameObject[esmasterObject.secretDoorObjects.Length + 1];
			int i = (int)0;
			{
				for (; i < esmasterObject.secretDoorObjects.Length; i++)
				{
					newSecretDoorObjects[i] = esmasterObject.secretDoorObjects[i];
				}
			}
			newSecretDoorObjects[i] = this.gameObject;
			esmasterObject.secretDoorObjects = (UnityEngine.GameObject[])newSecretDoorObjects;
			esmasterObject.BubbleSort(esmasterObject.secretDoorObjects);
		}
		InitInfos();
	}
	
	public virtual void InitInfos()
	{
		objectName = this.gameObject.name;
		secretDoorInfo = this.gameObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
	}
	
	public virtual void EasySave(SaveMessage saveMessage)
	{
		InitInfos();
		string filepath = (string)null;
		if ((int)saveMessage.iIndex == 0)
		{
			filepath = "DTSQ_" + saveMessage.iLevelNum + ".txt";
		}
		else
		{
			if ((int)saveMessage.iIndex == 1)
			{
				filepath = "AutoEasySave.txt";
			}
			else
			{
				filepath = "UserEasySave.txt";
			}
		}
		ES2.Save<bool>(this.gameObject.activeInHierarchy, filepath + "?tag=SecretDoor" + objectName + "IsActive");
		ES2.Save<bool>(secretDoorInfo.bOpen, filepath + "?tag=SecretDoor" + objectName + "bOpen");
	}
	
	public virtual void EasyLoad(SaveMessage saveMessage)
	{
		InitInfos();
		string filepath = (string)null;
		if ((int)saveMessage.iIndex == 0)
		{
			filepath = "DTSQ_" + saveMessage.iLevelNum + ".txt";
		}
		else
		{
			if ((int)saveMessage.iIndex == 1)
			{
				filepath = "AutoEasySave.txt";
			}
			else
			{
				filepath = "UserEasySave.txt";
			}
		}
		// With no saved IsActive tag, the door is activated rather than left as it is.
		if (!ES2.Exists(filepath + "?tag=SecretDoor" + objectName + "IsActive"))
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			this.gameObject.SetActive(ES2.Load<bool>(filepath + "?tag=SecretDoor" + objectName + "IsActive"));
		}
		// Only an open state is applied: a saved false or a missing tag leaves the door unchanged,
		// so OpenDoor is the only door state change made here.
		if (ES2.Exists(filepath + "?tag=SecretDoor" + objectName + "bOpen") && ES2.Load<bool>(filepath + "?tag=SecretDoor" + objectName + "bOpen"))
		{
			secretDoorInfo.OpenDoor();
		}
	}
	
	public virtual void Main()
	{
	}
	
	public ESSecretDoorSaver()
	{
	}
}
