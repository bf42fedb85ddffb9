/*
 * Dungeon master whose enemy turn begins by spawning goblins from a pool and then switching from
 * the goblin camera to the main camera. Awake finds the pool and both cameras by object name.
 * EndTurn is a coroutine that ends each entity's turn on the current side, moves between player,
 * escort and enemy turns, and selects an entity on the new side.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using Extensions = UnityScript.Lang.Extensions;
[Serializable]
public class GKDungeonMaster : DungeonMaster {
	/// <summary>
	/// EndTurn calls SpawnPeons on this pool and waits while its bSpawningGoblins flag is set.
	/// </summary>
	public GoblinPool gGoblinPool;
	
	public Camera goblinCam;
	public Camera mainCam;
	
	public override void Awake() {
		base.Awake();
		GameObject gPoolOBJ;
		// GoblinPool, GoblinCam and Camera are looked up by name once, so they must exist when
		// Awake runs.
		gPoolOBJ = GameObject.Find("GoblinPool");
		gGoblinPool = gPoolOBJ.GetComponent(typeof(GoblinPool)) as GoblinPool;
		
		GameObject gGCOBJ;
		gGCOBJ	= GameObject.Find("GoblinCam");
		goblinCam	= gGCOBJ.GetComponent(typeof(Camera)) as Camera;
		
		GameObject mainCamOBJ;
		mainCamOBJ	= GameObject.Find("Camera");
		mainCam		= mainCamOBJ.GetComponent(typeof(Camera)) as Camera;
	}
	

	//not used anymore
	public override void CheckForGoldDrop(EntityInfo entityInfo) {
		
	}
	
	public override IEnumerator EndTurn() {
		// A player turn in free move is not ended.
		if (bPlayerTurn && bFreeMove) {
			yield break;
		}
		
		myGUI.SetAttackEnabled(false, null, null, null, false);
		
		Transform[] sortedList;
		if (!bPlayerTurn) {
			sortedList	= gEnemyList.ToBuiltin(typeof(Transform)) as Transform[];
		} else {
			sortedList	= gPlayerList.ToBuiltin(typeof(Transform)) as Transform[];
		}
		
		if (bPlayerTurn) { 
			lastSelectedPlayer = gEntity;
		}
		
		
		EscortBehavior escortScript;
		escortScript = gEscort ? (gEscort.GetComponent(typeof(EscortBehavior)) as EscortBehavior) : null;
		
		// An ending escort turn skips the per-entity EndTurn calls.
		if (!bEscortTurn) {
			
			for (int sortIndex = 0; sortIndex < sortedList.Length;sortIndex++) {
				EntityInfo entityInfo;
				entityInfo = sortedList[sortIndex].GetComponent(typeof(EntityInfo)) as EntityInfo;
				entityInfo.EndTurn();
			}
		}
		
		// Example: a player turn ending with an escort present sets the escort turn and flips to
		// enemies; the next call clears the escort turn without flipping, so the enemies go next.
		// With no enemies left the turn does not change.
		if (gEnemyList.length > 0 && !bEscortTurn) {
			
			if (escortScript && bPlayerTurn) {
				bEscortTurn = true;
			}
			bPlayerTurn = !bPlayerTurn;
		} else if (gEnemyList.length > 0 && bEscortTurn) {
			bEscortTurn = false;
		}
		
		// The list is rebuilt for the side now acting; during an escort turn it keeps the old
		// side.
		if (!bEscortTurn) {
			sortedList	= null;
			if (!bPlayerTurn) {
				sortedList	= gEnemyList.ToBuiltin(typeof(Transform)) as Transform[];
			} else {
				sortedList	= gPlayerList.ToBuiltin(typeof(Transform)) as Transform[];
			}
		}
		
		
		if (bPlayerTurn && sortedList.Length == 0) {
			yield break;
		} else if (bPlayerTurn) {
			
			SetBlockInput(true);
			
			// bPlayerTurn stays false while the selection is cleared and the banner shows, and is
			// set back to true just before a player is selected.
			bPlayerTurn	= false;
			StartCoroutine(setEntity(null, false));
			yield return new WaitForSeconds(0.7f);
			myGUI.YourTurn();
			while(gPauseGame)
			    yield return new WaitForSeconds( .1f );
			myGUI.SetMainHUD(true, true, true);
			UpdatePlayerStatusEffects();
			
			SetBlockInput(true);
		   
			while(bYieldForStatus || bWaitForDeath)
		    	{
		    		SetBlockInput(true);
		    		yield return new WaitForSeconds( .1f );
		    	}
		    	
			SetBlockInput(true);
	    		int entIndex = 0;
			entIndex = 0;
			// Looks for the previously selected player and falls back to index 0 when it is not in
			// the list.
			for (; entIndex < sortedList.Length; entIndex++) {
				if (sortedList[entIndex] == lastSelectedPlayer) {
					break;
				}
			}
			
			if (entIndex >= sortedList.Length) {
				entIndex = 0;
			}
			
			bPlayerTurn = true;
			StartCoroutine(setEntity(sortedList[entIndex], true));
			
			CheckForFreeMove(true);
			
			SetBlockInput(false);
		} else if (bEscortTurn) {
			
			myGUI.SetEnemyHUD();
	    	
	    	StartCoroutine(setEntity(gEscort, true));
	    	
		} else {
		
			myGUI.SetEnemyHUD();
			
			while(bWaitForDeath) {
				yield return new WaitForSeconds( .1f );
			}
			
			// Spawning waits for pending deaths; the cameras switch only after spawning ends and a
			// further half second.
			gGoblinPool.SpawnPeons();
			
	        while(gGoblinPool.bSpawningGoblins)
	            yield return new WaitForSeconds( .1f );
			
			
		    	yield return new WaitForSeconds( .5f );


			mainCam.enabled = true;
		    goblinCam.enabled = false;
		    
		    StartCoroutine(setEntity(sortedList[0], true));
		    
		}
		
		UpdateCursorVisibility();
		
		yield return null;
    
	}

}
