/*
 * Saves and restores a destructable object's active state and the durability held in
 * DestructableInfo, through ES2. On Awake the component registers its GameObject in the master
 * object's destructableObjects array, sorts it, and caches its name and component. Both EasySave
 * and EasyLoad fetch these again and build tags from the slot file, "Destructable", the object
 * name and the field name. EasyLoad reads both entries with no existence check.
 */
using System;

[Serializable]
public class ESDestructableSaver : UnityEngine.MonoBehaviour
{
	public string objectName ;

	public DestructableInfo destructableInfo ;

	public virtual void Awake ()
	{
		var esmasterobject = UnityEngine.GameObject.Find("EasySave Master Object") ;
		if (esmasterobject)
		{
			var script = esmasterobject.GetComponent(typeof(ESMasterObject)) as ESMasterObject ;
			// The array is copied into one that is one slot longer, with this GameObject appended,
			// and then sorted.
			var list = new UnityEngine.GameObject[script.destructableObjects.Length + 1] ;
			var idx = 0 ;
			for (; idx < script.destructableObjects.Length; idx++)
			{
				list[idx] = script.destructableObjects[idx] ;
			}
			list[idx] = gameObject ;
			script.destructableObjects = list ;
			script.BubbleSort(script.destructableObjects) ;
		}
		InitInfos() ;
	}

	public virtual void InitInfos ()
	{
		objectName = gameObject.name ;
		destructableInfo = (gameObject.GetComponent(typeof(DestructableInfo)) as DestructableInfo) ;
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
		ES2.Save(gameObject.activeInHierarchy, text + "?tag=Destructable" + objectName + "IsActive") ;
		ES2.Save(destructableInfo.durability, text + "?tag=Destructable" + objectName + "durability") ;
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
		// The active state is applied first, then durability is assigned as an int.
		gameObject.SetActive(ES2.Load<bool>(text + "?tag=Destructable" + objectName + "IsActive")) ;
		destructableInfo.durability = ES2.Load<int>(text + "?tag=Destructable" + objectName + "durability") ;
	}
}
