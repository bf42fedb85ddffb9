/*
 * Saves and restores one enemy's state through Easy Save 2 (ES2). On Awake the enemy adds its own
 * GameObject to the enemyObjects array of the ESMasterObject on "EasySave Master Object", then
 * caches its EntityInfo, EnemyBehavior, DKEntityInfo and GhostInfo components through InitInfos.
 * EasySave and EasyLoad both refresh that cache first and pick the same file from the SaveMessage.
 * They build every key as file name + "?tag=Entity" + objectName + field name, so a value is found
 * again only while the GameObject keeps the same name. References to other objects are stored as
 * names and turned back into Transforms through FindTarget on load.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ESEnemySaver : MonoBehaviour
{
	/// <summary>
	/// Copy of the GameObject name, set in InitInfos; it is part of every save key, so two enemies
	/// with the same name write to and read from the same entries.
	/// </summary>
	public string objectName;
	public EntityInfo entityInfo;
	public EnemyBehavior enemyBehavior;
	public DKEntityInfo dkEntityInfo;
	public GhostInfo ghostInfo;
	/// <summary>
	/// Grows the master list by one: the old entries are copied into an array one slot longer and
	/// this GameObject goes in the last slot. Example: with 3 enemies registered, the new array has
	/// 4 slots and this object lands at index 3, and the whole array is then passed to BubbleSort.
	/// When no master object is found, registration is skipped but InitInfos still runs.
	/// </summary>
	public virtual void Awake()
	{
		GameObject obj = GameObject.Find("EasySave Master Object");
		if ((bool)obj)
		{
			ESMasterObject component = obj.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			GameObject[] array = new GameObject[component.enemyObjects.Length + 1];
			int i = 0;
			while (i < component.enemyObjects.Length)
			{
				array[i] = component.enemyObjects[i];
				i++;
			}
			array[i] = base.gameObject;
			component.enemyObjects = array;
			component.BubbleSort(component.enemyObjects);
		}
		InitInfos();
	}
	/// <summary>
	/// Each lookup yields null when the component is absent. EasySave and EasyLoad need entityInfo
	/// and enemyBehavior to be present; dkEntityInfo is optional when saving.
	/// </summary>
	public virtual void InitInfos()
	{
		objectName = gameObject.name;
		entityInfo = gameObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
		enemyBehavior = gameObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
		dkEntityInfo = gameObject.GetComponent(typeof(DKEntityInfo)) as DKEntityInfo;
		ghostInfo = gameObject.GetComponent(typeof(GhostInfo)) as GhostInfo;
	}
	public virtual void EasySave(SaveMessage saveMessage)
	{
		InitInfos();
		// iIndex 0 selects a per-level file, so iLevelNum 3 gives "DTSQ_3.txt". 1 selects the
		// auto-save file, and any other value selects the user save file. EasyLoad repeats this
		// choice, so the two must stay in step.
		string text = default(string);
		if (saveMessage.iIndex == 0)
		{
			text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("DTSQ_", saveMessage.iLevelNum), ".txt");
		}
		else if (saveMessage.iIndex == 1)
		{
			text = "AutoEasySave.txt";
		}
		else
		{
			text = "UserEasySave.txt";
		}
		Debug.Log(RuntimeServices.op_Addition("saving: ", objectName));
		// The active flag is written first, and EasyLoad uses its presence to decide whether
		// anything was saved for this enemy. Example key for an enemy named Enemy1 in level 3:
		// "DTSQ_3.txt?tag=EntityEnemy1IsActive".
		ES2.Save(gameObject.activeInHierarchy, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "IsActive"));
		ES2.Save(transform, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "tTransform"));
		ES2.Save(entityInfo.gGridPos, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gGridPos"));
		ES2.Save(entityInfo.curMovement, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curMovement"));
		ES2.Save(entityInfo.curHealth, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curHealth"));
		ES2.Save(entityInfo.bHasAttacked, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bHasAttacked"));
		ES2.Save(entityInfo.gStatusType, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusType"));
		ES2.Save(entityInfo.gStatusInfo, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusInfo"));
		// The state enum is stored as its int value and cast back to EnemyStates on load, so
		// reordering that enum changes what existing saves mean.
		int currentState = (int)enemyBehavior.gCurrentState;
		ES2.Save(currentState, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gCurrentState"));
		ES2.Save(enemyBehavior.gPatrolPoint, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPatrolPoint"));
		// Each list is saved as one name entry per element, with the index appended to the key,
		// and then a count. The loop stops at the first empty slot, so the count is the number of
		// leading non-null entries: for [A, B, null, C] only A and B are written and the count is
		// 2.
		int count;
		for (count = 0; count < enemyBehavior.gSeenPastList.Length; count++)
		{
			if ((bool)enemyBehavior.gSeenPastList[count])
			{
				ES2.Save(enemyBehavior.gSeenPastList[count].name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenPastList"), count));
				continue;
			}
			break;
		}
		// The count is written even when it is zero, so a later load rebuilds an empty array for
		// this list.
		ES2.Save(count, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenPastListCount"));
		for (count = 0; count < enemyBehavior.gTargetList.Length; count++)
		{
			if ((bool)enemyBehavior.gTargetList[count])
			{
				ES2.Save(enemyBehavior.gTargetList[count].name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTargetList"), count));
				continue;
			}
			break;
		}
		ES2.Save(count, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTargetListCount"));
		for (count = 0; count < enemyBehavior.gSeenCurrentList.Length; count++)
		{
			if ((bool)enemyBehavior.gSeenCurrentList[count])
			{
				ES2.Save(enemyBehavior.gSeenCurrentList[count].name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenCurrentList"), count));
				continue;
			}
			break;
		}
		ES2.Save(count, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenCurrentListCount"));
		// A single reference is saved by name only when it is set; when it is unset, this call
		// writes no entry for it.
		if ((bool)enemyBehavior.gTarget)
		{
			ES2.Save(enemyBehavior.gTarget.name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTarget"));
		}
		if ((bool)enemyBehavior.gPrevTarget)
		{
			ES2.Save(enemyBehavior.gPrevTarget.name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPrevTarget"));
		}
		ES2.Save(enemyBehavior.bEnemyVisible, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bEnemyVisible"));
		if ((bool)enemyBehavior.gTauntTarget)
		{
			ES2.Save(enemyBehavior.gTauntTarget.name, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntTarget"));
		}
		ES2.Save(enemyBehavior.gTauntDuration, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntDuration"));
		// Only enemies that carry a DKEntityInfo write gAcidCount.
		if ((bool)dkEntityInfo)
		{
			Debug.Log("Saving gAcidCount");
			ES2.Save(dkEntityInfo.gAcidCount, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gAcidCount"));
		}
	}
	/// <summary>
	/// Returns false without changing the object when this enemy has no IsActive entry in the
	/// chosen file. Otherwise it restores each field whose key exists, leaves fields without a key
	/// at their current values, and returns true.
	/// </summary>
	public virtual bool EasyLoad(SaveMessage saveMessage)
	{
		InitInfos();
		string text = default(string);
		if (saveMessage.iIndex == 0)
		{
			text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("DTSQ_", saveMessage.iLevelNum), ".txt");
		}
		else if (saveMessage.iIndex == 1)
		{
			text = "AutoEasySave.txt";
		}
		else
		{
			text = "UserEasySave.txt";
		}
		if (!ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "IsActive")))
		{
			return false;
		}
		// Activation is restored first; after that, each entry is read only when ES2.Exists
		// reports it.
		gameObject.SetActive(ES2.Load<bool>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "IsActive")));
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "tTransform")))
		{
			// This overload writes the saved data into the existing Transform instead of returning
			// a new one.
			ES2.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "tTransform"), transform);
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gGridPos")))
		{
			entityInfo.gGridPos = ES2.Load<Vector2>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gGridPos"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curMovement")))
		{
			entityInfo.curMovement = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curMovement"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curHealth")))
		{
			entityInfo.curHealth = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "curHealth"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bHasAttacked")))
		{
			entityInfo.bHasAttacked = ES2.Load<bool>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bHasAttacked"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusType")))
		{
			entityInfo.gStatusType = ES2.LoadArray<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusType"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusInfo")))
		{
			entityInfo.gStatusInfo = ES2.LoadArray<Vector3>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gStatusInfo"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gCurrentState")))
		{
			enemyBehavior.gCurrentState = (EnemyStates)ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gCurrentState"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPatrolPoint")))
		{
			enemyBehavior.gPatrolPoint = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPatrolPoint"));
		}
		// One UnityScript Array is reused for the three lists and cleared between them. Each list
		// is rebuilt in saved order from its count and its indexed name entries, then converted to
		// a Transform[].
		Transform loadedTransform = null;
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		int savedCount = default(int);
		int index;
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenPastListCount")))
		{
			savedCount = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenPastListCount"));
			for (index = 0; index < savedCount; index++)
			{
				// FindTarget returns null when no object with the saved name is found, and that
				// null is still added, so the rebuilt array keeps the saved length.
				loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenPastList"), index)));
				list.Add(loadedTransform);
			}
			enemyBehavior.gSeenPastList = (Transform[])list.ToBuiltin(typeof(Transform));
		}
		// Without this Clear the next list would also hold the previous list's targets.
		list.Clear();
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTargetListCount")))
		{
			savedCount = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTargetListCount"));
			for (index = 0; index < savedCount; index++)
			{
				loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTargetList"), index)));
				list.Add(loadedTransform);
			}
			enemyBehavior.gTargetList = (Transform[])list.ToBuiltin(typeof(Transform));
		}
		list.Clear();
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenCurrentListCount")))
		{
			savedCount = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenCurrentListCount"));
			for (index = 0; index < savedCount; index++)
			{
				loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gSeenCurrentList"), index)));
				list.Add(loadedTransform);
			}
			enemyBehavior.gSeenCurrentList = (Transform[])list.ToBuiltin(typeof(Transform));
		}
		// gTarget, gPrevTarget and gTauntTarget are each resolved from their saved name; a name
		// that no longer matches an object gives null.
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTarget")))
		{
			loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTarget")));
			enemyBehavior.gTarget = loadedTransform;
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPrevTarget")))
		{
			loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gPrevTarget")));
			enemyBehavior.gPrevTarget = loadedTransform;
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bEnemyVisible")))
		{
			enemyBehavior.bEnemyVisible = ES2.Load<bool>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "bEnemyVisible"));
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntTarget")))
		{
			loadedTransform = FindTarget(ES2.Load<string>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntTarget")));
			enemyBehavior.gTauntTarget = loadedTransform;
		}
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntDuration")))
		{
			enemyBehavior.gTauntDuration = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gTauntDuration"));
		}
		// gAcidCount is written into dkEntityInfo whenever the key exists, so this entry is
		// expected only for enemies that have that component, which is the only case in which
		// EasySave writes it.
		if (ES2.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gAcidCount")))
		{
			Debug.Log("Loading gAcidCount");
			dkEntityInfo.gAcidCount = ES2.Load<int>(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, "?tag=Entity"), objectName), "gAcidCount"));
		}
		return true;
	}
	/// <summary>
	/// Looks the name up with GameObject.Find, which searches active objects only, so an inactive
	/// or renamed target resolves to null.
	/// </summary>
	public virtual Transform FindTarget(string targetName)
	{
		GameObject target = GameObject.Find(targetName);
		return (bool)target ? target.transform : null;
	}
	public virtual void Main()
	{
	}
}
