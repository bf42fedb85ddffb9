/*
 * Hands out spawn tiles for one arena spawner from fixed index tables. GetSpawnTile picks a tile
 * set according to the batch's group and ranged flag. It records the group that took the first set
 * in rangedGroup so the next batch uses the other set, then marks the chosen tile in tileUsed.
 * Both fields persist across calls.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ArenaSpawner : MonoBehaviour
{
	public Transform[] tileList;
	public Vector3 spawnRotation;
	/// <summary>
	/// Allocated on first use to match the length of tileList.
	/// </summary>
	private bool[] tileUsed;
	private int rangedGroup = -1;
	
	public virtual void OnDrawGizmos()
	{
		Color col = Color.green;
		col.a = 0.5f;
		Gizmos.color = col;
		// Editor marker drawn as a flat 4 by 4 half-transparent green box.
		Gizmos.DrawWireCube(transform.position, new Vector3(4, 0.1f, 4));
	}	
	
	public virtual void Awake() {}

	public virtual Transform GetSpawnTile(bool ranged, int groupID, int groupSize)
	{
		if (tileUsed == null || tileUsed.Length == 0)
		{
			tileUsed = new bool[tileList.Length];
		}
		
		int tileIndex = -1;
		
		// A ranged group 1 takes indices 5 to 9, or 3 and 6 to 8 on other layouts. A filler batch
		// takes them unless rangedGroup is 1, which is set when a ranged leader took them.
		if ((groupID == 1 && ranged) || (groupID != 1 && rangedGroup != 1))
		{
			rangedGroup = groupID;
			// In each chain the first free index wins, and the last option is returned without a
			// check; for example, 10 tiles and size 2 give 6, then 7.
			if (tileList.Length == 10)
			{
				if (groupSize == 1)
					tileIndex = 5;
				else if (groupSize == 2)
					tileIndex = (!tileUsed[6] ? 6 : 7);
				else if (groupSize == 3)
					tileIndex = (!tileUsed[5] ? 5 : (!tileUsed[8] ? 8 : 9));
				else if (groupSize == 4)
					tileIndex = (!tileUsed[6] ? 6 : (!tileUsed[7] ? 7 : (!tileUsed[8] ? 8 : 9)));
				else if (groupSize == 5)
					tileIndex = (!tileUsed[5] ? 5 : (!tileUsed[6] ? 6 : (!tileUsed[7] ? 7 : (!tileUsed[8] ? 8 : 9))));
			}
			else if (groupSize == 1)
				tileIndex = 8;
			else if (groupSize == 2)
				tileIndex = (!tileUsed[7] ? 7 : 6);
			else if (groupSize == 3)
				tileIndex = (!tileUsed[8] ? 8 : (!tileUsed[7] ? 7 : 6));
			else if (groupSize == 4)
				tileIndex = (!tileUsed[8] ? 8 : (!tileUsed[7] ? 7 : (!tileUsed[6] ? 6 : 3)));
		}
		else if (tileList.Length == 10)
		{
			if (groupSize == 1)
				tileIndex = 0;
			else if (groupSize == 2)
				tileIndex = (!tileUsed[1] ? 1 : 2);
			else if (groupSize == 3)
				tileIndex = (!tileUsed[0] ? 0 : (!tileUsed[3] ? 3 : 4));
			else if (groupSize == 4)
				tileIndex = (!tileUsed[1] ? 1 : (!tileUsed[2] ? 2 : (!tileUsed[3] ? 3 : 4)));
			else if (groupSize == 5)
				tileIndex = (!tileUsed[0] ? 0 : (!tileUsed[1] ? 1 : (!tileUsed[2] ? 2 : (!tileUsed[3] ? 3 : 4))));
		}
		else if (groupSize == 1)
			tileIndex = 0;
		else if (groupSize == 2)
			tileIndex = (!tileUsed[1] ? 1 : 2);
		else if (groupSize == 3)
			tileIndex = (!tileUsed[0] ? 0 : (!tileUsed[1] ? 1 : 2));
		else if (groupSize == 4)
			tileIndex = (!tileUsed[1] ? 1 : (!tileUsed[2] ? 2 : (!tileUsed[4] ? 4 : 5)));
		else if (groupSize == 5)
			tileIndex = (!tileUsed[0] ? 0 : (!tileUsed[1] ? 1 : (!tileUsed[2] ? 2 : (!tileUsed[4] ? 4 : 5))));
		
		// Sizes with no entry, such as 5 in the first set on non-10 layouts, leave -1 and return
		// null.
		if (tileIndex >= 0)
		{
			tileUsed[tileIndex] = true;
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Index = ", tileIndex), ", tile = "), tileList[tileIndex]));
			return tileList[tileIndex];
		}
		return null;
	}
}
