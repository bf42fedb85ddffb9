/*
 * Runs one enemy's turn-based AI: deciding which player targets it can see, showing or hiding
 * itself to match, and moving along a patrol route or toward a chosen target. CheckEnemyTargets
 * keeps two shared lists: gSeenCurrentList holds targets in line of sight now, and gSeenPastList
 * holds every target sighted so far. Those lists drive gCurrentState and visibility. On a move,
 * MakeMoveFromList fills gTargetList, and ScanPossiblePath and TestPossiblePath then alternate,
 * one target per round via nTargetIndex, keeping the best gPath and gTarget. When all targets are
 * tested, a hidden enemy walks silently and a visible one calls MoveToTarget.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class EnemyBehavior : MonoBehaviour
{
	public EnemyTypes enemyType = EnemyTypes.Basic;
	public EnemyTarget enemyTarget = EnemyTarget.Closest;
	public Transform enemyHome;
	public Transform[] enemyPatrol;
	public Transform enemyGuard;
	/// <summary>
	/// Used only for Guard enemies; a path end counts as in range up to enemyRoamRange + 1 tiles
	/// from enemyGuard.
	/// </summary>
	public int enemyRoamRange;
	
	protected EntityInfo gEntityInfo;
	/// <summary>
	/// Leaves Initial only when no target is visible, becoming Patrol or Inactive. From Patrol or
	/// Inactive it becomes Pursue once any target is in sight.
	/// </summary>
	public EnemyStates gCurrentState = EnemyStates.Initial;
	/// <summary>
	/// Non-null patrol points in inspector order, followed by enemyHome, so each loop of the route
	/// passes home.
	/// </summary>
	private Transform[] gPatrolList;
	[HideInInspector()]
	public int gPatrolPoint = 0;
	public Transform[] gTargetList;
	public Transform[] gSeenPastList;
	public Transform[] gSeenCurrentList;
	
	[HideInInspector()]
	public Transform	gTarget;
	[HideInInspector()]
	public Transform	gPrevTarget;
	/// <summary>
	/// Best path found so far during a target scan; TestClosestTarget and TestWeakestTarget compare
	/// each new candidate against it.
	/// </summary>
	protected Vector3[] gPath;
	/// <summary>
	/// Index into gTargetList of the target whose path is being tested; TestPossiblePath advances
	/// it.
	/// </summary>
	protected int		nTargetIndex=0;
	/// <summary>
	/// Collider size saved in Awake, so SetEnemyVisibility can restore it after shrinking the
	/// collider to zero while hidden.
	/// </summary>
	protected Vector3 gColliderSize;
	[HideInInspector()]
	public bool 		bEnemyVisible = false;
	/// <summary>
	/// While false, the next SetEnemyVisibility call applies its changes even if bEnemyVisible
	/// already matches.
	/// </summary>
	public bool 		bEnemyInitiallyVisible = false;
	/// <summary>
	/// True when the path in gPath was reported as blocked; a Guard with a blocked target goes home
	/// instead.
	/// </summary>
	protected bool		bCurTargetBlocked = false;
	
	public Transform	gTauntTarget;
	/// <summary>
	/// Counts down by one per MakeMoveFromList call while a taunt target is set.
	/// </summary>
	public int			gTauntDuration=0;
	
	protected bool		bHasTarget = false;
	/// <summary>
	/// Once a chance-checked attack choice is made for this move, SetTargetAbility neither resets
	/// to attack 0 nor rolls again.
	/// </summary>
	protected bool		bAbilitySelected = false;
	
	/// <summary>
	/// Patrol enemies get white wire spheres of radius 3 at each patrol point and at home; Guard
	/// enemies get a yellow one at the guard point.
	/// </summary>
	public virtual void OnDrawGizmosSelected() {
		var color = Color.white;
		
		if (enemyType == EnemyTypes.Patrol)
		{
			color.a = 0.8f;
			Gizmos.color = color;
			for (int i = 0; i < enemyPatrol.Length; i++)
			{
				if (enemyPatrol[i])
				{
					Gizmos.DrawWireSphere(enemyPatrol[i].position, 3);
				}
			}
			if (enemyHome) 
			{
				Gizmos.DrawWireSphere(enemyHome.position, 3);
			}
		}
		else if (enemyType == EnemyTypes.Guard)
		{
			if (enemyGuard)
			{
				color = Color.yellow;
				color.a = 0.8f;
				Gizmos.color = color;
				Gizmos.DrawWireSphere(enemyGuard.position, 3);
			}	
		}
	}
	
	public virtual void Awake(){
		gEntityInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
		DungeonMaster dm = gEntityInfo.getDM();
		int maxTargets = 4;
		if (dm && dm.bEscortMission) maxTargets++;
		// The seen lists start as this many null slots; CheckEnemyTargets appends after them and
		// culls the nulls.
		gTargetList = new Transform[maxTargets];
		gSeenPastList = new Transform[maxTargets];
		gSeenCurrentList = new Transform[maxTargets];
		gEntityInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
		gEntityInfo.AllocateStatusArrays();
		// Falls back to a child named "Collider" when no collider object is assigned.
		if (gEntityInfo && !gEntityInfo.myCollider)
			gEntityInfo.myCollider = transform.Find("Collider").gameObject;
		if (gEntityInfo && gEntityInfo.myCollider) {
			BoxCollider collider = gEntityInfo.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
			if (collider) {
				gColliderSize = collider.size;
			}
		}
		var testList = new Array();
		for (int i = 0; i < enemyPatrol.Length; i++) {
			if (enemyPatrol[i]) testList.Push(enemyPatrol[i]);
		}
		// Home is appended even when patrol points are set, making it the last stop of every loop.
		testList.Push(enemyHome);
		gPatrolList = testList.ToBuiltin(typeof(Transform)) as Transform[];
		
  	}
	
	public virtual Transform[] CheckEnemyTargets(Transform[] targetList, bool setStop) {
		//check for any destroyed targets
		targetList = CullTargetList(targetList);
		targetList = CleanTargets(targetList);
		
		if (!gEntityInfo) gEntityInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
		// Dead or inactive enemies see nothing and return null without touching the lists.
		if (gEntityInfo.getHealth() <= 0 || !gameObject.active) return null;
		DungeonMaster dm;
		Transform myHomeTile;
		
		dm = gEntityInfo.getDM();
		myHomeTile = gEntityInfo.GetTile();
		if (myHomeTile == null) return null;
		// The home tile's position, used to enable or disable this enemy's pathfinding node.
		Vector3 enemyPos = myHomeTile.position;
		
		var newSeenCurrentList = new Array();
		var newSeenPastList = new Array();
		for (int i = 0; i < targetList.Length; i++) {
			
			EntityInfo targetInfo = targetList[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			// Hidden targets are skipped entirely, so they are neither added to nor removed from
			// either seen list.
			if (targetInfo && !targetInfo.bEntityHidden) {
				int j;
				var seen = false;
				var indexSeen = 0;
				newSeenCurrentList.Clear();
				for (j = 0; j < gSeenCurrentList.Length; j++) newSeenCurrentList.Add(gSeenCurrentList[j]);
				for (j = 0; j < gSeenCurrentList.Length; j++) {
					if (gSeenCurrentList[j] == targetList[i]) {
						seen = true;
						indexSeen = j;
						break;
					}
				}
				// The sight ray starts at height 1 above the enemy's own x and z.
				Vector3 enemySeePos = new Vector3(transform.position.x, 1f, transform.position.z);
				Vector3 enemyToTarget = (targetList[i].position - enemySeePos).normalized;
				float maxRayDist = Vector3.Distance(enemySeePos, targetList[i].position);
				int blockPlayerLayer = 1 << 8;
				int blockLayer = 1 << 15;
				// Only colliders on layers 8 and 15 can block the sight ray.
				int mask = blockPlayerLayer | blockLayer;
				bool hittingBlockingLayer = true;
				
				bool hittingSomething = Physics.Raycast(enemySeePos, enemyToTarget, maxRayDist, mask);
				Transform enemyTile = gEntityInfo.GetTile();
				if (enemyTile) {
					TileInfo ti = enemyTile.GetComponent(typeof(TileInfo)) as TileInfo;
					// Despite its name, this flag is true when the enemy's own tile is not
					// initially visible, or when that tile has no TileInfo.
					if (ti) hittingBlockingLayer = !ti.gInitiallyVisible;
				}
				if (hittingSomething) {
					
					if (seen) {
						newSeenCurrentList.RemoveAt(indexSeen);
					} 
					
				} else {
					if (!seen) { //add to current list
						// A target enters the current list only when the enemy stands on an
						// initially visible tile; it still enters the past list either way.
						if (!hittingBlockingLayer)
							newSeenCurrentList.Push(targetList[i]);
					
					
						//if already in seen past list, don't add it
						newSeenPastList.Clear();
						for (j = 0; j < gSeenPastList.Length; j++) newSeenPastList.Add(gSeenPastList[j]);
						for (j = 0; j < gSeenPastList.Length; j++) {
							if ((Transform)newSeenPastList[j] == targetList[i]) {
								seen = true;
								break;
							}
						}
						if (!seen) {
							newSeenPastList.Push(targetList[i]);
							// Example: the past list starts as four nulls; pushing A gives five
							// entries with one non-null, so this is a first sighting and movement
							// may be stopped.
							if (GetTargetCount(newSeenPastList.ToBuiltin(typeof(Transform)) as Transform[]) == 1)
								if (setStop) dm.gStopMove = true;
						}
						gSeenPastList = newSeenPastList.ToBuiltin(typeof(Transform)) as Transform[];
						//cleanup just in case a target is destroyed from another enemy
						gSeenPastList = CullTargetList(gSeenPastList);
					} else {
						if (hittingBlockingLayer) {
							// A target already seen stops counting as currently seen when the
							// enemy stands on a tile that is not initially visible.
							newSeenCurrentList.RemoveAt(indexSeen);
						} 
					}
				}
				//clean up detected targets
				gSeenCurrentList = newSeenCurrentList.ToBuiltin(typeof(Transform)) as Transform[];
				gSeenCurrentList = CullTargetList(gSeenCurrentList);
			}
			
		}
		if (GetCurrentCount() == 0) {
			// With nothing in sight, the node at the enemy's tile is enabled and the enemy hides.
			if (gCurrentState == EnemyStates.Initial) gCurrentState = (enemyType == EnemyTypes.Patrol) ? EnemyStates.Patrol : EnemyStates.Inactive;
			dm.EnableNodeAtPosition(enemyPos, true, 1, gEntityInfo);
			SetEnemyVisibility(false);
			
		} else {
			if (!bEnemyVisible) {
				// Becoming visible on the player's turn disables this enemy's node and may stop
				// the player's move.
				if (dm.bPlayerTurn) dm.EnableNodeAtPosition(enemyPos, false, 1, gEntityInfo);
				if (setStop) dm.gStopMove = true;
			}
			SetEnemyVisibility(true);
			// An enemy still in Initial stays there while targets are visible.
			if (gCurrentState != EnemyStates.Pursue && gCurrentState != EnemyStates.Initial) gCurrentState = EnemyStates.Pursue;
		}
		// Returns every target ever sighted, not only those in sight now.
		if (GetTargetCount() != 0)
			return CullTargetList();
		else 
			return null;
	}
	
	//similar to CullTargetList() below, but pulls from private stack list
	public virtual Transform[] CullTargetList() {
		var testList = new Array();
		for (int i = 0; i < gSeenPastList.Length; i++) {
			if (gSeenPastList[i]) testList.Push(gSeenPastList[i]);
		}
		return testList.ToBuiltin(typeof(Transform)) as Transform[];
	}
	
	//similar to CullTargetList(), but pulls from specified list and returns culled list
	public virtual Transform[] CullTargetList(Transform[] thisList) {
		var testList = new Array();
		for (int i = 0; i < thisList.Length; i++) {
			if(thisList[i]) testList.Push(thisList[i]);
		}
		return testList.ToBuiltin(typeof(Transform)) as Transform[];
	}
	
	/// <summary>
	/// Entries must be non-null; a target is kept only if it has an EntityInfo, health above 0 and
	/// an active GameObject.
	/// </summary>
	public  virtual Transform[] CleanTargets(Transform[] thisList) {
		var cleanList = new Array();
		EntityInfo entity = null;
		for (int i = 0; i < thisList.Length; i++) {
			entity = thisList[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
			//if not destroyed add it to cleanList
			if (entity && entity.getHealth() > 0 && thisList[i].gameObject.active) 
				cleanList.Push(thisList[i]);
		}
		return cleanList.ToBuiltin(typeof(Transform)) as Transform[];
	}
	
	public virtual void SetEnemyVisibility(bool visible) {
		Component[] rendererComponents = null;
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		Dungeon dungeon = dungeonMaster.GetDungeon();
		// Work is skipped when visibility is unchanged, except on the first call.
		if (bEnemyVisible != visible || !bEnemyInitiallyVisible) {
			bEnemyInitiallyVisible = true;
			bEnemyVisible = visible;
			rendererComponents = GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer rend in rendererComponents) {
				// Renderers on objects named "HealthBar" are left as they are.
				if (rend.enabled != visible && rend.gameObject.name != "HealthBar") {
					rend.enabled = visible;
				}
			}
			// Child lights follow visibility only when bHdVersion is set; otherwise they are
			// always switched off.
			if (dungeon.bHdVersion) {
				foreach (Light light in transform.GetComponentsInChildren(typeof(Light), true)) {
					light.gameObject.active = visible;
				}	
			} else {
				foreach (Light light in transform.GetComponentsInChildren(typeof(Light), true)) {
					light.gameObject.active = false;
				}
			}
			
			//disable objects that should be disabled initially
			GameObject[] objectList = GameObject.FindGameObjectsWithTag("DisableInitially");
			for (var k = 0; k < objectList.Length; k++) {
				rendererComponents = objectList[k].GetComponentsInChildren(typeof(Renderer));
				foreach (Renderer rend in rendererComponents) {
					rend.enabled = false;
				}				
			}
			//disable/enable collider depending on visibility
			if (gEntityInfo && gEntityInfo.myCollider) {
				BoxCollider collider = gEntityInfo.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
				if (collider)
					collider.size = (visible) ? gColliderSize : new Vector3(0f, 0f, 0f);
			}			
		}
	}
	
	//detects a path to the next patrol point
	public virtual void InitPatrolPath() {
		Transform target = gPatrolList[gPatrolPoint];
		// Path queries start from the enemy's position flattened to y = 0.
		Vector3 enemyPos = new Vector3(transform.position.x, 0, transform.position.z);
		Vector3 targetPos = target.position;
		Seeker seekerRef = GetComponent(typeof(Seeker)) as Seeker;
		if (gEntityInfo && gEntityInfo.getHealth() <= 0) return;
		// Flying entities path on grid 3, all others on grid 0.
		seekerRef.grid = (!gEntityInfo.IsFlying) ? 0 : 3;
		seekerRef.StartPath(enemyPos, targetPos);
	}
	
	//extract movement from specified path
	public virtual void TakePatrolPath(Vector3[] thisPath){
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		int num = gEntityInfo.getMovement();
		
		//start at 1 because index 0 is this enemy's current position
		int i = 1;
		// One path node is taken per movement point. Example: with movement 3 and a path of 6
		// nodes, the enemy stops on node 3 and its patrol point is unchanged.
		for (i = 1; i < thisPath.Length && num > 0; num--, i++){
			Vector3 currentPos = transform.position;
			Vector3 nextPos = thisPath[i];
			
			Vector3 toTargetPosition = nextPos - currentPos;
			toTargetPosition.y = 0;
			Quaternion rotation = Quaternion.LookRotation(toTargetPosition);  
			transform.rotation =rotation;
			
			
			Vector3 myposition = transform.position;
			// Unlike MoveSilently, the full node position, including y, is applied.
			transform.position = nextPos;
			dungeonMaster.CheckEnemySight(false);
			// If the sight check changed the state, the last step is undone. The movement left,
			// which this step did not use, is kept for the pursuit move.
			if (gCurrentState != EnemyStates.Patrol) {
				transform.position = myposition;
				gEntityInfo.setMovement(num);
				gEntityInfo.setPosition(transform.position);
				MakeMoveFromList(gSeenPastList);
				return;
			}
		}
		gEntityInfo.setMovement(num);
		
		// The leg is finished only if every node was walked; the enemy then turns to face the next
		// patrol point.
		if (i == thisPath.Length) {
			gPatrolPoint++;
			if (gPatrolPoint >= gPatrolList.Length) gPatrolPoint = 0;
			
			Vector3 currentPos2 = transform.position;
			Vector3 nextPos2 = gPatrolList[gPatrolPoint].position;
			Vector3 toTargetPosition2 = nextPos2 - currentPos2;
			toTargetPosition2.y = 0;
			Quaternion rotation2 = Quaternion.LookRotation(toTargetPosition2);  
			transform.rotation =rotation2;
		}
		
		//once path is complete, start new pathway
		if (num > 0) InitPatrolPath();
		else {
			gEntityInfo.setPosition(transform.position);
			dungeonMaster.cycleEntity(true);
		}
		
	}
	
	//make targeted movement (if any visible)
	public virtual void MoveSilently(Vector3[] thisPath) {
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		int num = gEntityInfo.getMovement();
		// Same stepping as TakePatrolPath, but it keeps the enemy's height and stops once the
		// sight check leaves the enemy visible.
		for (var i = 1; i < thisPath.Length && num > 0; num--, i++){
			Vector3 currentPos = transform.position;
			Vector3 nextPos = thisPath[i];
			
			Vector3 toTargetPosition = nextPos - currentPos;
			toTargetPosition.y = 0;
			Quaternion rotation = Quaternion.LookRotation(toTargetPosition);  
			transform.rotation =rotation;
			
			Vector3 oldPosition = transform.position;
			transform.position = new Vector3(nextPos.x, transform.position.y, nextPos.z);
			gEntityInfo.setPosition(transform.position);
			dungeonMaster.CheckEnemySight(false);
			// The step that revealed the enemy is undone, and the turn switches to a targeted move
			// using all targets seen so far.
			if (bEnemyVisible) {
				transform.position = oldPosition;
				gEntityInfo.setMovement(num);
				gEntityInfo.setPosition(transform.position);
				MakeMoveFromList(gSeenPastList);
				return;
			}
		}
		gEntityInfo.setMovement(num);
		gEntityInfo.setPosition(transform.position);
		dungeonMaster.cycleEntity(true);
	}
	
	public virtual void MakeMoveFromList(Transform[] targetList) {
		bHasTarget = false;
		//strip list of destroyed units
		targetList = CleanTargets(targetList);
		
		// nTargetIndex indexes this cleaned list from here until the scan ends.
		gTargetList = targetList;
		nTargetIndex = 0;
		bAbilitySelected = false;
		// A taunt overrides target choice. Example: with duration 2, the first call leaves 1; the
		// second leaves 0, still moves to the taunter and then clears the taunt.
		if (gTauntTarget && gTauntDuration > 0) {
			gTauntDuration--;
			gTarget = gTauntTarget;
			if (gTauntDuration <= 0) {
				gTauntDuration=0;
				gTauntTarget = null;
			}
			MoveToTarget();
		} else {
			gTarget = null;
			gPath = null;
			ScanPossiblePath();
		}
	}
	
	//make temporary movements to targets in the targets list
	public virtual void ScanPossiblePath() {
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		// An empty target list ends this entity's turn at once.
		if (gTargetList == null || gTargetList.Length == 0) dungeonMaster.cycleEntity(true);
		else {
			Seeker seekerRef = GetComponent(typeof(Seeker)) as Seeker;
			//assign target tile from the target list
			Transform thisTarget = gTargetList[nTargetIndex];
			EntityInfo targetInfo = thisTarget.GetComponent(typeof(EntityInfo)) as EntityInfo;
			Transform myTile = targetInfo.GetTile();
			SetTargetAbility(targetInfo, true);
			//some attacks are automatic/non-movement-based
			bool cast = dungeonMaster.CheckForRangedAttack(gEntityInfo, targetInfo);
			if(!cast) {
				Vector3 enemyPos = new Vector3(transform.position.x, 0, transform.position.z);
				Vector3 targetPos = myTile.position;
				// The target's tile is enabled so a path can end on it; TestPossiblePath disables
				// it again after the test.
				dungeonMaster.EnableNodeAtPosition(targetPos, true, 0, null);
				seekerRef.grid = (!gEntityInfo.IsFlying) ? 0 : 3;
				seekerRef.StartPath(enemyPos, targetPos);
			}
		}
	}
	
	//this script emulates the entity's move and compares it with a previous path test
	public virtual IEnumerator TestPossiblePath(Vector3[] testPath, Transform blockedTarget) {
		if (!gTarget) {
			// The first candidate is taken as is, unless a Guard's path is empty or ends beyond
			// its roam range.
			if (enemyType != EnemyTypes.Guard || (testPath.Length > 0 && TestWithinGuardDistance(testPath[testPath.Length - 1]))) {
				bCurTargetBlocked = (blockedTarget) ? true : false;
				gPath = testPath;
				gTarget = gTargetList[nTargetIndex];
			}
		} else {
		
			//test how AI should select from multiple paths
			if (enemyTarget == EnemyTarget.Weakest) {
				TestWeakestTarget(testPath, blockedTarget != null);
			} else if (enemyTarget == EnemyTarget.Closest)  {
				TestClosestTarget(testPath, blockedTarget != null);
			} else if (enemyTarget == EnemyTarget.RandomInRange) {
				// Clearing gPrevTarget makes an equal-length tie a coin flip, with no preference
				// for last turn's target.
				gPrevTarget = null;
				TestClosestTarget(testPath, blockedTarget != null);
			}
		}
		var thisTarget = gTargetList[nTargetIndex];
		var targetInfo = thisTarget.GetComponent(typeof(EntityInfo)) as EntityInfo;
		var targetPos = targetInfo.GetTile().position;
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		dungeonMaster.EnableNodeAtPosition(targetPos, false, 0, targetInfo);
		nTargetIndex++;
		if (nTargetIndex < gTargetList.Length) {
			ScanPossiblePath();
		} else { //done! so finish
			var dm = gEntityInfo.getDM();
			// Finishing waits, checking once per second, until no event is running.
			while (dm.IsEventRunning())
				yield return new WaitForSeconds(1);
			if (!bEnemyVisible) {
				if (gPath != null && gPath.Length > 0) {
					MoveSilently(gPath); 
				} else {
					gEntityInfo.getDM().cycleEntity(true);
				}
			} else {
				MoveToTarget();
			}
		}
	}
	
	public virtual void TestClosestTarget(Vector3[] testPath, bool testBlocked) {
		var newTarget = gTargetList[nTargetIndex];
		bool curValid = !bCurTargetBlocked;
		bool testValid = !testBlocked;
		// A path is valid only if it is unblocked, non-empty and ends within guard range; a valid
		// path always beats an invalid one.
		if (gPath.Length == 0 || !TestWithinGuardDistance(gPath[gPath.Length - 1])) curValid = false;
		if (testPath.Length == 0 || !TestWithinGuardDistance(testPath[testPath.Length - 1])) testValid = false;
		if (curValid && !testValid) return;
		if (!curValid && testValid) {
			gPath = testPath;
			gTarget = newTarget;
			bCurTargetBlocked = false;
			return;
		}
		if (testPath.Length == 0) return;
		// With equal validity the shorter path wins. Example: a current path of 5 nodes is
		// replaced by a test path of 3.
		if (gPath.Length < testPath.Length) return;
		if (testPath.Length < gPath.Length) {
			gPath = testPath;
			gTarget = newTarget;
			bCurTargetBlocked = !testValid;
		} else {
			// On a tie, last turn's target is kept if it is current, taken if it is the new one,
			// and otherwise a 50% roll decides.
			if (gPrevTarget == gTarget) return;
			if (gPrevTarget == newTarget || Random.value >= 0.5f) {
				gPath = testPath;
				gTarget = newTarget;
				bCurTargetBlocked = !testValid;
			}
		}	
	}
	
	/// <summary>
	/// Uses the same validity rule and tie-break as TestClosestTarget, but the target with lower
	/// health wins instead of the shorter path.
	/// </summary>
	public virtual void TestWeakestTarget(Vector3[] testPath, bool testBlocked) {
		var newTarget = gTargetList[nTargetIndex];
		bool curValid = !bCurTargetBlocked;
		bool testValid = !testBlocked;
		if (gPath.Length == 0 || !TestWithinGuardDistance(gPath[gPath.Length - 1])) curValid = false;
		if (testPath.Length == 0 || !TestWithinGuardDistance(testPath[testPath.Length - 1])) testValid = false;
		if (curValid && !testValid) return;
		if (!curValid && testValid) {
			gPath = testPath;
			gTarget = newTarget;
			bCurTargetBlocked = false;
			return;
		}
		EntityInfo curEntityInfo = gTarget.GetComponent(typeof(EntityInfo)) as EntityInfo;
		EntityInfo newEntityInfo = newTarget.GetComponent(typeof(EntityInfo)) as EntityInfo;
		if (curEntityInfo.getHealth() < newEntityInfo.getHealth()) return;
		if (newEntityInfo.getHealth() < curEntityInfo.getHealth()) {
			gPath = testPath;
			gTarget = newTarget;
			bCurTargetBlocked = !testValid;
		} else {
			if (gPrevTarget == gTarget) return;
			if (gPrevTarget == newTarget || Random.value >= 0.5f) {
				gPath = testPath;
				gTarget = newTarget;
				bCurTargetBlocked = !testValid;
			}
		}
	}
	
	public virtual bool TestWithinGuardDistance(Vector3 targetPos) {
		//Guard is bounded by roam distance
		if (gEntityInfo && enemyType == EnemyTypes.Guard && enemyGuard) {
			DungeonMaster dungeonMaster = gEntityInfo.getDM();
			Vector3 homePos = enemyGuard.position;
			
			if (dungeonMaster) {
				var dist = dungeonMaster.GetTileDistance(homePos, targetPos);
				// Example: with enemyRoamRange 2, a tile distance of 3 passes and 4 fails.
				// Non-Guard enemies, and those without a DungeonMaster, always pass.
				if (dist > (enemyRoamRange + 1)) {
					return false;
				}
			}
		}
		return true;
	}
	
	public virtual Transform GetCurrentTestTarget() {
		// Meaningful only while a scan is running, when nTargetIndex is still below
		// gTargetList.Length.
		return gTargetList[nTargetIndex];
	}
	
	//chooses most appropriate attack when multiple attacks available
	public virtual void SetTargetAbility(EntityInfo targetInfo, bool chanceCheck) {
		if (!bAbilitySelected) gEntityInfo.setCurrentAttackIndex(0);
		
		//limit test to enemies with more than two attacks
		if (gEntityInfo.getNumAttacks() <= 2) return;
		
		DungeonMaster dungeonMaster = gEntityInfo.getDM();
		if (dungeonMaster && targetInfo && gEntityInfo) {
			
			//test which attack to use
			var dist = dungeonMaster.GetTileDistance(dungeonMaster.getTileAtPosition(targetInfo.getPosition()).transform.position, dungeonMaster.getTileAtPosition(gEntityInfo.getPosition()).transform.position);
			var attRange = gEntityInfo.getRange().x;
			// Random.Range with integers returns 0 to 99, so an attackChance of 30 selects attack
			// 1 on 30% of rolls.
			var chance = Random.Range(0, 100);
			
			// Attack 1 is used when the target is closer than the range's x value, or on a first
			// chance-checked choice with range 1 and a winning roll.
			if (dist < attRange || (!bAbilitySelected && attRange == 1 && chanceCheck != false && chance < gEntityInfo.attacks[1].attackChance)) gEntityInfo.setCurrentAttackIndex(1);
			if (chanceCheck) bAbilitySelected = true;
		}
	}
	
	/// <summary>
	/// Removes only the first match from each seen list; null entries are kept.
	/// </summary>
	public virtual void CleanupSeenLists(Transform toRemove) {
		var newList = new Array();
		var indexSeen = 0;
		Transform thisTarget = null;
		
		newList.Clear();
		for (var j = 0; j < gSeenCurrentList.Length; j++) newList.Add(gSeenCurrentList[j]);
		for (indexSeen = 0; indexSeen < gSeenCurrentList.Length; indexSeen++) {
			thisTarget = gSeenCurrentList[indexSeen];
			if (thisTarget == toRemove) {
				newList.RemoveAt(indexSeen);
				break;
			}
		}
		gSeenCurrentList = newList.ToBuiltin(typeof(Transform)) as Transform[];
		
		newList.Clear();
		for (var j = 0; j < gSeenPastList.Length; j++) newList.Add(gSeenPastList[j]);
		for (indexSeen = 0; indexSeen < gSeenPastList.Length; indexSeen++) {
			thisTarget = gSeenPastList[indexSeen];
			if (thisTarget == toRemove) {
				newList.RemoveAt(indexSeen);
				break;
			}
		}
		gSeenPastList = newList.ToBuiltin(typeof(Transform)) as Transform[];
	}
	
	public virtual bool HasTarget() {
		return bHasTarget;
	}
	
	public virtual void MoveToTarget() {
		
		// With no target, or a Guard whose chosen target is blocked, the enemy heads to enemyHome.
		if (!gTarget || (enemyType == EnemyTypes.Guard && bCurTargetBlocked)) {
			gTarget = enemyHome;
		}
		
		var targetInfo = gTarget.GetComponent(typeof(ObjectInfo  )) as ObjectInfo;
		bHasTarget = true;
		// Recorded so next turn's tie-breaks can prefer the same target.
		gPrevTarget = gTarget;
		SetTargetAbility(gTarget.GetComponent(typeof(EntityInfo)) as EntityInfo, true);
		targetInfo.OnObjectSelected(true);
	}
	
	public virtual int GetTargetCount() {
		var count = 0;
		for (var i = 0; i < gSeenPastList.Length; i++) {
			if (gSeenPastList[i] != null) count++;
		}
		return count;
	}
	
	public  virtual int GetTargetCount(Transform[] seenList) {
		var count = 0;
		for (var i = 0; i < seenList.Length; i++) {
			if (seenList[i] != null) count++;
		}
		return count;
	}
	
	public virtual int GetCurrentCount() {
		var count = 0;
		for (var i = 0; i < gSeenCurrentList.Length; i++) {
			if (gSeenCurrentList[i] != null) count++;
		}
		return count;
	}
	
	/// <summary>
	/// A zero or negative duration is ignored, so any existing taunt stays in effect.
	/// </summary>
	public virtual void SetTauntTarget(Transform target, int duration) {
		if (duration <= 0) return;
		gTauntTarget = target;
		gTauntDuration = duration;
	}
	
	
} 
