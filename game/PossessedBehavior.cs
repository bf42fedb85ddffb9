/*
 * Enemy behavior for the possessed entity, linked to a lightning cage and the dungeon master found
 * by object name. Every move starts by deactivating the cage. Right after a merge it plays a staff
 * slam instead of moving, and PossessedInfo later clears that merged flag. Target checking
 * ray-casts toward each visible target and updates the currently-seen and ever-seen lists. Those
 * lists decide state changes, node blocking, visibility and whether the dungeon master stops
 * movement.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PossessedBehavior : EnemyBehavior
{
	private LightningCage gCage;

	private DungeonMaster gDM;

	public bool bJustMerged;

	public bool bAdvancePhase;

	public PossessedBehavior()
	{
		
	}

	public override void Awake()
	{
		// Objects named "Cages" and "Dungeon" must exist in the scene before this Awake runs.
		GameObject gameObject = GameObject.Find("Cages");
		this.gCage = (LightningCage)gameObject.GetComponent(typeof(LightningCage));
		GameObject gameObject2 = GameObject.Find("Dungeon");
		this.gDM = (DungeonMaster)gameObject2.GetComponent(typeof(DungeonMaster));
		base.Awake();
	}

	public virtual void AdvancePhase()
	{
		this.gCage.AdvancePhase();
	}

	public override void MakeMoveFromList(Transform[] targetList)
	{
		this.gCage.Deactivate();
		// While bJustMerged is set, attack index 1 is used, the move path is cleared and no base
		// move logic runs.
		if (this.bJustMerged)
		{
			this.gEntityInfo.setCurrentAttackIndex(1);
			this.gDM.drawMovePath(null);
			base.animation.Play("SlamStaff");
			base.animation.PlayQueued("Idle01");
		}
		else
		{
			base.MakeMoveFromList(targetList);
		}
	}

	public override void SetTargetAbility(EntityInfo targetInfo, bool chanceCheck)
	{
		// Rerolling every 1 leaves 0, 2 or 3, each equally likely. The roll happens on every call,
		// but the index is applied only while bAbilitySelected is false.
		int num = UnityEngine.Random.Range(0, 4);
		while (num == 1)
		{
			num = UnityEngine.Random.Range(0, 4);
		}
		if (!this.bAbilitySelected)
		{
			this.bAbilitySelected = true;
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("Selected attack ", num));
			this.gEntityInfo.setCurrentAttackIndex(num);
		}
	}

	public override Transform[] CheckEnemyTargets(Transform[] targetList, bool setStop)
	{
		targetList = base.CullTargetList(targetList);
		targetList = base.CleanTargets(targetList);
		if (!this.gEntityInfo)
		{
			this.gEntityInfo = (EntityInfo)this.GetComponent(typeof(EntityInfo));
		}
		// A dead or inactive entity sees nothing. Outside the player turn it hands the turn on
		// before returning null.
		if (this.gEntityInfo.getHealth() <= 0 || !base.gameObject.active)
		{
			if (!this.gEntityInfo.gDM.bPlayerTurn)
			{
				this.gEntityInfo.gDM.cycleEntity(true);
			}
			return null;
		}
		DungeonMaster dm = this.gEntityInfo.getDM();
		Transform myHomeTile = this.gEntityInfo.GetTile();
		if (myHomeTile == null)
		{
			return null;
		}
		Vector3 enemyPos = myHomeTile.position;
		// The working lists start as copies of the stored arrays and are written back after each
		// target, so each target sees the previous target's updates.
		UnityScript.Lang.Array newSeenCurrentList = new UnityScript.Lang.Array();
		UnityScript.Lang.Array newSeenPastList = new UnityScript.Lang.Array();
		int i = 0;
		int length = targetList.Length;
		while (i < length)
		{
			EntityInfo targetInfo = (EntityInfo)targetList[i].GetComponent(typeof(EntityInfo));
			if (targetInfo && !targetInfo.bEntityHidden)
			{
				bool seen = false;
				int indexSeen = 0;
				newSeenCurrentList.Clear();
				int j = 0;
				int length2 = this.gSeenCurrentList.Length;
				while (j < length2)
				{
					newSeenCurrentList.Add(this.gSeenCurrentList[j]);
					j++;
				}
				j = 0;
				int length3 = this.gSeenCurrentList.Length;
				while (j < length3)
				{
					if (this.gSeenCurrentList[j] == targetList[i])
					{
						seen = true;
						indexSeen = j;
						break;
					}
					j++;
				}
				Vector3 enemySeePos = new Vector3(base.transform.position.x, 1f, base.transform.position.z);
				Vector3 enemyToTarget = (targetList[i].position - enemySeePos).normalized;
				float maxRayDist = Vector3.Distance(enemySeePos, targetList[i].position);
				// The ray is tested only against layers 8 and 15, from the entity's horizontal
				// position at height 1 up to the target's distance.
				int layerMask = 1 << 8 | 1 << 15;
				bool hittingBlockingLayer = true;
				bool hittingSomething = Physics.Raycast(enemySeePos, enemyToTarget, maxRayDist, layerMask);
				Transform enemyTile = this.gEntityInfo.GetTile();
				if (enemyTile)
				{
					TileInfo tileInfo = (TileInfo)enemyTile.GetComponent(typeof(TileInfo));
					if (tileInfo)
					{
						// hittingBlockingLayer is true when this entity's tile was not initially
						// visible. It stays true if there is no tile or TileInfo.
						hittingBlockingLayer = !tileInfo.gInitiallyVisible;
					}
				}
				// A blocked ray drops a seen target from the current list. A clear ray to an
				// unseen target adds it to the current list only if hittingBlockingLayer is false,
				// and records it in the past list. A clear ray to an already-seen target removes
				// it when hittingBlockingLayer is true.
				if (hittingSomething)
				{
					if (seen)
					{
						newSeenCurrentList.RemoveAt(indexSeen);
					}
				}
				else if (!seen)
				{
					if (!hittingBlockingLayer)
					{
						newSeenCurrentList.Push(targetList[i]);
					}
					newSeenPastList.Clear();
					int k = 0;
					int length4 = this.gSeenPastList.Length;
					while (k < length4)
					{
						newSeenPastList.Add(this.gSeenPastList[k]);
						k++;
					}
					bool inPastList = false;
					k = 0;
					int length5 = this.gSeenPastList.Length;
					while (k < length5)
					{
						if (RuntimeServices.EqualityOperator(newSeenPastList[k], targetList[i]))
						{
							inPastList = true;
							break;
						}
						k++;
					}
					if (!inPastList)
					{
						newSeenPastList.Push(targetList[i]);
						// A count of 1 means this is the first target ever recorded, so movement
						// is stopped only on the first sighting.
						if (base.GetTargetCount((Transform[])newSeenPastList.ToBuiltin(typeof(Transform))) == 1 && setStop)
						{
							dm.gStopMove = true;
						}
					}
					this.gSeenPastList = (Transform[])newSeenPastList.ToBuiltin(typeof(Transform));
					this.gSeenPastList = base.CullTargetList(this.gSeenPastList);
				}
				else if (hittingBlockingLayer)
				{
					newSeenCurrentList.RemoveAt(indexSeen);
				}
				this.gSeenCurrentList = (Transform[])newSeenCurrentList.ToBuiltin(typeof(Transform));
				this.gSeenCurrentList = base.CullTargetList(this.gSeenCurrentList);
			}
			i++;
		}
		// With no current targets, an Initial enemy becomes Inactive, or Patrol if it is a patrol
		// type. Its node is then enabled and it is hidden.
		if (base.GetCurrentCount() == 0)
		{
			if (this.gCurrentState == EnemyStates.Initial)
			{
				if (this.enemyType != EnemyTypes.Patrol)
				{
					this.gCurrentState = EnemyStates.Inactive;
				}
				else
				{
					this.gCurrentState = EnemyStates.Patrol;
				}
			}
			dm.EnableNodeAtPosition(enemyPos, true, 1, this.gEntityInfo);
			base.SetEnemyVisibility(false);
		}
		else
		{
			// Becoming visible stops movement, and during the player turn its node is disabled. An
			// enemy that stays visible repeats neither step.
			if (!this.bEnemyVisible)
			{
				if (dm.bPlayerTurn)
				{
					dm.EnableNodeAtPosition(enemyPos, false, 1, this.gEntityInfo);
				}
				if (setStop)
				{
					dm.gStopMove = true;
				}
			}
			base.SetEnemyVisibility(true);
			if (this.gCurrentState != EnemyStates.Pursue && this.gCurrentState != EnemyStates.Initial)
			{
				this.gCurrentState = EnemyStates.Pursue;
			}
		}
		// Returns null when no targets remain, so callers must handle a null array.
		return base.GetTargetCount() != 0 ? base.CullTargetList() : null;
	}
}
