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
		if (this.gEntityInfo.getHealth() <= 0 || !base.gameObject.active)
		{
			if (!this.gEntityInfo.gDM.bPlayerTurn)
			{
				this.gEntityInfo.gDM.cycleEntity(true);
			}
			return null;
		}
		DungeonMaster dM = this.gEntityInfo.getDM();
		Transform tile = this.gEntityInfo.GetTile();
		if (tile == null)
		{
			return null;
		}
		Vector3 position = tile.position;
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		UnityScript.Lang.Array list2 = new UnityScript.Lang.Array();
		int num = 0;
		int length = targetList.Length;
		while (num < length)
		{
			EntityInfo entityInfo = (EntityInfo)targetList[num].GetComponent(typeof(EntityInfo));
			if (entityInfo && !entityInfo.bEntityHidden)
			{
				bool flag = false;
				int num2 = 0;
				list.Clear();
				int num3 = 0;
				int length2 = this.gSeenCurrentList.Length;
				while (num3 < length2)
				{
					list.Add(this.gSeenCurrentList[num3]);
					num3++;
				}
				num3 = 0;
				int length3 = this.gSeenCurrentList.Length;
				while (num3 < length3)
				{
					if (this.gSeenCurrentList[num3] == targetList[num])
					{
						flag = true;
						num2 = num3;
						break;
					}
					num3++;
				}
				Vector3 vector = new Vector3(base.transform.position.x, 1f, base.transform.position.z);
				Vector3 normalized = (targetList[num].position - vector).normalized;
				float num4 = Vector3.Distance(vector, targetList[num].position);
				int layerMask = 1 << 8 | 1 << 15;
				bool flag2 = true;
				bool flag3 = Physics.Raycast(vector, normalized, num4, layerMask);
				Transform tile2 = this.gEntityInfo.GetTile();
				if (tile2)
				{
					TileInfo tileInfo = (TileInfo)tile2.GetComponent(typeof(TileInfo));
					if (tileInfo)
					{
						flag2 = !tileInfo.gInitiallyVisible;
					}
				}
				if (flag3)
				{
					if (flag)
					{
						list.RemoveAt(num2);
					}
				}
				else if (!flag)
				{
					if (!flag2)
					{
						list.Push(targetList[num]);
					}
					list2.Clear();
					int num5 = 0;
					int length4 = this.gSeenPastList.Length;
					while (num5 < length4)
					{
						list2.Add(this.gSeenPastList[num5]);
						num5++;
					}
					bool flag4 = false;
					num5 = 0;
					int length5 = this.gSeenPastList.Length;
					while (num5 < length5)
					{
						if (RuntimeServices.EqualityOperator(list2[num5], targetList[num]))
						{
							flag4 = true;
							break;
						}
						num5++;
					}
					if (!flag4)
					{
						list2.Push(targetList[num]);
						if (base.GetTargetCount((Transform[])list2.ToBuiltin(typeof(Transform))) == 1 && setStop)
						{
							dM.gStopMove = true;
						}
					}
					this.gSeenPastList = (Transform[])list2.ToBuiltin(typeof(Transform));
					this.gSeenPastList = base.CullTargetList(this.gSeenPastList);
				}
				else if (flag2)
				{
					list.RemoveAt(num2);
				}
				this.gSeenCurrentList = (Transform[])list.ToBuiltin(typeof(Transform));
				this.gSeenCurrentList = base.CullTargetList(this.gSeenCurrentList);
			}
			num++;
		}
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
			dM.EnableNodeAtPosition(position, true, 1, this.gEntityInfo);
			base.SetEnemyVisibility(false);
		}
		else
		{
			if (!this.bEnemyVisible)
			{
				if (dM.bPlayerTurn)
				{
					dM.EnableNodeAtPosition(position, false, 1, this.gEntityInfo);
				}
				if (setStop)
				{
					dM.gStopMove = true;
				}
			}
			base.SetEnemyVisibility(true);
			if (this.gCurrentState != EnemyStates.Pursue && this.gCurrentState != EnemyStates.Initial)
			{
				this.gCurrentState = EnemyStates.Pursue;
			}
		}
		return base.GetTargetCount() != 0 ? base.CullTargetList() : null;
	}
}
