/*
 * Collects spawned transforms and hands them to the DungeonMaster. SpawnHelper objects add
 * themselves through AddSpawnedEntity. FinalizeSpawn then parents each one under the Monsters
 * child and enables it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SpawnManager : MonoBehaviour
{
	/// <summary>
	/// Initialised in the field so that registrations work even before this Awake runs.
	/// </summary>
	public UnityScript.Lang.Array spawnList = new UnityScript.Lang.Array();
	public DungeonMaster gDM;
	public Dungeon gDungeon;
	public Transform gSpawnParent;
	
	public virtual void Awake()
	{
		GameObject DungeonGAME_OBJ = GameObject.Find("Dungeon");
		gDM = (DungeonMaster)DungeonGAME_OBJ.GetComponent(typeof(DungeonMaster));
		gDungeon = (Dungeon)DungeonGAME_OBJ.GetComponent(typeof(Dungeon));
		gSpawnParent = transform.Find("Monsters");
	}
	
	public virtual void FinalizeSpawn()
	{
		Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SpawnManager ", this), " starting!"));
		
		Transform trans = null;
		// The flag stays set for the whole batch and is cleared only after every entity is
		// enabled.
		gDM.bInitialSetup = true;
		
		for (int i = 0; i < spawnList.length; i++)
		{
			object obj = spawnList[i];
			if (!(obj is Transform))
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			trans = (Transform)obj;
			trans.parent = gSpawnParent;
			gDM.EnableEntity(trans);
		}
		gDM.bInitialSetup = false;
	}
	
	public virtual void AddSpawnedEntity(Transform entity)
	{
		spawnList.Push(entity);
	}
}
