using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class BQDungeonMaster: DungeonMaster
{
	public override void CheckForGoldDrop(EntityInfo entityInfo) //No gold drops in this dungeon
	{
	}
}
