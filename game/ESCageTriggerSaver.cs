/*
 * Saves and restores a cage trigger's state through ES2, keyed by save slot and object name. On
 * Awake the component adds its own GameObject to the master object's cageTriggerObjects array, has
 * the master sort that array, and then caches its name and its sibling TriggerInfo and CageTrigger
 * components. EasySave and EasyLoad both call InitInfos again and pick a file from the
 * SaveMessage. Each entry's tag joins "CageTrigger", the object name and a field name, so the save
 * and load sides must build the same tags.
 */
using System;

[Serializable]
public class ESCageTriggerSaver : UnityEngine.MonoBehaviour
{
	public string objectName ;

	public TriggerInfo triggerInfo ;

	public CageTrigger cageTrigger ;

	public virtual void Awake ()
	{
		// The master object is looked up by its exact name. If it is absent, registration is
		// skipped but InitInfos still runs.
		var esmasterobject = UnityEngine.GameObject.Find("EasySave Master Object") ;
		if (esmasterobject)
		{
			var script = esmasterobject.GetComponent(typeof(ESMasterObject)) as ESMasterObject ;
			// An array can't grow, so a new array one slot longer is built. For example, 3
			// registered triggers become 4, with this object in slot 3 until BubbleSort reorders
			// them.
			var list = new UnityEngine.GameObject[script.cageTriggerObjects.Length + 1] ;
			var idx = 0 ;
			for (; idx < script.cageTriggerObjects.Length; idx++)
			{
				list[idx] = script.cageTriggerObjects[idx] ;
			}
			list[idx] = gameObject ;
			script.cageTriggerObjects = list ;
			script.BubbleSort(script.cageTriggerObjects) ;
		}
		InitInfos() ;
	}

	public virtual void InitInfos ()
	{
		objectName = gameObject.name ;
		triggerInfo = (gameObject.GetComponent(typeof(TriggerInfo)) as TriggerInfo) ;
		cageTrigger = (gameObject.GetComponent(typeof(CageTrigger)) as CageTrigger) ;
	}

	public virtual void EasySave (SaveMessage saveMessage)
	{
		// The components are fetched again so the references belong to this GameObject before any
		// field is read.
		InitInfos() ;
		string text = null ;
		// An iIndex of 0 picks a per-level file, such as "DTSQ_3.txt" for level 3. An iIndex of 1
		// picks the auto-save file, and any other value picks the user save file.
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
		ES2.Save(gameObject.activeInHierarchy, text + "?tag=CageTrigger" + objectName + "IsActive") ;
		ES2.Save(triggerInfo.bTriggered, text + "?tag=CageTrigger" + objectName + "bTriggered") ;
		// Only the objectives' names are stored. EasyLoad matches the live objectives back against
		// these names.
		if (triggerInfo.bObjective)
		{
			var text2 = new string[triggerInfo.gObjectiveList.Length] ;
			for (var i = 0; i < triggerInfo.gObjectiveList.Length; i++)
			{
				UnityEngine.Debug.Log("Adding: " + triggerInfo.gObjectiveList[i].name + " to objective list for: " + objectName) ;
				text2[i] = triggerInfo.gObjectiveList[i].name ;
			}
			ES2.Save(text2, text + "?tag=CageTrigger" + objectName + "gObjectiveList") ;
		}
		// gEntity is stored only when it is set, and only by its name. EasyLoad finds it again
		// with GameObject.Find.
		if (cageTrigger.gEntity != null)
		{
			ES2.Save(cageTrigger.gEntity.name, text + "?tag=CageTrigger" + objectName + "gEntity") ;
		}
	}

	public virtual bool EasyLoad (SaveMessage saveMessage)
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
		// The IsActive entry works as a marker. Without it, nothing is restored and the method
		// returns false.
		if (!ES2.Exists(text + "?tag=CageTrigger" + objectName + "IsActive"))
		{
			return false ;
		}
		gameObject.SetActive(ES2.Load<bool>(text + "?tag=CageTrigger" + objectName + "IsActive")) ;
		triggerInfo.bTriggered = ES2.Load<bool>(text + "?tag=CageTrigger" + objectName + "bTriggered") ;
		// A triggered trigger hands the SaveMessage to TriggerInfo.LoadTriggeredTrigger before the
		// objective list is filtered.
		if (ES2.Load<bool>(text + "?tag=CageTrigger" + objectName + "bTriggered"))
		{
			UnityEngine.Debug.Log("Trigger: " + objectName + " is disabled, now fixing objectiveList") ;
			triggerInfo.LoadTriggeredTrigger(saveMessage) ;
		}
		if (triggerInfo.bObjective)
		{
			var list = new UnityScript.Lang.Array() ;
			var array = new UnityScript.Lang.Array() ;
			var flag = false ;
			array.Clear() ;
			for (var i = 0; i < triggerInfo.gObjectiveList.Length; i++)
			{
				array.Add(triggerInfo.gObjectiveList[i]) ;
			}
			list = new UnityScript.Lang.Array(ES2.LoadArray<string>(text + "?tag=CageTrigger" + objectName + "gObjectiveList")) ;
			// The loop walks backward so that RemoveAt(j) does not shift indices it has yet to
			// visit. Any current objective whose name is not among the saved names is dropped. For
			// example, current objectives A, B, C with saved names A, C leave A, C.
			for (var j = array.length - 1; j >= 0; j--)
			{
				flag = false ;
				for (var k = 0; k < list.length; k++)
				{
					if (object.Equals(list[k], triggerInfo.gObjectiveList[j].name))
					{
						flag = true ;
					}
				}
				if (!flag)
				{
					array.RemoveAt(j) ;
				}
			}
			// The filtered list is converted back into a GameObject array, in the original order.
			triggerInfo.gObjectiveList = (UnityEngine.GameObject[])array.ToBuiltin(typeof(UnityEngine.GameObject)) ;
		}
		if (ES2.Exists(text + "?tag=CageTrigger" + objectName + "gEntity"))
		{
			var entity = UnityEngine.GameObject.Find(ES2.Load<string>(text + "?tag=CageTrigger" + objectName + "gEntity")) ;
			// If no object with the stored name is in the scene, gEntity becomes null.
			cageTrigger.gEntity = entity ? entity.transform : null ;
		}
		return true ;
	}
}
