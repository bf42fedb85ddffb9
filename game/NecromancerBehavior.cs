using UnityEngine;
using System;
using System.Collections;

//
//	NecromancerBehavior - the main piece of the Necromancer Boss
//
//  Manages teleporting across a large distance
//
[System.Serializable]
public class NecromancerBehavior : EnemyBehavior {

	private GameObject gCloud;
	private DungeonMaster gDM;
	
	public override void Awake () {
		base.Awake();
		var mGO = GameObject.Find("Dungeon");
		gDM = mGO.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		
		gCloud = GameObject.Find("NinjaCloud");
	}
	
	// Function to move ninja from target to target
	// Testing feature
	public override void MoveToTarget () {
		StartCoroutine(TeleportToTarget());
	}
	
	//
	// Teleport Head Place Here
	//
	public virtual IEnumerator TeleportToTarget () {
		if (!gTarget || (enemyType == EnemyTypes.Guard && bCurTargetBlocked)) {
			gTarget = enemyHome;
		}
		
		var targetInfo = gTarget.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
		
		bHasTarget = true;
		gPrevTarget = gTarget;
		SetTargetAbility(gTarget.GetComponent(typeof(EntityInfo)) as EntityInfo,true);
		
		if (gPath != null) {
			var yroot =  gPath[gPath.Length-2];	// the tile before the target's, which ends the path
			yroot.y = 0;
			var finalPos = transform.position;
			finalPos.y = 0;
			if (yroot != finalPos) {
				//
				// Screw it, let's do our thing
				//
				// Wait and Hold
				yield return new WaitForSeconds(0.5f);
		
				Renderer worldRenderer;
				ParticleRenderer particleRenderer;
				
				var rComponents = gameObject.GetComponentsInChildren(typeof(Renderer),true);
				
				for(int q=0;q<rComponents.Length;q++)
				{
					worldRenderer = rComponents[q] as Renderer;
					particleRenderer = worldRenderer.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
					if (!particleRenderer) worldRenderer.enabled = false;
				}
				
				// Poof Away
				ParticleEmitter emit;
				var pComponents = gCloud.GetComponentsInChildren(typeof(ParticleEmitter),true);
				for(int p=0;p<pComponents.Length;p++)
				{
					emit = pComponents[p] as ParticleEmitter;
					emit.Emit();
				}
		
				// Wait and Hold
				yield return new WaitForSeconds(0.5f);
		
				gDM.ClearMovePath();
				gDM.EnableNodeAtPosition(finalPos,true,4,gEntityInfo);
				transform.position = yroot;
				gEntityInfo.setPosition(transform.position);
		
				// Poof Back
				pComponents = gCloud.GetComponentsInChildren(typeof(ParticleEmitter),true);
				for(int p=0;p<pComponents.Length;p++)
				{
					emit = pComponents[p] as ParticleEmitter;
					emit.Emit();
				}
				
				// Let Everything Catch up
				gDM.SnapCamera(yroot,0.5f);
				
				// Wait and Hold
				yield return new WaitForSeconds(0.5f);
		
				for(int q=0;q<rComponents.Length;q++)
				{
					worldRenderer = rComponents[q] as Renderer;
					// Leave the Health Bar Alone
					if (worldRenderer.gameObject.name != "HealthBar") worldRenderer.enabled = true;
				}
				
				// Wait and Hold
				yield return new WaitForSeconds(0.5f);
				targetInfo.OnObjectSelected(true);	// then strike from there, as a walk up to the target does
			} else {
				// Target is closest or guard is in place;
				// Just Attack to say HI
				targetInfo.OnObjectSelected(true);
			}
			
		}
	}
	
}
