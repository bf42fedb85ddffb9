/*
 * Boss entity that respawns until its three water spouts are off. OnDeath starts the vortex
 * particles and blocks input. Once the Die animation ends, Update stops them and then fires the
 * final sequence, ends the level, or lifts the boss back in with iTween. OnRespawn then restores
 * the camera, input and HUD.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class BQEntityInfo : EntityInfo
{
	public GameObject VortexEmitter;
	public Camera gBansheeCam;
	public GameObject gRespawnEffect;
	public Transform[] gSpoutList;
	public TriggerInfo gFinalTrigger;
	public GameObject[] gTriggerList;
	public bool bFinalVictory;
	public GameObject isntWorkingEvent;
	private bool isntWorkingFlag;
	
	public override void Update()
	{
		if (!gDM)
			return;
		if (gDM.gPauseGame)
		{
			// runOnceWhenPaused toggles so that animations are paused or resumed once per
			// transition, not every frame.
			if (runOnceWhenPaused)
			{
				runOnceWhenPaused = false;
				PauseAnimations();
			}
			return;
		}
		if (!gDM.GetDMPaused())
		{
			UpdateOverheadParticles();
			if (!runOnceWhenPaused)
			{
				runOnceWhenPaused = true;
				UnPauseAnimations();
			}
			EnemyBehavior EB = (EnemyBehavior)GetComponent(typeof(EnemyBehavior));
			if (curHealth == 0 && EB.bEnemyVisible)
			{
				if (animation.IsPlaying("Die") && gameObject.active)
				{
					Vector3 cachedKeyTranslation = new Vector3();
					// During the last fifth of Die the body sinks at 3 units per second.
					if (animation["Die"].normalizedTime >= 0.8f)
					{
						cachedKeyTranslation = transform.TransformDirection(-Vector3.up);
						transform.Translate((cachedKeyTranslation * 3 * Time.deltaTime), Space.Self);
					}
				}
				else
				{
					gDM.EnableNodeAtPosition(GetTile().position, true, 4, null);
					Component[] componentsInChildren = VortexEmitter.GetComponentsInChildren(typeof(ParticleEmitter), true);
					ParticleEmitter particleEmitter = null;
					int itemNum = 0;
					for (itemNum = 0; itemNum < componentsInChildren.Length; itemNum++)
					{
						particleEmitter = (ParticleEmitter)componentsInChildren[itemNum];
						particleEmitter.emit = false;
					}
					// The first death with all spouts off fires the final trigger and disables the
					// other triggers, then still falls through to the respawn below. Only the next
					// death, with bFinalVictory set, ends the level.
					if (AllStreamsOff() && !bFinalVictory)
					{
						gFinalTrigger.Trigger(null, true);
						for (itemNum = 0; itemNum < gTriggerList.Length; itemNum++)
						{
							gTriggerList[itemNum].SetActiveRecursively(false);
						}
						bFinalVictory = true;
					}
					else if (bFinalVictory)
					{
						GameObject eventOBJ = GameObject.Find("Banshee Queen Outro");
						gDM.myGUI.BeginEvent(eventOBJ);
						gDM.AddEventToQueue(gDM.gameObject, "EndLevel", null);
						Debug.Log("A winner is you.");
						gDM.KillEntity(transform);
						// Cycles away from the boss if it is the current entity, before it is
						// cleaned from the lists.
						if (gDM.GetEntity() == transform)
							gDM.cycleEntity(true);
						gDM.CleanEntityFromLists(transform);
						gameObject.SetActiveRecursively(false);
						gDM.CheckEnemySight(true);
						gDM.CreateMoveTileCache();
						gDM.SetBlockInput(false);
						return;
					}
					gDM.myGUI.SetMainHUD(false, false, false);
					gDM.CreateMoveTileCache();
					gRespawnEffect.SetActiveRecursively(true);
					curHealth = getHealthMax();
					UpdateHealthBar();
					gBansheeCam.enabled = true;
					// Starts 40 units below its target point; the 3-second linear tween to y 0
					// calls OnRespawn by name when it finishes.
					transform.position = new Vector3(100f, -40f, -90f);
					transform.eulerAngles = new Vector3(0f, 180f, 0f);
					gDM.SetBlockInput(true);
					EB.SetEnemyVisibility(true);
					animation.Play("Idle01");
					iTween.MoveTo(gameObject, iTween.Hash(new object[]{"position", new Vector3(100f, 0f, -90f), "time", 3f, "easeType", iTween.EaseType.linear, "onComplete", "OnRespawn"}));
				}
			}
			else if (followingPath)
			{
				if (gDM.bUseAltPathing)
				{
					FindPoint(curpoint);
					Patrol();
				}
			}
			else if (makingAttack && !facingTarget)
			{
				RotateTowards(gDM.GetSelected().position);
			}
			else if (IsAttackAnimFinished())
			{
				bool canSetAttacked = true;
				// A non-enemy that is still playing InitDefend is not marked as attacked.
				if (animation.IsPlaying("InitDefend"))
				{
					if (!IsEnemy)
						canSetAttacked = false;
				}
				bHiddenAttack = false;
				if (activeProjectile == null)
				{
					if (canSetAttacked)
						SetAttacked();
					if (!gDM.bPlayerTurn)
						StartCoroutine_Auto(WaitForASecond());
				}
			}
			// With a projectile in flight, the attack finishes only once the animation has stopped
			// and the projectile has arrived.
			if ((bool)activeProjectile)
			{
				if (!IsAttackAnimPlaying())
				{
					ProjectileBehavior projBHV = (ProjectileBehavior)activeProjectile.GetComponent(typeof(ProjectileBehavior));
					if (projBHV.DestinationReached())
					{
						UnityEngine.Object.DestroyImmediate(activeProjectile);
						activeProjectile = null;
						SetAttacked();
						finalizingAttack = false;
						if (!gDM.bPlayerTurn)
							StartCoroutine_Auto(WaitForASecond());
					}
				}
			}
		}
	}

	public virtual void OnDeath()
	{
		// Counterpart of the emitter shutdown in Update.
		Component[] components = VortexEmitter.GetComponentsInChildren(typeof(ParticleEmitter), true);
		ParticleEmitter particleEmitter = null;
		for (int i = 0; i < components.Length; i++)
		{
			particleEmitter = (ParticleEmitter)components[i];
			particleEmitter.emit = true;
		}
		gDM.SetBlockInput(true);
	}
	
	public virtual void FireOnRespawn()
	{
		StartCoroutine(OnRespawn());
	}
	
	public virtual IEnumerator OnRespawn()
	{
		// Waits 2 seconds. The first respawn shows the event instead of restoring the HUD, and
		// later respawns restore it.
		yield return new WaitForSeconds(2f);
		if (!isntWorkingFlag)
		{
			gDM.myGUI.BeginEvent(isntWorkingEvent);
			isntWorkingFlag = true;
		}
		else
		{
			gDM.myGUI.SetMainHUD(true, true, false);
		}
		gBansheeCam.enabled = false;
		gRespawnEffect.SetActiveRecursively(false);
		// Passes the position reached by the tween to setPosition.
		setPosition(transform.position);
		gDM.SetBlockInput(false);
		gDM.bWaitForDeath = false;
		gDM.CreateMoveTileCache();
	}

	public virtual bool AllStreamsOff()
	{
		// Needs at least three spouts, and only the first three are checked.
		return (!gSpoutList[0].gameObject.active && !gSpoutList[1].gameObject.active && !gSpoutList[2].gameObject.active);
	}
}
