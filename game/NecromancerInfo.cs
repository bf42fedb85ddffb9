using UnityEngine;
using System;

//
//	NecromancerInfo - more methodology for the Necromancer Boss
//
//  Handles damage immunity
//
[System.Serializable]
public class NecromancerInfo : EntityInfo {

	
	// Override modify damage for buffing
	public override Vector2 ModifyDamage(int minDamage,int maxDamage,bool isHealing,bool isTrap) {
		var dmg = base.ModifyDamage(minDamage,maxDamage,isHealing,isTrap);
		return new Vector2(0,dmg.x);
	}
	
	// Disables direct damage
	public override void TakeDamage(int damage,bool playImpact) {
	}
	
}
