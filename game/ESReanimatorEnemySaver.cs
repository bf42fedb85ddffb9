/*
 * Records one reanimator enemy's activity, transform, grid and combat stats, and AI state to an
 * Easy Save 2 file, and restores them onto the same object. On Awake the component appends its
 * GameObject to the enemyObjects array of the ESMasterObject found by name, then calls that
 * object's BubbleSort on the array. EasySave and EasyLoad pick the same file from the SaveMessage
 * and build each key as file + "?tag=Reanimator" + object name + field name, so the two methods
 * must agree on these strings. References to other objects are stored by name and turned back into
 * Transforms through FindTarget when loading.
 */
using System;

[System.Serializable]
public class ESReanimatorEnemySaver : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set from the GameObject's name by InitInfos; it is part of every save key, so two objects
	/// with the same name read and write the same tags.
	/// </summary>
	[UnityEngine.SerializeField()]
	public string objectName = default(string);
	
	[UnityEngine.SerializeField()]
	public EntityInfo entityInfo = (EntityInfo)null;
	
	[UnityEngine.SerializeField()]
	public EnemyBehavior enemyBehavior = (EnemyBehavior)null;
	
	/// <summary>
	/// Registers with the master saver only when one is in the scene; without it, only the cached
	/// name and references are filled.
	/// </summary>
	public virtual void Awake()
	{
		UnityEngine.GameObject esMasterObj = UnityEngine.GameObject.Find("EasySave Master Object");
		if (esMasterObj)
		{
			ESMasterObject esmasterObject = esMasterObj.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			// Arrays cannot grow, so a copy one slot longer is made: with 3 registered enemies the
			// new array has 4 slots and this object lands at index 3.
			UnityEngine.GameObject[] newEnemyObjects = new UnityEngine.GameObject[esmasterObject.enemyObjects.Length + 1];
			int i = (int)0;
			{
				for (; i < esmasterObject.enemyObjects.Length; i++)
				{
					newEnemyObjects[i] = esmasterObject.enemyObjects[i];
				}
			}
			// After the loop, i equals the old length, which is the free last slot.
			newEnemyObjects[i] = this.gameObject;
			esmasterObject.enemyObjects = (UnityEngine.GameObject[])newEnemyObjects;
			// The sort runs after each registration, on the array just assigned back to the master
			// object.
			esmasterObject.BubbleSort(esmasterObject.enemyObjects);
		}
		InitInfos();
	}
	
	/// <summary>
	/// Called again at the start of EasySave and EasyLoad, so the name and component references
	/// reflect the object at that moment and not only at Awake.
	/// </summary>
	public virtual void InitInfos()
	{
		objectName = this.gameObject.name;
		entityInfo = this.gameObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
		enemyBehavior = this.gameObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
	}
	
	public virtual void EasySave(SaveMessage saveMessage)
	{
		InitInfos();
		string filepath = (string)null;
		// iIndex 0 selects a per-level file (iLevelNum 2 gives DTSQ_2.txt), 1 selects the
		// auto-save file, and any other value selects the user file.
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
		UnityEngine.Debug.Log("saving: " + objectName);
		// Example key: with objectName Orc and level 2 this writes
		// DTSQ_2.txt?tag=ReanimatorOrcIsActive; EasyLoad checks this tag first to decide whether
		// any data exists.
		ES2.Save<bool>(this.gameObject.activeInHierarchy, filepath + "?tag=Reanimator" + objectName + "IsActive");
		ES2.Save<UnityEngine.Transform>(this.transform, filepath + "?tag=Reanimator" + objectName + "tTransform");
		ES2.Save<UnityEngine.Vector2>(entityInfo.gGridPos, filepath + "?tag=Reanimator" + objectName + "gGridPos");
		ES2.Save<int>(entityInfo.curMovement, filepath + "?tag=Reanimator" + objectName + "curMovement");
		ES2.Save<int>(entityInfo.curHealth, filepath + "?tag=Reanimator" + objectName + "curHealth");
		ES2.Save<bool>(entityInfo.bHasAttacked, filepath + "?tag=Reanimator" + objectName + "bHasAttacked");
		ES2.Save<int>(entityInfo.gStatusType, filepath + "?tag=Reanimator" + objectName + "gStatusType");
		ES2.Save<UnityEngine.Vector3>(entityInfo.gStatusInfo, filepath + "?tag=Reanimator" + objectName + "gStatusInfo");
		// The state enum is stored as its int value and cast back to EnemyStates on load.
		int currentState = (int)enemyBehavior.gCurrentState;
		ES2.Save<int>(currentState, filepath + "?tag=Reanimator" + objectName + "gCurrentState");
		ES2.Save<int>(enemyBehavior.gPatrolPoint, filepath + "?tag=Reanimator" + objectName + "gPatrolPoint");
		{
			int i = (int)0;
			// Entries are saved from index 0 up to the first null or the end of the array, and the
			// count written after the loop is the number saved. For example, [A, B, null, C] saves
			// A and B with count 2, and C is not stored.
			for (; i < enemyBehavior.gSeenPastList.Length; i++)
			{
				if (enemyBehavior.gSeenPastList[i])
				{
					ES2.Save<string>(enemyBehavior.gSeenPastList[i].name, filepath + "?tag=Reanimator" + objectName + "gSeenPastList" + i);
				}
				else
				{
					break;
				}
			}
			ES2.Save<int>(i, filepath + "?tag=Reanimator" + objectName + "gSeenPastListCount");
		}
		{
			int i = (int)0;
			for (; i < enemyBehavior.gTargetList.Length; i++)
			{
				if (enemyBehavior.gTargetList[i])
				{
					ES2.Save<string>(enemyBehavior.gTargetList[i].name, filepath + "?tag=Reanimator" + objectName + "gTargetList" + i);
				}
				else
				{
					break;
				}
			}
			ES2.Save<int>(i, filepath + "?tag=Reanimator" + objectName + "gTargetListCount");
		}
		{
			int i = (int)0;
			for (; i < enemyBehavior.gSeenCurrentList.Length; i++)
			{
				if (enemyBehavior.gSeenCurrentList[i])
				{
					ES2.Save<string>(enemyBehavior.gSeenCurrentList[i].name, filepath + "?tag=Reanimator" + objectName + "gSeenCurrentList" + i);
				}
				else
				{
					break;
				}
			}
			ES2.Save<int>(i, filepath + "?tag=Reanimator" + objectName + "gSeenCurrentListCount");
		}
		// Single references are written only when set; on load each field is assigned only when
		// its tag exists.
		if (enemyBehavior.gTarget)
		{
			ES2.Save<string>(enemyBehavior.gTarget.name, filepath + "?tag=Reanimator" + objectName + "gTarget");
		}
		if (enemyBehavior.gPrevTarget)
		{
			ES2.Save<string>(enemyBehavior.gPrevTarget.name, filepath + "?tag=Reanimator" + objectName + "gPrevTarget");
		}
		ES2.Save<bool>(enemyBehavior.bEnemyVisible, filepath + "?tag=Reanimator" + objectName + "bEnemyVisible");
		if (enemyBehavior.gTauntTarget)
		{
			ES2.Save<string>(enemyBehavior.gTauntTarget.name, filepath + "?tag=Reanimator" + objectName + "gTauntTarget");
		}
		ES2.Save<int>(enemyBehavior.gTauntDuration, filepath + "?tag=Reanimator" + objectName + "gTauntDuration");
	}
	
	/// <summary>
	/// Returns false without changing the object when no IsActive tag exists for this name,
	/// treating that as no saved data. Otherwise it restores each field whose tag exists and
	/// returns true.
	/// </summary>
	public virtual bool EasyLoad(SaveMessage saveMessage)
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
		UnityEngine.Debug.Log("Loading data for: " + filepath + ", " + this.gameObject.name);
		if (!ES2.Exists(filepath + "?tag=Reanimator" + objectName + "IsActive"))
		{
			return false;
		}
		// Activation is restored before any of the other fields.
		this.gameObject.SetActive(ES2.Load<bool>(filepath + "?tag=Reanimator" + objectName + "IsActive"));
		UnityEngine.Debug.Log("loading active: " + this.gameObject.activeInHierarchy);
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "tTransform"))
		{
			// This overload loads into the existing Transform instead of returning a new one.
			ES2.Load<UnityEngine.Transform>(filepath + "?tag=Reanimator" + objectName + "tTransform", this.transform);
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gGridPos"))
		{
			entityInfo.gGridPos = ES2.Load<UnityEngine.Vector2>(filepath + "?tag=Reanimator" + objectName + "gGridPos");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "curMovement"))
		{
			entityInfo.curMovement = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "curMovement");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "curHealth"))
		{
			entityInfo.curHealth = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "curHealth");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "bHasAttacked"))
		{
			entityInfo.bHasAttacked = ES2.Load<bool>(filepath + "?tag=Reanimator" + objectName + "bHasAttacked");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gStatusType"))
		{
			entityInfo.gStatusType = ES2.LoadArray<int>(filepath + "?tag=Reanimator" + objectName + "gStatusType");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gStatusInfo"))
		{
			entityInfo.gStatusInfo = ES2.LoadArray<UnityEngine.Vector3>(filepath + "?tag=Reanimator" + objectName + "gStatusInfo");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gCurrentState"))
		{
			enemyBehavior.gCurrentState = (EnemyStates)ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gCurrentState");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gPatrolPoint"))
		{
			enemyBehavior.gPatrolPoint = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gPatrolPoint");
		}
		UnityEngine.Transform transformLoad = (UnityEngine.Transform)null;
		// One buffer is reused for all three lists and cleared between them. Each list is replaced
		// only when its count tag exists.
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		int count = (int)0;
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gSeenPastListCount"))
		{
			count = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gSeenPastListCount");
			for (int i = (int)0; i < count; i++)
			{
				// A name that no longer resolves yields null, which is still added, so the rebuilt
				// list keeps the saved count.
				transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gSeenPastList" + i));
				array.Add(transformLoad);
			}
			enemyBehavior.gSeenPastList = (UnityEngine.Transform[])array.ToBuiltin(typeof(UnityEngine.Transform));
		}
		array.Clear();
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gTargetListCount"))
		{
			count = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gTargetListCount");
			for (int i = (int)0; i < count; i++)
			{
				transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gTargetList" + i));
				array.Add(transformLoad);
			}
			enemyBehavior.gTargetList = (UnityEngine.Transform[])array.ToBuiltin(typeof(UnityEngine.Transform));
		}
		array.Clear();
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gSeenCurrentListCount"))
		{
			count = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gSeenCurrentListCount");
			for (int i = (int)0; i < count; i++)
			{
				transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gSeenCurrentList" + i));
				array.Add(transformLoad);
			}
			enemyBehavior.gSeenCurrentList = (UnityEngine.Transform[])array.ToBuiltin(typeof(UnityEngine.Transform));
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gTarget"))
		{
			transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gTarget"));
			enemyBehavior.gTarget = transformLoad;
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gPrevTarget"))
		{
			transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gPrevTarget"));
			enemyBehavior.gPrevTarget = transformLoad;
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "bEnemyVisible"))
		{
			enemyBehavior.bEnemyVisible = ES2.Load<bool>(filepath + "?tag=Reanimator" + objectName + "bEnemyVisible");
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gTauntTarget"))
		{
			transformLoad = FindTarget(ES2.Load<string>(filepath + "?tag=Reanimator" + objectName + "gTauntTarget"));
			enemyBehavior.gTauntTarget = transformLoad;
		}
		if (ES2.Exists(filepath + "?tag=Reanimator" + objectName + "gTauntDuration"))
		{
			enemyBehavior.gTauntDuration = ES2.Load<int>(filepath + "?tag=Reanimator" + objectName + "gTauntDuration");
		}
		return true;
	}
	
	/// <summary>
	/// Resolves a saved name through GameObject.Find, which searches active objects by name, and
	/// returns null when none matches.
	/// </summary>
	public virtual UnityEngine.Transform FindTarget(string targetName)
	{
		UnityEngine.GameObject target = UnityEngine.GameObject.Find(targetName);
		return target ? target.transform : (UnityEngine.Transform)null;
	}
	
	public virtual void Main()
	{
	}
	
	public ESReanimatorEnemySaver()
	{
	}
}
