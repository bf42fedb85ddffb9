/*
 * Saves and restores a door's active state and the bOpen and keyID fields of DoorInfo, through
 * ES2. On Awake the component appends its GameObject to the master object's doorObjects array,
 * sorts it, and caches its name and DoorInfo. EasySave and EasyLoad each fetch these again. They
 * build tags from the slot file, "Door", the object name and the field name, and read or write all
 * three entries in the same order.
 */
using System;

[Serializable]
public class ESDoorSaver : UnityEngine.MonoBehaviour
{
	public string objectName ;

	public DoorInfo doorInfo ;

	public virtual void Awake ()
	{
		var esmasterobject = UnityEngine.GameObject.Find("EasySave Master Object") ;
		if (esmasterobject)
		{
			var script = esmasterobject.GetComponent(typeof(ESMasterObject)) as ESMasterObject ;
			// A new array one slot longer holds the existing doors plus this one, and the master
			// then sorts it.
			var list = new UnityEngine.GameObject[script.doorObjects.Length + 1] ;
			var idx = 0 ;
			for (; idx < script.doorObjects.Length; idx++)
			{
				list[idx] = script.doorObjects[idx] ;
			}
			list[idx] = gameObject ;
			script.doorObjects = list ;
			script.BubbleSort(script.doorObjects) ;
		}
		InitInfos() ;
	}

	public virtual void InitInfos ()
	{
		objectName = gameObject.name ;
		doorInfo = (gameObject.GetComponent(typeof(DoorInfo)) as DoorInfo) ;
	}

	public virtual void EasySave (SaveMessage saveMessage)
	{
		InitInfos() ;
		string text = null ;
		// An iIndex of 0 picks the per-level file, 1 picks the auto-save file, and any other value
		// picks the user save file.
		if (saveMessage.iIndex == 0)
		{
			text = "DTSQ_" + saveMessage.iLevelNum + ".txt" ;
		}
		else
		{
			if (saveMessage.iIndex == 1)
			{
				text = "AutoEasySave.txt" ;
			}
			else
			{
				text = "UserEasySave.txt" ;
			}
		}
		ES2.Save(gameObject.activeInHierarchy, text + "?tag=Door" + objectName + "IsActive") ;
		ES2.Save(doorInfo.bOpen, text + "?tag=Door" + objectName + "bOpen") ;
		ES2.Save(doorInfo.keyID, text + "?tag=Door" + objectName + "keyID") ;
	}

	public virtual void EasyLoad (SaveMessage saveMessage)
	{
		InitInfos() ;
		string text = null ;
		if (saveMessage.iIndex == 0)
		{
			text = "DTSQ_" + saveMessage.iLevelNum + ".txt" ;
		}
		else
		{
			if (saveMessage.iIndex == 1)
			{
				text = "AutoEasySave.txt" ;
			}
			else
			{
				text = "UserEasySave.txt" ;
			}
		}
		// All three entries are loaded with no ES2.Exists check, so the door state is taken as it
		// was saved.
		gameObject.SetActive(ES2.Load<bool>(text + "?tag=Door" + objectName + "IsActive")) ;
		doorInfo.bOpen = ES2.Load<bool>(text + "?tag=Door" + objectName + "bOpen") ;
		doorInfo.keyID = ES2.Load<int>(text + "?tag=Door" + objectName + "keyID") ;
	}
}
