/*
 * Adds up the XP value of every enemy EntityInfo under this object and logs the total. It also
 * logs each PlayerInfo's current XP and its equipped weapon and armor IDs. The work runs in Start,
 * in the editor too, unless xpCalculated is already true.
 */
using UnityEngine;

// Calculates maximum XP available in a level

[System.Serializable]
[ExecuteInEditMode]
public class CalcLevelXP : MonoBehaviour
{
	bool xpCalculated;
	public int xpAmount;
	
	public virtual void Start() { 		
		if(!xpCalculated) {
			xpAmount = 0;
			// GetComponentsInChildren also searches this object itself, and entities that are not
			// enemies add nothing to the total.
			Component[] comps = GetComponentsInChildren( typeof(EntityInfo));
			for( var index = 0; index < comps.Length; ++index) {
				if( ((EntityInfo)comps[index]).IsEnemy) {
					xpAmount += ((EntityInfo)comps[index]).XPValue;				
				}
			}
			
			Component[] comps2 = GetComponentsInChildren( typeof(PlayerInfo));
			for( var index2 = 0; index2 < comps2.Length; ++index2) {
				// Takes the EntityInfo on the same object as the PlayerInfo, only to get a name
				// for the log line.
				EntityInfo eInfo = (EntityInfo)((Component)((PlayerInfo)comps2[index2]).GetComponent( typeof(EntityInfo))) as EntityInfo;
				Debug.LogWarning(eInfo.stats.entityName + " has " + ((PlayerInfo)comps2[index2]).gCurrentXP + "xp. WeaponID = " + ((PlayerInfo)comps2[index2]).gEquippedWeaponID + ", ArmorID = " + ((PlayerInfo)comps2[index2]).gEquippedArmorID);
			}
			
			
			Debug.LogWarning("This level contains a maximum xp value of " + xpAmount);
		}
	}
}
