/*
 * Floor trap that fires only when a non-enemy entity sets it off. It clears the selection, spawns
 * the trap object at its own position aimed at that unit, and copies any non-default attack values
 * onto it. Each firing uses up one reset. Once the count drops below zero, the trap records itself
 * as deactivated this turn and disables itself.
 */
using UnityEngine;

[System.Serializable]
public class TrapInfo : DynamicInfo
{
	public	int	numTrapResets;
	
	public 	GameObject 	gTrapObject;										//> Trap Object Animation To Instantiate
	public	attackStats	overwriteTrapAttack;								//> Trap Attack
	private GameObject	gCurrentProjectile;									//> Projectile Possibility
	
	public virtual void OnDrawGizmos()
	{
		Color myRed	= Color.red;
		myRed.a 	= 0.5f;
		Gizmos.color 	= myRed;
		Gizmos.DrawWireCube(transform.position, new Vector3(4, 0.1f, 4));			// Shows Trap16 in rough terms
	}
	
	//
	//	DisarmTrap()
	public virtual void DisarmTrap()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	//
	//	SpringTrap()
	public virtual void SpringTrap(Transform targetObj)
	{
		// Verify We Are Attacking An Entity
		if( ! targetObj ) return;
		EntityInfo hitEntInfo	= targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
		// Objects without an EntityInfo, and enemies, return here, so nothing is spawned or reset
		// for them.
		if( ! hitEntInfo || hitEntInfo.IsEnemy	) return;
		
		//	Deselect All Objects When Trap Goes Off
		gDM.ClearSelection();
		
		GameObject gTrapObjectLocal	= null;
		TrapObjectInfo tInfo	= null;
		
			gTrapObjectLocal	= (GameObject)Instantiate(gTrapObject, transform.position, gTrapObject.transform.rotation);
			
			tInfo = gTrapObjectLocal.GetComponent(typeof(TrapObjectInfo)) as TrapObjectInfo;
			tInfo.targetObj		= targetObj;
			
			//	Overwrite Trap Damamges If Specified
			if(overwriteTrapAttack.damageMin != 0 || overwriteTrapAttack.damageMax != 0)
			{
				tInfo.trapAttack.damageMin	= overwriteTrapAttack.damageMin;
				tInfo.trapAttack.damageMax	= overwriteTrapAttack.damageMax;
			}
			
			//	Overwrite Trap Effects If Specified
			if(overwriteTrapAttack.statusEffect.statusType != statusEffects.NONE)
				tInfo.trapAttack.statusEffect	= overwriteTrapAttack.statusEffect;
			
			//	Overwrite Trap Attack Name If Specified
			if(overwriteTrapAttack.attackName != null && overwriteTrapAttack.attackName != string.Empty)
				tInfo.trapAttack.attackName	= overwriteTrapAttack.attackName;
		
		//	Trigger Reset Logic
		numTrapResets--;
		// Starting from 0, the first firing drops the count to -1 and disables the trap. Starting
		// from 2, it fires three times: 1, 0, then -1.
		if(numTrapResets < 0)
		{
			gDM.sDeactivatedThisTurnList.Push("Trap"+gameObject.name);
			gameObject.SetActiveRecursively(false);
		}
	}
}
