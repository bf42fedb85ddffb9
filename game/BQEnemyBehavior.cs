/*
 * Turn logic for a boss paired with a consort. MakeMoveFromList aims at the consort through
 * StartKiss when the consort is at or below half health. Otherwise it screams if GetWailTargets
 * counts two or more non-enemy entities in its area attack, follows a taunt if one is active, or
 * else scans for a path.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class BQEnemyBehavior: EnemyBehavior
{
	public ConsortInfo gConsort;
	
	public override void MakeMoveFromList(Transform[] targetList)
	{
		bHasTarget = false;
		targetList = CleanTargets(targetList);
		gTargetList = targetList;
		nTargetIndex = 0;
		
		if (gConsort.getHealth() <= (gConsort.getHealthMax()/2))
		{
			StartKiss();
		}
		else
		{
			int targetCount = GetWailTargets();
			Debug.Log(RuntimeServices.op_Addition("Wail Count = ", targetCount));
			if (targetCount >= 2)
			{
				// Set again because GetWailTargets leaves the index at 0.
				gEntityInfo.setCurrentAttackIndex(1);
				animation.Play("Scream");
			}
			else if (gTauntTarget && gTauntDuration > 0)
			{
				// A taunt lasts a set number of turns, and on the last one the taunter is cleared
				// after this move.
				gTauntDuration--;
				gTarget = gTauntTarget;
				if (gTauntDuration <= 0)
				{
					gTauntDuration = 0;
					gTauntTarget = null;
				}
				MoveToTarget();
			}
			else
			{
				gTarget = null;
				gPath = null;
				ScanPossiblePath();
			}
		}
	}	
	
	public virtual int GetWailTargets()
	{
		DungeonMaster DM = gEntityInfo.getDM();
		int targetCount = 0;
		// The area query reads the current attack index, so attack 1 must be selected before the
		// call.
		gEntityInfo.setCurrentAttackIndex(1);
		if (DM.GetSpecialAttackArea(gEntityInfo))
		{
			Transform[] targetsInAOE = (Transform[])DM.GetAoETiles().ToBuiltin(typeof(Transform));
			for (int tileNum = 0; tileNum < targetsInAOE.Length; tileNum++)
			{
				TileInfo tileInfo = (TileInfo)((Component)targetsInAOE[tileNum]).GetComponent(typeof(TileInfo));
				if (tileInfo)
				{
					Transform entity = tileInfo.getEntity();
					if (entity)
					{
						EntityInfo eI = (EntityInfo)entity.GetComponent(typeof(EntityInfo));
						if ((bool)eI && !eI.IsEnemy)
						{
							targetCount++;
						}
					}
				}
			}
		}
		gEntityInfo.setCurrentAttackIndex(0);
		return targetCount;
	}
	
	public virtual void StartKiss()
	{
		gEntityInfo.setCurrentAttackIndex(2);
		gEntityInfo.gDM.MakeSelection(gConsort.GetTile());
		gEntityInfo.MakeAttack(gConsort.transform, gConsort.GetTile(), 1);
	}
}
