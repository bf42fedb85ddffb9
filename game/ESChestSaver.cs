/*
 * Stores a chest's active state and its Transform through ES2, keyed by save slot and object name.
 * On Awake the component adds its GameObject to the master object's chestObjects array, sorts it,
 * and sets objectName. EasySave does not call InitInfos; it relies on the objectName that Awake
 * set. EasyLoad stops early when the IsActive entry is missing, and restores the transform only
 * when its own entry exists.
 */
using System;

[Serializable]
public class ESChestSaver : UnityEngine.MonoBehaviour
{
	public string objectName ;

	public ChestInfo chestInfo ;

	public virtual void Awake ()
	{
		var esmasterobject = UnityEngine.GameObject.Find("EasySave Master Object") ;
		if (esmasterobject)
		{
			var script = esmasterobject.GetComponent(typeof(ESMasterObject)) as ESMasterObject ;
			// The registration array grows by one, with this GameObject appended at the end before
			// sorting.
			var list = new UnityEngine.GameObject[script.chestObjects.Length + 1] ;
			var idx = 0 ;
			for (; idx < script.chestObjects.Length; idx++)
			{
				list[idx] = script.chestObjects[idx] ;
			}
			list[idx] = gameObject ;
			script.chestObjects = list ;
			script.BubbleSort(script.chestObjects) ;
		}
		InitInfos() ;
	}

	public virtual void InitInfos ()
	{
		objectName = gameObject.name ;
		chestInfo = (gameObject.GetComponent(typeof(ChestInfo)) as ChestInfo) ;
	}

	public virtual void EasySave (SaveMessage saveMessage)
	{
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
		ES2.Save(gameObject.activeInHierarchy, text + "?tag=Chest" + objectName + "IsActive") ;
		// The whole Transform component is passed to ES2 under the tTransform tag.
		ES2.Save(transform, text + "?tag=Chest" + objectName + "tTransform") ;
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
		// A chest with no saved IsActive entry is left as it is in the scene.
		if (!ES2.Exists(text + "?tag=Chest" + objectName + "IsActive"))
		{
			return ;
		}
		UnityEngine.Debug.Log("Loading Chest: " + objectName + " " + ES2.Load<bool>(text + "?tag=Chest" + objectName + "IsActive")) ;
		gameObject.SetActive(ES2.Load<bool>(text + "?tag=Chest" + objectName + "IsActive")) ;
		if (ES2.Exists(text + "?tag=Chest" + objectName + "tTransform"))
		{
			// The chest's existing Transform is passed as the target for the loaded data.
			ES2.Load<UnityEngine.Transform>(text + "?tag=Chest" + objectName + "tTransform", transform) ;
		}
		UnityEngine.Debug.Log("Chest Position: " + transform.position) ;
	}
}
