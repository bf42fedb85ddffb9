/*
 * Models a boss whose armor is worn down by acid, with gAcidCount counting hits up to 3. Below 3
 * it keeps a shield status, rejects every other status and answers any non-lethal hit with its
 * third attack; at 3 ShatterArmor swaps in a broken look and new stats, and RefreshShield drops
 * the shield for good. Update runs death cleanup once, follows paths, turns toward the target and
 * completes attacks once the animation or projectile is done. A lethal hit plays the outro event
 * and queues the level end.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;
[Serializable]
public class DKEntityInfo : EntityInfo {
	/// <summary>
	/// Template only: RefreshShield adds a fresh copy built from it and finds the old copy by
	/// matching statusID.
	/// </summary>
	public StatusEffect	DKShieldEffect;
	
	/// <summary>
	/// ApplyAcid never raises this past 3, and 3 or more means the armor is shattered; if it is
	/// already 3 when Start runs, the armor shatters at once.
	/// </summary>
	public int			gAcidCount;
	/// <summary>
	/// Counts finalized AoE attacks; once it passes 2 with no acid taken, every further AoE attack
	/// starts isntWorkingEvent again.
	/// </summary>
	public int			gThisIsntWorkingEventCount;
	
	public GameObject	isntWorkingEvent;
	public GameObject	isWorkingEvent;
	
	public GameObject	armorRemovedEvent;
	
	/// <summary>
	/// Set by every ApplyAcid call, even after shattering, and stops isntWorkingEvent from
	/// starting.
	/// </summary>
	public bool			tookAcidDamage;
	
	
	/// <summary>
	/// ShatterArmor needs this, gBrokenMesh and gDKSkinnedMesh all assigned, otherwise only the
	/// stats change.
	/// </summary>
	public Material				gBrokenMaterial;
	public Mesh					gBrokenMesh;
	public SkinnedMeshRenderer	gDKSkinnedMesh;
	
	public GameObject			gDKUnBrokenBip01;
	public SkinnedMeshRenderer	gDKBrokenSMesh;
	public GameObject			gDKBrokenBip01;
	
	
	/// <summary>
	/// Indexed by attack index, in step with GetAttackAnimString; TakeDamage always uses slot 2.
	/// </summary>
	public Animation[] gAttackImpact;
	
	
	/// <summary>
	/// Guards the death cleanup in Update so it runs only once.
	/// </summary>
	private bool bAlive = true;
	
	
	public override void  Start () {
		base.Start();
		RefreshShield();
		
		gThisIsntWorkingEventCount = 0;
		// Without shattered armor, the broken skeleton and mesh stay hidden until ShatterArmor
		// turns them on.
		if (gAcidCount >= 3) {
			ShatterArmor();
		} else {
			Debug.Log("Setting Broken Mesh to False");
			gDKBrokenBip01.gameObject.SetActive(false);
			gDKBrokenSMesh.gameObject.SetActive(false);
		}
	}
	
	public override void Update () {
		if (!gDM) {
			return;
		}
		if (gDM.gPauseGame) {
			// Animations are paused once when pause begins; the flag flips back below so they
			// resume once on unpause.
			if (runOnceWhenPaused) {
				runOnceWhenPaused = false;
				PauseAnimations();
			}
			return;
		}
		if (gDM.GetDMPaused()) {
			return;
		}
		
		UpdateOverheadParticles();
		
		if (IsMoving()) {
			float totalDistance = 0;
			if (points != null) {
				float distanceFrom = Vector3.Distance(transform.position, points[points.Length-1]);
				totalDistance = distanceFrom; 
			}
		}
		
		if (!runOnceWhenPaused) {
			runOnceWhenPaused = true;
			UnPauseAnimations();
		}
		
		
		// Cleanup waits until Die has stopped playing, and a selected dead entity is cycled away
		// before it leaves the lists.
		if (curHealth == 0) {
			if (!animation.IsPlaying("Die")) {
				if (bAlive) {	
					bAlive = false;
					Debug.Log("Disabling " + this);
					gDM.KillEntity(transform);
					
					if (gDM.GetEntity() == transform) {
						gDM.cycleEntity(true);
					}
					gDM.CleanEntityFromLists(transform);
					gDM.CheckEnemySight(true);
					gDM.CreateMoveTileCache();
		    	   	gDM.SetBlockInput(false);
				}
			}
		}
		else if (followingPath) {
		   if (gDM.bUseAltPathing)
		   {
		   		FindPoint(curpoint);
		   	   	Patrol();
		   }
		} else if (makingAttack && !facingTarget) {
			// RotateTowards runs each frame until it is within 1 degree, where it starts the
			// attack itself and sets facingTarget.
			RotateTowards(gDM.GetSelected().position);
		} else if (IsAttackAnimFinished())
		{
			bool bDetect = true;
			// A non-enemy still in InitDefend is not marked as having attacked.
			if (animation.IsPlaying("InitDefend")) {
				if (!IsEnemy) {
					bDetect = false;
				}
			}
			
			bHiddenAttack = false;
			// With a projectile in flight, completion is left to the block below.
			if (activeProjectile == null) {
			    if (bDetect) {
			    	SetAttacked();
			    }
				if (!gDM.bPlayerTurn)
				{
			   		StartCoroutine(WaitForASecond());
			   	}
			}
		}
		
		
		// Waits for both the attack animation to end and the projectile to reach its destination,
		// then finishes the attack as above.
		if (activeProjectile && !IsAttackAnimPlaying()) {
			if ((activeProjectile.GetComponent(typeof(ProjectileBehavior)) as ProjectileBehavior).DestinationReached()) {
				GameObject.DestroyImmediate(activeProjectile);
				activeProjectile = null;
				SetAttacked();
				finalizingAttack = false;
				if (!gDM.bPlayerTurn) {
			   		StartCoroutine(WaitForASecond());
			   	}
			}
		}
	}
	

	
	public override void TakeDamage(	int damage,
		bool playImpact
	) {
		if (curHealth <= 0)
			return;
			
		// Example: 5 health and 7 damage gives -2, clamped to 0, which triggers Die and the outro.
		curHealth -= damage;
		if (curHealth <= 0)
		{
			  curHealth = 0;
			  animation.Play("Die");
			  if (gDM) {
			  	gDM.KillEntity((transform.GetComponent(typeof(Transform)) as Transform));
			  	audio.volume = PlayerPrefsScript.soundVol;
			  	if (sounds.deathSound) audio.PlayOneShot(sounds.deathSound);
			  	//Wait for outro
			  	curHealth = 1;
			  	
			  	GameObject outroEvent;
			  	// Looked up by name; the queue then holds a 1 second timer followed by EndLevel.
			  	outroEvent = GameObject.Find("Death Knight Outro");
				gDM.myGUI.BeginEvent(outroEvent);
				float outroTimer;
		    	outroTimer = 1.0f;
		    	gDM.AddEventToQueue(gDM.gameObject,"SetQueueTimer",outroTimer);
		    	gDM.AddEventToQueue(gDM.gameObject,"EndLevel",null);
			  }
		}
		else {
			Debug.Log("DK took damage! gAcidCount = " + gAcidCount);
			// While armored, a hit is answered with attack 3 and its impact instead of the hit
			// reaction.
			if (gAcidCount < 3) {
				setCurrentAttackIndex(2);
				animation.Play("Attack3");
				gAttackImpact[2].Play();
			}
			else animation.CrossFade("Got Hit");
			animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
			audio.volume = PlayerPrefsScript.soundVol;
			if (sounds.gotHitSound) audio.PlayOneShot(sounds.gotHitSound);
		}
	   	
	   	// Clamps the case where negative damage heals past the maximum.
	   	if (curHealth > getHealthMax()) {
	   		curHealth = getHealthMax();
	   	}
	   	
	   	RefreshShield();
	}
	
	public override void AddStatusEffect(	StatusEffect effect,
										EntityInfo sourceScript
	) {
		//Death Knight cannot receive status other than shield while armor is on
		statusEffects effectID = effect.statusType;
		// Example: with gAcidCount 2 any non-shield status is refused; at 3 it passes on, but stun
		// and knockback are refused in every case.
		switch (effectID) {
			case statusEffects.SHIELD:
				break;
			default:
				if (gAcidCount < 3) {
					return;
				}
				break;
		}
		//Death Knight cannot receive stun and knockback
		switch (effectID) {
			case statusEffects.STUN:
				return;
			case statusEffects.KNOCKBACK:
				return;
		}
		base.AddStatusEffect(effect, sourceScript);
	}
	
	public virtual void ShatterArmor() {
		// Each call adds 18 strength again, while defense and movement are set outright.
		stats.defense = 24;
		stats.strength = stats.strength + 18;
		stats.movement = 5;
		curMovement = 5;
		// Two routes: with a separate broken mesh and skeleton, the broken skeleton is enabled and
		// takes the name Bip01 while the old one is renamed, hidden and its mesh destroyed;
		// otherwise the existing renderer simply gets the broken mesh and material.
		if (gDKSkinnedMesh && gBrokenMaterial && gBrokenMesh) {
			if (gDKBrokenSMesh && gDKBrokenBip01) {
				gDKBrokenBip01.gameObject.SetActive(true);
				gDKBrokenBip01.gameObject.name = "Bip01";
				gDKUnBrokenBip01.gameObject.name = "Bip01 Old";
				
				gDKUnBrokenBip01.gameObject.SetActive(false);
				gDKSkinnedMesh.gameObject.SetActive(false);
				
				Destroy(gDKSkinnedMesh.gameObject);
				
				
				gDKBrokenSMesh.gameObject.SetActive(true);
				
				
			} else { 
				Debug.Log("ShatterArmor()");	
				gDKSkinnedMesh.sharedMaterial = gBrokenMaterial;
				gDKSkinnedMesh.sharedMesh = gBrokenMesh;
			}
		} 
	}
	
	public virtual void RefreshShield() {
		StatusEffect existingStatus = null;
		int statusID;
		
		// Removes only the first match, and stops at once because removal shifts the later
		// indices.
		for (statusID = 0; statusID < gCurrentStatus.length; statusID++) {
			existingStatus = (StatusEffect)gCurrentStatus[statusID];
			if (existingStatus.statusID == DKShieldEffect.statusID) {
				RemoveStatusEffect(statusID);
				break;
			}
		}
		// Once shattered the shield is not re-added, so it stays gone.
		if (gAcidCount >= 3) {
			return;
		}
		StatusEffect eff = new StatusEffect(DKShieldEffect,0);
		AddStatusEffect(eff, null);

	}
	
	public virtual void ApplyAcid() {
		Debug.Log("ApplyAcid()");
		tookAcidDamage = true;
		if (gAcidCount >= 3) {
			return;
		}
		
		
		// The first acid hit starts isWorkingEvent.
		if (gAcidCount < 1) gDM.myGUI.BeginEvent(isWorkingEvent);
		
		
		// Example: hits one and two show message 94; the third reaches 3, shatters the armor,
		// shows message 93 and starts armorRemovedEvent.
		gAcidCount += 1;
		
		if (gAcidCount >= 3)
		{
			Debug.Log("ApplyAcid() - Shattered");
			ShatterArmor();
			gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 93));
			gDM.myGUI.BeginEvent(armorRemovedEvent);
		}
		else gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 94));
		RefreshShield();
	}
	
	public override void MakeAttack(	Transform targetObj,
											Transform targetTile,
											int targetDistance
	) {
		bHiddenAttack = false;
		RemoveDefendStatus();
		gDM.PrepareAttack(this.transform, targetObj);
		
		
		bMakingCharge = false;
		
		// Restores normal playback speed for the chosen attack animation.
		animation[GetAttackAnimString(getCurrentAttackIndex())].speed = 1;
		
		makingAttack = true;
		finalizingAttack = false;
		
		//Face Target
		if (targetDistance == 0) {
			// Distance 0 attacks at once; otherwise Update turns the entity first through
			// RotateTowards.
			facingTarget	= true;
		}
		else {
			facingTarget	= false;
		}
		
		attackTarget	= targetObj;
		attackTile		= targetTile;
		
		gChargeDistance	= 0;
		AttackShapes attackShape = getCurrentAttackShape();
		if (attackShape == AttackShapes.Charge) {
			gChargeDistance = targetDistance;
		}
		
		if (facingTarget) {
			
			if (attackShape == AttackShapes.Charge) {
				StartCoroutine(InitiateCharge());
			} else {
				
				EnemyBehavior EBehavior; 
				EBehavior = GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
				// With no EnemyBehavior, or a visible enemy, the attack plays; a hidden one is
				// finalized with no animation.
				if (!EBehavior || EBehavior.bEnemyVisible) {
					animation.Play(GetAttackAnimString(getCurrentAttackIndex()));
					Debug.Log("Playing attack impact = " + getCurrentAttackIndex());
					gAttackImpact[getCurrentAttackIndex()].Play();
					animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
					Debug.Log("Attacking!");
					ToggleTrailRenderers(true,getCurrentAttack().trailRenderer);
				} else {
					bHiddenAttack = true;
					FinalizeAttack();
				}
				
			}
		}
	}
	
	public override void RotateTowards(	Vector3 position ) {
	 	float tempTime = this.tempTime;
		// Y is zeroed so turning stays horizontal, and the euler reset below keeps the body
		// upright.
		Vector3 vectorToTarget = (position - transform.position);
		vectorToTarget.y = 0;
		
		// Slerp step is rotationSpeed / Time.timeScale * tempTime, repeated each call until the
		// angle drops below 1 degree.
		if (Vector3.Angle(transform.forward,vectorToTarget) >= 1) {
			transform.rotation = 
				Quaternion.Slerp(
					transform.rotation,
					Quaternion.LookRotation(vectorToTarget),
					rotationSpeed / Time.timeScale * tempTime
				);
				
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			
		} else {
			if (makingAttack) 
			{
				AttackShapes attackShape = getCurrentAttackShape();
				
				if (attackShape == AttackShapes.Charge) {
					StartCoroutine(InitiateCharge());
				} else {

					Debug.Log("Attacking!");
					animation.Play(GetAttackAnimString(getCurrentAttackIndex()));
					gAttackImpact[getCurrentAttackIndex()].Play();
					animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
					
					ToggleTrailRenderers(true,getCurrentAttack().trailRenderer);
				}
			}
			facingTarget = true;
		}
	}
	
	public override void FinalizeAoEAttack() {
		Debug.Log("DK Entity - FinalizeAOEAttack()");
		if (gDM) {
			attackStats eAttack = getCurrentAttack();
			
			if (eAttack.shakeCam) {
				gDM.ShakeCamera(1.0f);
			}
			
			if (eAttack.activateEffect ) {
			 	ManualEffect eff;
			 	eff = eAttack.activateEffect.GetComponent(typeof(ManualEffect)) as ManualEffect;
			 	// Effects with a ManualEffect component are not spawned here; others are spawned
			 	// and parented to this entity.
			 	if (!eff) {
					GameObject EFFECT = Instantiate(eAttack.activateEffect, transform.position, transform.rotation) as GameObject;
					if (EFFECT) {
						EFFECT.transform.parent = this.transform;
					}
			 	}
			}
			
			Debug.Log("DK Entity - FinalizeAOEAttack() - Calling gDM");
			gDM.FinalizeAoEAttack(eAttack, this);
			
			gThisIsntWorkingEventCount++;
			// Example: the third call makes the count 3, which is above 2, so the event starts
			// unless acid has hit.
			if (gThisIsntWorkingEventCount > 2 && !tookAcidDamage) {
				gDM.myGUI.BeginEvent(isntWorkingEvent);
			}
		}
		
		makingAttack = false;
		finalizingAttack = true;
		
		if (gDM) StartCoroutine(gDM.CheckIfAllPlayersAttacked());
	}
	
}
