/*
 * Enemy behavior tied to the acid traps. On Awake it collects up to nine AcidTriggers that have no
 * objectives. At the start of each move it re-arms them and counts non-enemy entities inside its
 * second attack's area. With two or more it plays that attack; otherwise it moves toward a taunt
 * target or scans for a path.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DKEnemyBehavior : EnemyBehavior
{
	public AcidTrigger[] gTriggerList;

	public DKEnemyBehavior()
	{
		
	}

	public override void Awake()
	{
		// The trigger list is filled before the base Awake runs.
		this.GetTriggerList();
		base.Awake();
	}

	public virtual void GetTriggerList()
	{
		GameObject gameObject = GameObject.Find("Dungeon/Triggers");
		// The array is fixed at nine slots. Extra qualifying triggers are dropped, and unused
		// slots stay null, which ResetTriggers skips.
		this.gTriggerList = new AcidTrigger[9];
		if (gameObject)
		{
			Component[] componentsInChildren = gameObject.transform.GetComponentsInChildren(typeof(AcidTrigger));
			int num = 0;
			int i = 0;
			int length = componentsInChildren.Length;
			while (i < length)
			{
				// Only triggers with an empty gObjectiveList are kept, so the triggers that hold
				// objectives are never re-armed here.
				if (((AcidTrigger)componentsInChildren[i]).gObjectiveList.Length == 0 && num < this.gTriggerList.Length)
				{
					this.gTriggerList[num] = (AcidTrigger)componentsInChildren[i];
					num++;
				}
				i++;
			}
		}
	}

	public virtual void ResetTriggers()
	{
		int i = 0;
		int length = this.gTriggerList.Length;
		while (i < length)
		{
			if (this.gTriggerList[i])
			{
				this.gTriggerList[i].bTriggered = false;
			}
			i++;
		}
	}

	public override void MakeMoveFromList(Transform[] targetList)
	{
		this.bHasTarget = false;
		this.gTargetList = targetList;
		this.nTargetIndex = 0;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("In DKEnemyBehavior.  Setting attack index. bHasAttacked = ", this.gEntityInfo.bHasAttacked));
		this.gEntityInfo.setCurrentAttackIndex(0);
		// Clearing bTriggered on every move lets each linked trigger spray again in a later round.
		this.ResetTriggers();
		int massacreTargets = this.GetMassacreTargets();
		// For example, two player entities inside the second attack's area trigger Attack2
		// followed by Idle01, and no path is scanned.
		if (massacreTargets >= 2)
		{
			this.gEntityInfo.setCurrentAttackIndex(1);
			base.animation.Play("Attack2");
			base.animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
			this.gEntityInfo.ToggleTrailRenderers(true, this.gEntityInfo.getCurrentAttack().trailRenderer);
		}
		else if (this.gTauntTarget && this.gTauntDuration > 0)
		{
			// A taunt is used once: the target is taken and then both the taunt target and its
			// duration are cleared.
			this.gTarget = this.gTauntTarget;
			this.gTauntDuration = 0;
			this.gTauntTarget = null;
			base.MoveToTarget();
		}
		else
		{
			this.gTarget = null;
			this.gPath = null;
			base.ScanPossiblePath();
		}
	}

	public virtual int GetMassacreTargets()
	{
		DungeonMaster dM = this.gEntityInfo.getDM();
		int num = 0;
		// The index is switched to 1 so that GetSpecialAttackArea measures the second attack's
		// area. It is set back to 0 before returning, so the caller always sees index 0.
		this.gEntityInfo.setCurrentAttackIndex(1);
		if (dM.GetSpecialAttackArea(this.gEntityInfo))
		{
			Transform[] array = (Transform[])dM.GetAoETiles().ToBuiltin(typeof(Transform));
			int i = 0;
			int length = array.Length;
			while (i < length)
			{
				TileInfo tileInfo = (TileInfo)array[i].GetComponent(typeof(TileInfo));
				if (tileInfo)
				{
					Transform entity = tileInfo.getEntity();
					if (entity)
					{
						EntityInfo entityInfo = (EntityInfo)entity.GetComponent(typeof(EntityInfo));
						if (entityInfo && !entityInfo.IsEnemy)
						{
							num++;
						}
					}
				}
				i++;
			}
		}
		this.gEntityInfo.setCurrentAttackIndex(0);
		return num;
	}
}
