using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class SDEnemyBehavior : EnemyBehavior
{
	public GameObject takeoffEffect;
	public GameObject landEffect;
	public GameObject breathEffect;
	public ParticleSystem breathEffect2;
	/// <summary>
	/// Three tiles directly in front of the dragon, filled by CreateTargetTileList;
	/// MakeMoveFromList reads every element, so that method has to run before a move is chosen.
	/// </summary>
	private TileInfo[] meleeTiles;
	/// <summary>
	/// Five rows of five tiles, stored row by row; the first row covers the same three tiles as
	/// meleeTiles plus one more on each side.
	/// </summary>
	private TileInfo[] breathTiles;
	/// <summary>
	/// Zero until the first take-off, then 1 to 3, used as attackPosition - 1 to index gLandingInfo
	/// and to pick the facing in CreateTargetTileList.
	/// </summary>
	public int attackPosition;
	public bool bAirborne;
	/// <summary>
	/// When set, the first turn with nothing in reach (or with heavy damage) is passed instead of
	/// taking off; Land sets it again.
	/// </summary>
	public bool bWaitATurn;
	public bool bMakeItRain;
	private Array gMeleeTargetList;
	private Array gBreathTargetList;
	public LandInfo[] gLandingInfo;
	
	public override void Awake()
	{
		meleeTiles = new TileInfo[3];
		breathTiles = new TileInfo[25];
		gMeleeTargetList = new Array();
		gBreathTargetList = new Array();
		attackPosition = 0;
		bAirborne = false;
		bWaitATurn = true;
		base.Awake();
	}
	
	public virtual void Start()
	{
		Debug.LogWarning(this + " Start(). bAirborne = " + bAirborne);
		// Only an airborne start uses gLandingInfo, so attackPosition must already be 1 to 3 here
		// or the index would be -1.
		if (bAirborne)
		{
			SDEntityInfo thisEntity = this.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
			this.transform.position = gLandingInfo[attackPosition - 1].position;
			this.transform.eulerAngles = gLandingInfo[attackPosition - 1].rotation;
			thisEntity.setPosition(this.transform.position);
			SetVisibility(false);
		}
	}
	 
	public override void MakeMoveFromList(Transform[] targetList)
	{
		bHasTarget = false;
		targetList = CleanTargets(targetList);
		gTargetList = targetList;
		nTargetIndex = 0;
		int index = 0;
		gMeleeTargetList.Clear();
		gBreathTargetList.Clear();
		Transform thisTile = null;
		SDEntityInfo cinfo = this.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
		// No cycleEntity call in this branch; Land and FinalizeMakeItRain each call it.
		if (bAirborne)
		{
			if (bMakeItRain)
			{
				Debug.Log("Make it rain!");
				this.animation.Play("Make It Rain");
				bMakeItRain = false;
			}
			else
			{
				Debug.Log("Land!");
				StartCoroutine(Land(cinfo));
			}
		}
		else
		{
			// Only tiles whose GetTileObject returns an object count as targets, so empty tiles
			// leave the lists shorter.
			for (index = 0; index < meleeTiles.Length; index++)
			{
				thisTile = meleeTiles[index].GetTileObject();
				if (thisTile)
					gMeleeTargetList.Push(thisTile);
			}

			for (index = 0; index < breathTiles.Length; index++)
			{
				thisTile = breathTiles[index].GetTileObject();
				if (thisTile)
					gBreathTargetList.Push(thisTile);
			}
			
			// Taking 100 or more damage forces a take-off even with targets in reach, unless
			// bWaitATurn first spends the turn.
			if ((gBreathTargetList.length == 0 && gMeleeTargetList.length == 0)
				|| cinfo.gDamageTaken >= 100)
			{
				if (bWaitATurn)
				{
					bWaitATurn = false;
					// Ends the turn at once and skips the Idle queue below.
					gEntityInfo.gDM.cycleEntity(true);
					return;
				}
				else
				{
					Debug.Log("Take to the skies!");
					if (cinfo.gDamageTaken >= 100)
						cinfo.gDamageTaken = 0;
					this.animation.Play("Take Off");
					bMakeItRain = true;
				}
			}
			else if (gBreathTargetList.length > 2
					 || (gMeleeTargetList.length == 0 && gBreathTargetList.length > 0))
			{
				Debug.Log("Breathing on " + gBreathTargetList.length + " targets!");
				this.animation.Play("Flame Breath");
			}
			else if (gMeleeTargetList.length > 0)
			{
				// Integer Random.Range excludes the upper bound, so roll is 0 or 1, an even split
				// between claw and tail.
				int roll = Random.Range(0, 2);
				if (roll == 0)
				{
					Debug.Log("Clawing " + gMeleeTargetList.length + " targets!");
					this.animation.Play("Claw");
				}
				else
				{
					Debug.Log("Tail whipping " + gMeleeTargetList.length + " targets!");
					this.animation.Play("Tail Swipe");
				}
			}
			
			// Cleared after any attack or take-off, so a later empty turn takes off without
			// passing.
			bWaitATurn = false;
			this.animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
		}

	}
	
	public virtual void CreateTargetTileList()
	{
		int rowCtr = 0;
		Vector3 pos = gEntityInfo.getPosition();
		DungeonMaster dm = gEntityInfo.gDM;
		Vector2 forward;
		Vector2 side;
		// Vector2 casts to Vector3 with z = 0, so facing moves along x and y. Positions 0 and 2
		// face +x, 1 faces -y, 3 faces +y.
		if (attackPosition == 0 || attackPosition == 2)
		{
			forward = new Vector2(1, 0);
			side = new Vector2(0, -1);
		}
		else if (attackPosition == 1)
		{
			forward = new Vector2(0, -1);
			side = new Vector2(-1, 0);
		}
		else
		{
			forward = new Vector2(0, 1);
			side = new Vector2(1, 0);
		}
		
		// Starting one tile ahead means the first breath row is the melee row.
		pos += (Vector3)forward;
		meleeTiles[0] = dm.GetTileInfoAtPosition(pos);
		meleeTiles[1] = dm.GetTileInfoAtPosition(pos + (Vector3)side);
		meleeTiles[2] = dm.GetTileInfoAtPosition(pos - (Vector3)side);
		
		rowCtr = 0;
		// Example for position (10, 5) with attackPosition 0: rows at x = 11 to 15, each taking y
		// = 5, 4, 6, 3, 7 in that order, 25 tiles in all.
		for (int index = 0; index < 5; index++)
		{
			breathTiles[rowCtr] = dm.GetTileInfoAtPosition(pos);
			breathTiles[rowCtr+1] = dm.GetTileInfoAtPosition(pos + (Vector3)side);
			breathTiles[rowCtr+2] = dm.GetTileInfoAtPosition(pos - (Vector3)side);
			breathTiles[rowCtr+3] = dm.GetTileInfoAtPosition(pos + (Vector3)(side * 2));
			breathTiles[rowCtr+4] = dm.GetTileInfoAtPosition(pos - (Vector3)(side * 2));
			pos += (Vector3)forward;
			rowCtr += 5;
		}
	}
	
	public virtual void BeginTakeOff()
	{
		if (takeoffEffect)
		{
			// Each legacy emitter fires a single burst with Emit rather than being switched on.
			Component[] emitters = takeoffEffect.GetComponentsInChildren(typeof(ParticleEmitter));
			foreach (ParticleEmitter thisEmitter in emitters)
			{
				thisEmitter.Emit();
			}
		}
		
		SDEntityInfo thisEntity = this.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
		thisEntity.WindBlast();
	}
	
	public virtual void FinalizeTakeOff()
	{
		SDEntityInfo thisEntity = this.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
		thisEntity.SetAirborne();
		int prevPos = attackPosition;
		// Repeats until the new spot differs; Range(1, 4) yields 1, 2 or 3. From the initial 0 the
		// first draw always differs.
		while (prevPos == attackPosition)
			attackPosition = Random.Range(1, 4);
		this.transform.eulerAngles = gLandingInfo[attackPosition - 1].rotation;
		// Parks the dragon at a fixed spot while it is in the air.
		this.transform.position = new Vector3(120, 0, -120);
		bAirborne = true;
		thisEntity.setPosition(this.transform.position);
	}
	
	public virtual IEnumerator BreathFire()
	{
		if (breathEffect)
		{
			Component[] emitters = breathEffect.GetComponentsInChildren(typeof(ParticleEmitter));
			ParticleEmitter thisEmitter = null;
			foreach (ParticleEmitter thisEmitter2 in emitters)
			{
				thisEmitter = thisEmitter2.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
				thisEmitter.emit = true;
			}
			// Legacy emitters stay on for 0.8 seconds; a ParticleSystem instead runs for its own
			// duration.
			yield return new WaitForSeconds(0.8f);
			foreach (ParticleEmitter thisEmitter3 in emitters)
			{
				thisEmitter = thisEmitter3.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
				thisEmitter.emit = false;
			}
		}
		else if (breathEffect2)
		{
			breathEffect2.Play();
			yield return new WaitForSeconds(breathEffect2.duration);
			breathEffect2.Stop();
		}
		// Damage is dealt only after the effect finishes, so each path, including no effect at
		// all, ends in RoastEm.
		StartCoroutine(RoastEm());
	}

	public virtual IEnumerator RoastEm()
	{
		Transform thisTarget = null;
		// Attack index 2 holds only while FinalizeAttack runs on each breath target, and is then
		// put back to 0.
		gEntityInfo.setCurrentAttackIndex(2);
		for (int index = 0; index < gBreathTargetList.length; index++)
		{
			thisTarget = gBreathTargetList[index] as Transform;
			gEntityInfo.gDM.FinalizeAttack(thisTarget);
		}
		gEntityInfo.setCurrentAttackIndex(0);
		// A one-second pause lets the attack play out before the turn passes on; ClawEm and WhipEm
		// do the same.
		yield return new WaitForSeconds(1.0f);
		gEntityInfo.gDM.cycleEntity(true);
	}
	
	public virtual IEnumerator ClawEm()
	{
		Transform thisTarget = null;
		// Claw uses index 0, the value the other attacks restore, so no reset follows.
		gEntityInfo.setCurrentAttackIndex(0);
		for (int index = 0; index < gMeleeTargetList.length; index++)
		{
			thisTarget = gMeleeTargetList[index] as Transform;
			gEntityInfo.gDM.FinalizeAttack(thisTarget);
		}
		yield return new WaitForSeconds(1.0f);
		gEntityInfo.gDM.cycleEntity(true);
	}
	
	public virtual IEnumerator WhipEm()
	{
		Transform thisTarget = null;
		gEntityInfo.setCurrentAttackIndex(1);
		for (int index = 0; index < gMeleeTargetList.length; index++)
		{
			thisTarget = gMeleeTargetList[index] as Transform;
			gEntityInfo.gDM.FinalizeAttack(thisTarget);
		}
		gEntityInfo.setCurrentAttackIndex(0);
		yield return new WaitForSeconds(1.0f);
		gEntityInfo.gDM.cycleEntity(true);
	}
	
	public virtual void FinalizeMakeItRain()
	{
		SDEntityInfo thisEntity = this.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
		bAirborne = true;
		thisEntity.setPosition(this.transform.position);
		// The turn is handed on before the dragon moves to its next landing spot.
		gEntityInfo.gDM.cycleEntity(true);
		int prevPos = attackPosition;
		// Same draw as FinalizeTakeOff: a new spot from 1 to 3 that differs from the last.
		while (prevPos == attackPosition)
			attackPosition = Random.Range(1, 4);
		
		this.transform.position = gLandingInfo[attackPosition - 1].position;
		this.transform.eulerAngles = gLandingInfo[attackPosition - 1].rotation;
		// setPosition runs a second time so the entity info matches the landing spot, not the spot
		// where the dragon was before.
		thisEntity.setPosition(this.transform.position);
	}
	
	public virtual IEnumerator Land(SDEntityInfo entityInfo)
	{
		// Cleared first, so the next MakeMoveFromList treats the dragon as grounded.
		bAirborne = false;
		entityInfo.setPosition(this.transform.position);
		entityInfo.SetLanded();
		SetVisibility(true);
		this.animation.Play("Land");
		this.animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
		
		yield return new WaitForSeconds(1.0f);
		if (landEffect)
		{
			Component[] emitters = landEffect.GetComponentsInChildren(typeof(ParticleEmitter));
			foreach (ParticleEmitter thisEmitter in emitters)
			{
				thisEmitter.Emit();
			}
		}
		// Dust and camera shake come one second in, timed after the landing animation starts.
		gEntityInfo.gDM.ShakeCamera(1.0f);
		yield return new WaitForSeconds(1.0f);
		gEntityInfo.gDM.cycleEntity(true);
		// Set after the turn passes, so the first turn after landing with nothing in reach is
		// passed rather than spent taking off again.
		bWaitATurn = true;
	}
	
	public virtual void SetVisibility(bool visible)
	{
		Component[] rendererList = null;
		Renderer thisRenderer = null;
		
		rendererList = this.GetComponentsInChildren(typeof(Renderer));
		
		foreach (Renderer thisRenderer2 in rendererList)
		{
			thisRenderer = thisRenderer2 as Renderer;
			// Renderers on objects named "HealthBar" keep their state.
			if (thisRenderer.enabled != visible && thisRenderer.gameObject.name != "HealthBar")
				thisRenderer.enabled = visible;
		}
		
		if (gEntityInfo && gEntityInfo.myCollider)
		{
			BoxCollider thisCollider = gEntityInfo.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
			if (thisCollider)
				thisCollider.size = (!visible) ? new Vector3(0.0f, 0.0f, 0.0f) : gColliderSize;
		}
	}
	
	public override void SetEnemyVisibility(bool visible)
	{
		// Only the flags change here; renderers are handled by SetVisibility. The first call
		// always sets them, because bEnemyInitiallyVisible starts false.
		if (bEnemyVisible != visible || !bEnemyInitiallyVisible)
		{
			bEnemyInitiallyVisible = true;
			bEnemyVisible = visible;
		}
	}

	public override Transform[] CheckEnemyTargets(Transform[] targetList, bool setStop)
	{
		targetList = CullTargetList(targetList);
		targetList = CleanTargets(targetList);
		if (!gEntityInfo)
			gEntityInfo = this.GetComponent(typeof(EntityInfo)) as EntityInfo;
		// A dead enemy, or one with no tile, reports no targets and leaves the seen lists as they
		// are.
		if (gEntityInfo.getHealth() <= 0)
			return null;
		DungeonMaster gDM = gEntityInfo.getDM();
		Transform thisTile = gEntityInfo.GetTile();
		if (thisTile == null)
			return null;
		Vector3 enemyPos = thisTile.position;
		
		Array tempList = new Array();
		Array pastList = new Array();
		for (int index = 0; index < targetList.Length; index++)
		{
			EntityInfo targetInfo = targetList[index].GetComponent(typeof(EntityInfo)) as EntityInfo;
			if (targetInfo && !targetInfo.bEntityHidden)
			{
				int index2 = 0;
				bool foundMatch = false;
				int foundID = 0;
				tempList.Clear();
				for (index2 = 0; index2 < gSeenCurrentList.Length; index2++)
					tempList.Add(gSeenCurrentList[index2]);
				
				for (index2 = 0; index2 < gSeenCurrentList.Length; index2++)
				{
					if (gSeenCurrentList[index2] == targetList[index])
					{
						foundMatch = true;
						foundID = index2;
						break;
					}
				}
				
				// The ray starts from the dragon's x and z at height 1.
				Vector3 enemyRot = new Vector3(this.transform.position.x, 1, this.transform.position.z);
				
				Vector3 direction = (targetList[index].position - enemyRot).normalized;
				
				float distance = Vector3.Distance(enemyRot, targetList[index].position);
				
				// Layers 8 and 15 combine to 256 | 32768 = 33024; any hit on them along the ray
				// blocks sight.
				int l1 = 1 << 8;
				int l2 = 1 << 15;
				int layerMask = l1 | l2;
				
				bool tileVisible = true;
				
				bool hitSomething = Physics.Raycast(enemyRot, direction, distance, layerMask);
				
				thisTile = gEntityInfo.GetTile();
				if (thisTile)
				{
					TileInfo tInfo = thisTile.GetComponent(typeof(TileInfo)) as TileInfo;
					if (tInfo)
						tileVisible = !tInfo.gInitiallyVisible;
				}
				
				// A blocked ray drops a target that was already seen. A clear ray to a new target
				// adds it and records it once in gSeenPastList. A clear ray to a known target
				// drops it when tileVisible holds.
				if (hitSomething)
				{
					if (foundMatch)
						tempList.RemoveAt(foundID);
				}
				else if (!foundMatch)
				{
					if (!tileVisible)
						tempList.Push(targetList[index]);
					
					//Past List
					pastList.Clear();
					for (index2 = 0; index2 < gSeenPastList.Length; index2++)
						pastList.Add(gSeenPastList[index2]);

					for (index2 = 0; index2 < gSeenPastList.Length; index2++)
					{
						if ((pastList[index2] as Transform) == targetList[index])
						{
							foundMatch = true;
							break;
						}
					}
					if (!foundMatch)
						pastList.Push(targetList[index]);
					gSeenPastList = (Transform[])pastList.ToBuiltin(typeof(Transform));
					gSeenPastList = CullTargetList(gSeenPastList);
				}
				else if (tileVisible)
					tempList.RemoveAt(foundID);
				// The current list is rebuilt after each target, so foundID always indexes a fresh
				// copy of it.
				gSeenCurrentList = (Transform[])tempList.ToBuiltin(typeof(Transform));
				gSeenCurrentList = CullTargetList(gSeenCurrentList);
			}
		}
		// Once nothing is seen, the node at the enemy's tile is enabled again, and an Initial
		// enemy becomes Patrol or Inactive depending on enemyType.
		if (GetCurrentCount() == 0)
		{
			if (gCurrentState == EnemyStates.Initial)
				gCurrentState = (enemyType != EnemyTypes.Patrol) ? EnemyStates.Inactive : EnemyStates.Patrol;
			gDM.EnableNodeAtPosition(enemyPos, true, 1, gEntityInfo);
			SetEnemyVisibility(false);
		}
		else
		{
			// The node is disabled only during the player's turn, and only when the enemy is not
			// already visible.
			if (!bEnemyVisible && gDM.bPlayerTurn)
			{
				gDM.EnableNodeAtPosition(enemyPos, false, 1, gEntityInfo);
			}
			SetEnemyVisibility(true);
			// Initial is left unchanged here, so only states other than Initial switch to Pursue.
			if (gCurrentState != EnemyStates.Pursue && gCurrentState != EnemyStates.Initial)
			{
				gCurrentState = EnemyStates.Pursue;
			}
		}
		if (GetTargetCount() != 0)
		{
			return CullTargetList();
		}
		return null;
	}

}
