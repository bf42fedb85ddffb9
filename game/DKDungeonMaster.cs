/*
 * Dungeon master variant whose gold-drop check does nothing and whose trigger path test returns
 * the path unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class DKDungeonMaster : DungeonMaster
{
	public DKDungeonMaster()
	{
	}

	public override void CheckForGoldDrop(EntityInfo entityInfo)
	{
	}

	public override UnityScript.Lang.Array TestPathForTriggers(UnityScript.Lang.Array inArray)
	{
		return inArray;
	}
}
