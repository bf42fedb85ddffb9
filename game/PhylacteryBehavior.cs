/*
 * Replaces the usual enemy AI for the phylactery: almost every targeting, patrol, path-testing and
 * turn-counting override does nothing or returns null, false or zero. The real turn logic lives in
 * MakeMoveFromList, which passes the target list to the PhylacteryInfo cached in Awake and runs
 * its TakeTurn coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

//
//	PhylacteryBehavior - the main piece of the Necromancer Boss Phylactery ability
//
//  Get info from the Phylactery script
//
[System.Serializable]
public class PhylacteryBehavior : EnemyBehavior {

	public PhylacteryInfo gPhylacteryInfo;
	
	// Use this for initialization
	public override void Awake () {
		// Found on this same GameObject; MakeMoveFromList relies on it being there.
		gPhylacteryInfo = GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
	
		// Visible from the start, and the empty SetEnemyVisibility below leaves it that way.
		bEnemyVisible = true;
	}
	
	public override Transform[] CheckEnemyTargets (Transform[] targetList,bool setStop) {
		// The list is stored as given, with no filtering, and the same array comes back.
		gTargetList = targetList;
		return gTargetList;
	}
	
	public override Transform[] CullTargetList () {
		return null;
	}
	
	public override Transform[] CullTargetList (Transform[] thisList) {
		return null;
	}
	
	public override Transform[] CleanTargets (Transform[] thisList) {
		return null;
	}
	
	public override void SetEnemyVisibility (bool visible) {
	}
	
	public override void InitPatrolPath () {
	}
	
	public override void TakePatrolPath (Vector3[] thisPath) {
	}
	
	public override void MoveSilently(Vector3[] thisPath) {
	}
	
	public override void MakeMoveFromList(Transform[] targetList) {
		// The whole turn is handed to PhylacteryInfo.TakeTurn, run as a coroutine on this
		// behaviour.
		StartCoroutine_Auto(gPhylacteryInfo.TakeTurn(targetList));
	}
	
	public override void ScanPossiblePath () {
	}
	
	public override IEnumerator TestPossiblePath (Vector3[] testPath, Transform blockedTarget) {
		yield break;
	}
	
	public override void TestClosestTarget (Vector3[] testPath, bool testBlocked) {
	}
	
	public override void TestWeakestTarget (Vector3[] testPath, bool testBlocked) {
	}
	
	public override bool TestWithinGuardDistance (Vector3 targetPos) {
		return false;
	}
	
	public override Transform GetCurrentTestTarget () {
		return null;
	}
	
	public override void SetTargetAbility(EntityInfo targetInfo,bool chanceCheck) {
	}
	
	public override void CleanupSeenLists(Transform toRemove) {
	}
	
	public override bool HasTarget () {
		return false;
	}
	
	// For turn-based AI mode
	public override void MoveToTarget () {
	}
	
	// Turn counting methods
	public override int GetTargetCount () {
		return 0;
	}
	
	public override int GetTargetCount (Transform[] seenList) {
		return 0;
	}
	
	public override int GetCurrentCount () {
		return 0;
	}
	
	public override void SetTauntTarget (Transform target,int duration) {
	}
	
}
