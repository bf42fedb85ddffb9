/*
 * At start, sets bResetOnDeath on the assigned dungeon object's DungeonMaster; dungeon must be
 * assigned.
 */
using UnityEngine;

[System.Serializable]
public class ResetOnDeathScript : MonoBehaviour {
	public GameObject dungeon;
	public virtual void  Start ( ){
		DungeonMaster dMaster = dungeon.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		dMaster.bResetOnDeath = true;
	}
	public virtual void  Main ( ){
	}
}
