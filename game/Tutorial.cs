/*
 * Replaces DungeonMaster behaviour for a scripted tutorial driven by an EventSequence.
 * SetActiveEventSequence stores the current sequence. The bContinue flags choose which player
 * action (a selection, attack, chest, door or end of turn) calls ContinueEvent on it. SelectTile
 * rejects clicks away from the target set by SetTargetObject and shows the step's message instead.
 * Start sets up the pathing grid and the first selected player.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class Tutorial : DungeonMaster
{
    public DungeonMaster gDM;
    private EventSequence curEventSequence;
    private GameObject gTargetObject;
    /// <summary>
    /// Turned on by SetActiveEventSequence and off by EndTurn. While on, SelectTile accepts only
    /// the target object, unless door mode is on.
    /// </summary>
    public bool bContinueEventOnSelection = false;
    public bool bContinueEventOnAttack = false;
    public bool bContinueOnEndTurn = false;
    public bool bContinueEventOnOpenChest = false;
    public bool bContinueEventOnOpenDoor = false;

    public Tutorial()
    {
    }

    public override void Start()
    {
        // Each player, enemy, chest and door tile gets EnableNodeAtPosition with false once the
        // path scan is done.
        ScanPath();
        int k = 0;
        Vector3 nodePosition = default(Vector3);
        EntityInfo gInfo = null;
        k = 0;
        while (k < gPlayerList.length)
        {
            object objectValue = gPlayerList[k];
            if (!(objectValue is Transform)) objectValue = RuntimeServices.Coerce(objectValue, typeof(Transform));
            Transform player = (Transform)objectValue;
            gInfo = player.GetComponent(typeof(EntityInfo)) as EntityInfo;
            nodePosition = gInfo.GetTile().transform.position;
            EnableNodeAtPosition(nodePosition, false, 4, gInfo);
            k++;
        }
        k = 0;
        while (k < gEnemyList.length)
        {
            object objectValue2 = gEnemyList[k];
            if (!(objectValue2 is Transform)) objectValue2 = RuntimeServices.Coerce(objectValue2, typeof(Transform));
            Transform enemyIter = (Transform)objectValue2;
            gInfo = enemyIter.GetComponent(typeof(EntityInfo)) as EntityInfo;
            nodePosition = gInfo.GetTile().transform.position;
            EnableNodeAtPosition(nodePosition, false, 4, gInfo);
            EnemyBehavior enemyBehavior = enemyIter.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
            if (enemyBehavior)
            {
                // Each enemy checks its targets against the full player list, without the extra
                // flag.
                enemyBehavior.CheckEnemyTargets(gPlayerList.ToBuiltin(typeof(Transform)) as Transform[], false);
            }
            k++;
        }
        k = 0;
        while (k < gChestList.length)
        {
            object objectValue3 = gChestList[k];
            if (!(objectValue3 is DynamicInfo)) objectValue3 = RuntimeServices.Coerce(objectValue3, typeof(DynamicInfo));
            DynamicInfo diScript = (DynamicInfo)objectValue3;
            nodePosition = diScript.GetTile().transform.position;
            EnableNodeAtPosition(nodePosition, false, 4, null);
            k++;
        }
        k = 0;
        while (k < gDoorList.length)
        {
            object objectValue4 = gDoorList[k];
            if (!(objectValue4 is DynamicInfo)) objectValue4 = RuntimeServices.Coerce(objectValue4, typeof(DynamicInfo));
            DynamicInfo diScript2 = (DynamicInfo)objectValue4;
            nodePosition = diScript2.GetTile().transform.position;
            EnableNodeAtPosition(nodePosition, false, 4, null);
            k++;
        }
        CheckForFreeMove(false);
        if (gPlayerList.length > 0)
        {
            Tutorial tutorial = this;
            DungeonMaster dm = this;
            object objectValue = gPlayerList[0];
            if (!(objectValue is Transform)) objectValue = RuntimeServices.Coerce(objectValue, typeof(Transform));
            // Selects the first player through the setEntity coroutine. With no players, nothing
            // is selected.
            tutorial.StartCoroutine_Auto(dm.setEntity((Transform)objectValue, false));
        }
        // Skipped for loaded games, so the opening event runs only on a fresh start.
        if (eventAtStart && !gameWasLoaded)
        {
            myGUI.BeginEvent(eventToTrigger);
        }
    }

    public override bool SelectTile(Transform thisTile, Transform targetObj)
    {
        bool retValue = false;
        // Passes the click on if it hits the target object, if selection mode is off, or if door
        // mode is on. Otherwise it returns false and re-shows the step's message.
        if ((gTargetObject && targetObj == gTargetObject.transform) || !bContinueEventOnSelection || bContinueEventOnOpenDoor)
        {
            retValue = base.SelectTile(thisTile, targetObj);
            // Attack and chest steps wait for FinalizeAttack or LootChest to continue, so a plain
            // selection does not advance them.
            if ((bContinueEventOnSelection && !bContinueEventOnAttack && !bContinueEventOnOpenChest) || bContinueEventOnOpenDoor)
            {
                curEventSequence.ContinueEvent();
            }
        }
        else
        {
            Debug.Log("Didn't click where you were supposed to, creating message!");
            myGUI.AddMessage(curEventSequence.thisSequence.tutorialSequence.message);
        }
        return retValue;
    }

    public override void cycleEntity(bool next)
    {
        // Cycles through the side whose turn it is: players on the player turn, enemies otherwise.
        Transform[] targetArray = (!bPlayerTurn) ? gEnemyList.ToBuiltin(typeof(Transform)) as Transform[] : gPlayerList.ToBuiltin(typeof(Transform)) as Transform[];
        int iterCount = targetArray.Length;
        if (bGameOver)
        {
            return;
        }
        // With no current entity or at most one on the side, an enemy turn just ends. A player
        // turn does nothing.
        if (!gEntity || iterCount <= 1)
        {
            if (!bPlayerTurn)
            {
                StartCoroutine_Auto(EndTurn());
            }
            return;
        }
        int currentIndex = 0;
        currentIndex = 0;
        while (currentIndex < targetArray.Length)
        {
            if (targetArray[currentIndex] == gEntity)
            {
                break;
            }
            currentIndex++;
        }
        // The current entity was not found in the list, so nothing changes.
        if (currentIndex >= iterCount)
        {
            return;
        }
        if (next)
        {
            // Wraps forward. Wrapping back to index 0 on the enemy turn ends the turn instead of
            // selecting.
            currentIndex = (currentIndex + 1) % iterCount;
            if (!bPlayerTurn && currentIndex == 0)
            {
                StartCoroutine_Auto(EndTurn());
                return;
            }
        }
        else
        {
            // Adding iterCount keeps the result non-negative. For example, index 0 of 3 gives 2.
            currentIndex = (currentIndex + iterCount - 1) % iterCount;
        }
        EntityInfo info = (EntityInfo)(curEventSequence.thisSequence.tutorialSequence.@object.GetComponent(typeof(EntityInfo)) as EntityInfo);
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("currentIndex: ", currentIndex), " waiting for: "), curEventSequence.thisSequence.tutorialSequence.@object.name));
        StartCoroutine_Auto(setEntity(targetArray[currentIndex], true));
        // Every successful cycle advances the tutorial, whichever entity is selected.
        curEventSequence.ContinueEvent();
    }

    public override IEnumerator EndTurn()
    {
        bContinueEventOnSelection = false;
        // EndTurn is called on every entity of the side whose turn is ending.
        Transform[] targetArray = (!bPlayerTurn) ? gEnemyList.ToBuiltin(typeof(Transform)) as Transform[] : gPlayerList.ToBuiltin(typeof(Transform)) as Transform[];
        int iterIndex = 0;
        for (iterIndex = 0; iterIndex < targetArray.Length; iterIndex++)
        {
            EntityInfo info = targetArray[iterIndex].GetComponent(typeof(EntityInfo)) as EntityInfo;
            info.EndTurn();
        }
        if (gEnemyList.length > 0)
        {
            // Sides swap only if enemies exist. With none, the same side gets another turn.
            bPlayerTurn = !bPlayerTurn;
        }
        targetArray = (!bPlayerTurn) ? gEnemyList.ToBuiltin(typeof(Transform)) as Transform[] : gPlayerList.ToBuiltin(typeof(Transform)) as Transform[];
        // During the 0.7 s wait, bPlayerTurn reads false and is set back to true afterwards. This
        // branch selects index 2, so the player list must hold at least three entries here.
        if (bPlayerTurn)
        {
            bPlayerTurn = false;
            yield return new WaitForSeconds(0.7f);
            myGUI.SetMainHUD(true, true, true);
            StartCoroutine_Auto(setEntity(targetArray[2], true));
            bPlayerTurn = true;
        }
        else
        {
            myGUI.SetEnemyHUD();
            base.Update();
            StartCoroutine_Auto(setEntity(targetArray[0], true));
        }
        // Runs after either branch, but continues only when the new turn is the player's.
        if (bContinueOnEndTurn && bPlayerTurn)
        {
            curEventSequence.ContinueEvent();
        }
    }

    public override void SetTargetObject(GameObject targetObj)
    {
        gTargetObject = targetObj;
    }

    public override void SetActiveEventSequence(EventSequence targetEvent)
    {
        bContinueEventOnSelection = false;
        // A null sequence leaves the old curEventSequence stored but turns selection mode off.
        if ((bool)targetEvent)
        {
            curEventSequence = targetEvent;
            bContinueEventOnSelection = true;
        }
    }

    public override void FinalizeAttack(Transform targetObj)
    {
        base.FinalizeAttack(targetObj);
        if (bContinueEventOnAttack)
        {
            // Pauses the game before advancing, after the base attack has been resolved.
            gPauseGame = true;
            curEventSequence.ContinueEvent();
        }
    }

    public override void LootChest()
    {
        // gOther must be the chest being looted. It is cleared below with the selection, the move
        // path and the input block.
        ChestInfo chestRef = gOther.GetComponent(typeof(ChestInfo)) as ChestInfo;
        myGUI.ToggleLootPopup(chestRef);
        Transform tile = null;
        tile = chestRef.GetTile();
        if (tile)
        {
            TileInfo tileInfo = tile.GetComponent(typeof(TileInfo)) as TileInfo;
            tileInfo.setEntity(null);
            // Calls EnableNodeAtPosition with true where the chest stood, then hides the chest
            // object.
            EnableNodeAtPosition(tile.position, true, 5, null);
            gOther.gameObject.SetActiveRecursively(false);
        }
        gSelection = null;
        gOther = null;
        drawMovePath(null);
        gBlockInput = false;
        if (bContinueEventOnOpenChest)
        {
            gPauseGame = true;
            curEventSequence.ContinueEvent();
        }
    }

	public override void EndEvent()
	{
		// Stops all running iTween animations before the sequence moves on, if a sequence is set.
		iTween.Stop();
		if ((bool)curEventSequence)
		{
			curEventSequence.NextEvent(false, true);
		}
	}

}
