/*
 * Entity info for the possessed entity, which ordinary hits do not harm. Positive damage is
 * applied as zero and, during the player turn, starts a GUI event. Negative damage splits the
 * entity: it is hidden, the player object and ghost appear in its place, and the damage goes to
 * the player. Ghost and camera are then tweened to a point chosen from the cage state, with a
 * completion callback on ACDungeon.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PossessedInfo : EntityInfo
{
	public ACDungeon gACDungeon;

	public LightningCage gCage;

	public PossessedBehavior gBehavior;

	public PossessedInfo()
	{
		
	}

	public override void Awake()
	{
		GameObject gameObject = GameObject.Find("Dungeon");
		this.gACDungeon = (ACDungeon)gameObject.GetComponent(typeof(ACDungeon));
		GameObject gameObject2 = GameObject.Find("Cages");
		this.gCage = (LightningCage)gameObject2.GetComponent(typeof(LightningCage));
		this.gBehavior = (PossessedBehavior)this.GetComponent(typeof(PossessedBehavior));
		base.Awake();
	}

	public override IEnumerator WaitForASecond()
	{
		// The turn ends only after a half-second pause and once no death is pending. Merge and
		// phase cleanup happen before cycleEntity.
		yield return new WaitForSeconds(0.5f);
		while (this.gDM.bWaitForDeath)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (this.gBehavior.bJustMerged)
		{
			this.setCurrentAttackIndex(0);
			this.gDM.drawMovePath(null);
			this.gBehavior.bJustMerged = false;
		}
		if (this.gBehavior.bAdvancePhase)
		{
			this.gBehavior.AdvancePhase();
			this.gBehavior.bAdvancePhase = false;
			// An extra two-second pause follows a phase advance before the next entity's turn.
			yield return new WaitForSeconds(2f);
		}
		this.gDM.cycleEntity(true);
	}

	public override Vector2 ModifyDamage(int minDamage, int maxDamage, bool isHealing, bool isTrap, bool sourceIsEnemy)
	{
		// For non-healing amounts x is forced to 0 and the base x moves into y. For example, a
		// base result of (12, 15) becomes (0, 12), so callers that apply x deal nothing.
		return isHealing ? base.ModifyDamage(minDamage, maxDamage, isHealing, isTrap, sourceIsEnemy) : new Vector2(0f, base.ModifyDamage(minDamage, maxDamage, isHealing, isTrap, sourceIsEnemy).x);
	}

	public override void TakeDamage(int damage, bool playImpact)
	{
		if (damage < 0)
		{
			this.Split(damage, playImpact);
		}
		else
		{
			// The base handler still runs, but always with zero damage.
			base.TakeDamage(0, playImpact);
			if (this.gDM.bPlayerTurn)
			{
				GameObject evtObj = GameObject.Find("Dont Hit Aegon");
				this.gDM.myGUI.BeginEvent(evtObj);
			}
		}
	}

	public virtual void Split(int damage, bool playImpact)
	{
		// This entity is zeroed and deactivated before the player object is enabled in its place.
		this.setPosition(new Vector2(0f, 0f));
		this.setHealth(0);
		this.gameObject.SetActive(false);
		EntityInfo entityInfo = (EntityInfo)this.gACDungeon.gAegonPlayer.GetComponent(typeof(EntityInfo));
		this.gACDungeon.gAegonPlayer.transform.position = this.transform.position;
		this.gACDungeon.gAegonPlayer.transform.rotation = this.transform.rotation;
		entityInfo.setPosition(new Vector2(0f, 0f));
		// The player's health is set to 0 just before TakeDamage receives the negative damage.
		entityInfo.setHealth(0);
		this.gDM.EnableEntity(entityInfo.transform);
		this.gDM.cameraScript.AddHealthBar(entityInfo.transform, false);
		this.gDM.cameraScript.TogglePlayerHealthBars(true);
		entityInfo.TakeDamage(damage, playImpact);
		entityInfo = (EntityInfo)this.gACDungeon.gAegonGhost.GetComponent(typeof(EntityInfo));
		entityInfo.setPosition(new Vector2(0f, 0f));
		this.gACDungeon.gAegonGhost.transform.position = this.transform.position;
		this.gACDungeon.gAegonGhost.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		// The ghost is placed at this entity's position facing 180 degrees, at full health.
		entityInfo.setHealth(entityInfo.getHealthMax());
		this.gACDungeon.gAegonGhost.SetActive(true);
		this.gACDungeon.gAegonGhost.animation.Play("Got Hit");
		// Input stays blocked here. Split does not unblock it.
		this.gDM.SetBlockInput(true);
		Transform cameraTarget = this.gDM.getgCameraTarget();
		// At phase 3 or above the ghost moves to a fixed point and calls StartReanimate. With an
		// active cage it moves to the cage's trap point in 0.2 seconds and calls FinalizeSplit.
		// Otherwise it moves to another fixed point and calls FinalizeSplit. In each case the
		// camera target follows at ground height with the same duration.
		if (this.gCage.gCagePhase >= 3)
		{
			Vector3 vector = new Vector3(105f, 10f, -110f);
			iTween.MoveTo(this.gACDungeon.gAegonGhost, iTween.Hash(new object[]
			{
				"position",
				vector,
				"time",
				1f,
				"easetype",
				iTween.EaseType.linear,
				"oncomplete",
				"StartReanimate",
				"oncompletetarget",
				this.gACDungeon.gameObject
			}));
			iTween.MoveTo(cameraTarget.gameObject, iTween.Hash(new object[]
			{
				"position",
				new Vector3(vector.x, 0f, vector.z),
				"time",
				1f,
				"easetype",
				iTween.EaseType.linear
			}));
		}
		else if (this.gCage.bCageActive)
		{
			Vector3 trapPoint = this.gCage.GetTrapPoint(this.transform.position);
			iTween.MoveTo(this.gACDungeon.gAegonGhost, iTween.Hash(new object[]
			{
				"position",
				trapPoint,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear,
				"oncomplete",
				"FinalizeSplit",
				"oncompletetarget",
				this.gACDungeon.gameObject
			}));
			iTween.MoveTo(cameraTarget.gameObject, iTween.Hash(new object[]
			{
				"position",
				trapPoint,
				"time",
				0.2f,
				"easetype",
				iTween.EaseType.linear
			}));
		}
		else
		{
			iTween.MoveTo(this.gACDungeon.gAegonGhost, iTween.Hash(new object[]
			{
				"position",
				new Vector3(100f, 0f, -60f),
				"time",
				1f,
				"easetype",
				iTween.EaseType.linear,
				"oncomplete",
				"FinalizeSplit",
				"oncompletetarget",
				this.gACDungeon.gameObject
			}));
			iTween.MoveTo(cameraTarget.gameObject, iTween.Hash(new object[]
			{
				"position",
				new Vector3(100f, 0f, -60f),
				"time",
				1f,
				"easetype",
				iTween.EaseType.linear
			}));
		}
	}
}
