/*
 * Runs acid traps in which several objective triggers must each hold a living entity before the
 * linked spray triggers fire. Trigger records the entity on this trigger, counts how many triggers
 * in gObjectiveList hold an entity, and posts a localized progress message such as "(2/3)". When
 * every objective is held and the first linked trigger has not fired yet, SprayAcid runs on each
 * linked trigger. Each spray hurts the entity recorded on that linked trigger, and the last
 * DKEntityInfo hit gets ApplyAcid. bTriggered is the shared one-shot flag, and
 * DKEnemyBehavior.ResetTriggers clears it again.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AcidTrigger : TriggerInfo
{
	public Transform gEntity;

	public GameObject gAcidEffect;

	public AcidTrigger()
	{
		
	}

	public override void Trigger(Transform targetObj)
	{
		// A target whose health is zero or less returns here, before gEntity is assigned. A dead
		// entity therefore never counts as holding an objective.
		EntityInfo entityInfo = (!targetObj) ? null : ((EntityInfo)targetObj.GetComponent(typeof(EntityInfo)));
		if (entityInfo && entityInfo.getHealth() <= 0)
		{
			return;
		}
		this.gEntity = targetObj;
		// gEntity is stored even when the objective list is empty. That matters for linked
		// triggers, which have no objectives of their own and rely on gEntity when SprayAcid runs.
		if (this.gObjectiveList.Length > 0 && this.gEntity)
		{
			int i = 0;
			AcidTrigger acidTrigger = null;
			int occupiedCount = default(int);
			while (i < this.gObjectiveList.Length)
			{
				acidTrigger = (AcidTrigger)this.gObjectiveList[i].GetComponent(typeof(AcidTrigger));
				// If this trigger is listed in its own gObjectiveList, the entity just stored
				// counts here. For example, with 3 objectives and 2 held, the message reads
				// "(2/3)" and nothing sprays.
				if (acidTrigger.gEntity != null)
				{
					occupiedCount++;
				}
				i++;
			}
			if (occupiedCount != this.gObjectiveList.Length)
			{
				this.gDM.myGUI.AddMessage(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 75), " ("), occupiedCount), "/"), this.gObjectiveList.Length), ")"));
			}
			else
			{
				// Only the first linked trigger is checked. If it has already fired, an
				// already-sprayed message is shown instead of spraying again.
				if (this.gLinkedTriggers.Length > 0)
				{
					acidTrigger = (AcidTrigger)this.gLinkedTriggers[0].GetComponent(typeof(AcidTrigger));
					if (acidTrigger.bTriggered)
					{
						this.gDM.myGUI.AddMessage(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 76), " ("), occupiedCount), "/"), this.gObjectiveList.Length), ")"));
						return;
					}
				}
				this.gDM.myGUI.AddMessage(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 77), " ("), occupiedCount), "/"), this.gObjectiveList.Length), ")"));
				DKEntityInfo dKEntityInfo = null;
				int i2 = 0;
				// dKEntityInfo keeps the last non-null result, so ApplyAcid runs at most once per
				// Trigger call, even if several linked triggers hit a DKEntityInfo.
				while (i2 < this.gLinkedTriggers.Length)
				{
					acidTrigger = (AcidTrigger)this.gLinkedTriggers[i2].GetComponent(typeof(AcidTrigger));
					DKEntityInfo dKEntityInfo2 = acidTrigger.SprayAcid();
					if (dKEntityInfo2)
					{
						dKEntityInfo = dKEntityInfo2;
					}
					i2++;
				}
				if (dKEntityInfo)
				{
					dKEntityInfo.ApplyAcid();
				}
			}
		}
	}

	public virtual DKEntityInfo SprayAcid()
	{
		// Makes the spray one-shot: later calls return null without effects or damage until
		// bTriggered is cleared.
		if (this.bTriggered)
		{
			return null;
		}
		this.bTriggered = true;
		if (this.gAcidEffect)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.gAcidEffect);
			gameObject.name = "Acid";
			gameObject.transform.parent = base.transform;
			this.gDM.SnapCamera(gameObject.transform.position);
		}
		DKEntityInfo dKEntityInfo = null;
		if (this.gEntity)
		{
			EntityInfo entityInfo = (EntityInfo)this.gEntity.GetComponent(typeof(EntityInfo));
			if (this.gEntity)
			{
				dKEntityInfo = (DKEntityInfo)this.gEntity.GetComponent(typeof(DKEntityInfo));
			}
			// Normal entities roll between 20 and 25 damage, while a DKEntityInfo target takes a
			// fixed 10.
			int maxDamage = 25;
			int minDamage = 20;
			if (dKEntityInfo)
			{
				minDamage = 10;
				maxDamage = 10;
			}
			// The x component of the returned vector is the amount shown overhead, reported in the
			// hit message and passed to TakeDamage.
			Vector2 damage = entityInfo.ModifyDamage(minDamage, maxDamage, false, true);
			entityInfo.AddOverheadParticle(damage.x.ToString(), Color.red, true);
			this.gDM.myGUI.AddHitMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 78), entityInfo.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 79), Color.red, damage, false);
			entityInfo.TakeDamage((int)damage.x, false);
		}
		return dKEntityInfo;
	}
}
