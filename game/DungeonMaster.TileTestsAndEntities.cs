using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

using UnityScript.Lang;

public partial class DungeonMaster : MonoBehaviour
{
    public virtual Transform TestTileForInteract(Transform testTile)
    {
        if (testTile)
        {
            TileInfo myInfo = testTile.GetComponent(typeof(TileInfo)) as TileInfo;
            Transform thisEntity = !myInfo ? null : myInfo.getEntity();
            EnemyBehavior eb = !thisEntity ? null : (thisEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior);

            Transform thisDoor = !myInfo ? null : myInfo.GetTileObject();
            SecretDoorInfo sdi = !thisDoor ? null : (thisDoor.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo);

            // Only return the tile if it is not out of range, contains a tile object, and not a secret door
            if (gDungeon.positionSelectable(testTile, false) && thisDoor && !sdi && (!eb || eb.bEnemyVisible))
                return testTile;
        }
        return null;
    }

    public virtual UnityScript.Lang.Array CreateTileListForRanged(int rangeToTest, Transform targetObj, bool AoECheck)
    {
        UnityScript.Lang.Array tileList = new UnityScript.Lang.Array();
        Transform testTile = null;
        Vector2 tilePosition = new Vector2();
        Vector2 startTilePos = new Vector2(-targetObj.position.z / 10, targetObj.position.x / 10);
        for (int i = 0; i < rangeToTest; i++)
        {
            tilePosition = new Vector2(startTilePos.x - i, startTilePos.y - (rangeToTest - i));
            testTile = TestTileAtPosition(tilePosition, targetObj, AoECheck);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x - (rangeToTest - i), startTilePos.y + i);
            testTile = TestTileAtPosition(tilePosition, targetObj, AoECheck);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x + i, startTilePos.y + (rangeToTest - i));
            testTile = TestTileAtPosition(tilePosition, targetObj, AoECheck);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x + (rangeToTest - i), startTilePos.y - i);
            testTile = TestTileAtPosition(tilePosition, targetObj, AoECheck);
            if (testTile)
                tileList.Push(testTile);
        }
        return tileList;
    }

    public virtual UnityScript.Lang.Array CreateTileListForBlast(int rangeToTest, Transform targetObj)
    {
        UnityScript.Lang.Array tileList = new UnityScript.Lang.Array();
        Transform testTile = null;
        Vector2 tilePosition = new Vector2();
        Vector2 startTilePos = new Vector2(-targetObj.position.z / 10, targetObj.position.x / 10);
        for (int i = 1; i <= rangeToTest; i++)
        {
            tilePosition = new Vector2(startTilePos.x - i, startTilePos.y);
            testTile = TestTileAtPosition(tilePosition, targetObj, false);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x, startTilePos.y + i);
            testTile = TestTileAtPosition(tilePosition, targetObj, false);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x + i, startTilePos.y);
            testTile = TestTileAtPosition(tilePosition, targetObj, false);
            if (testTile)
                tileList.Push(testTile);

            tilePosition = new Vector2(startTilePos.x, startTilePos.y - i);
            testTile = TestTileAtPosition(tilePosition, targetObj, false);
            if (testTile)
                tileList.Push(testTile);
        }
        return tileList;
    }

    public virtual UnityScript.Lang.Array CreateTileListForCharge(int rangeToTest, Transform targetObj)
    {
        UnityScript.Lang.Array tileList = new UnityScript.Lang.Array();
        Transform testTile = null;
        Vector2 tilePosition = new Vector2();
        Vector2 startTilePos = new Vector2(-targetObj.position.z / 10, targetObj.position.x / 10);

        tilePosition = new Vector2(startTilePos.x - rangeToTest, startTilePos.y);
        testTile = TestTileAtPosition(tilePosition, targetObj, false);
        if (TestTileForCharge(testTile, targetObj))
            tileList.Push(testTile);

        tilePosition = new Vector2(startTilePos.x, startTilePos.y + rangeToTest);
        testTile = TestTileAtPosition(tilePosition, targetObj, false);
        if (TestTileForCharge(testTile, targetObj))
            tileList.Push(testTile);

        tilePosition = new Vector2(startTilePos.x + rangeToTest, startTilePos.y);
        testTile = TestTileAtPosition(tilePosition, targetObj, false);
        if (TestTileForCharge(testTile, targetObj))
            tileList.Push(testTile);

        tilePosition = new Vector2(startTilePos.x, startTilePos.y - rangeToTest);
        testTile = TestTileAtPosition(tilePosition, targetObj, false);
        if (TestTileForCharge(testTile, targetObj))
            tileList.Push(testTile);

        return tileList;
    }

    public virtual bool TestTileForCharge(Transform testTile, Transform targetObj)
    {
        Vector3 forceFocus = new Vector3();
        Vector3 testFocus = new Vector3();
        RaycastHit[] myRayHit = null;
        
        int portal = 8;
        int obstacle = 9;
        int deadbody = 10;
        int deadaudio = 14;
        int enndeadbody = 15;
        int endeadaudio = 16;

		LayerMask layerMask = (1 << portal) | (1 << obstacle) | (1 << deadbody) | (1 << deadaudio) | (1 << enndeadbody) | (1 << endeadaudio);

        Vector3 rayDir = new Vector3();
        float distance = 0.0f;
        Transform targetTile = null;

        if (targetObj)
        {
            EntityInfo myInfo = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if (myInfo)
                targetTile = myInfo.GetTile();
            else
            {
                TileInfo myTileInfo = targetObj.GetComponent(typeof(TileInfo)) as TileInfo;
                if (myTileInfo)
                {
                    targetTile = targetObj;
                    targetObj = myTileInfo.GetTileObject();
                }
            }

        }
        
        if (testTile && targetTile)
        {
            forceFocus = new Vector3(targetTile.position.x, 1, targetTile.position.z);
            testFocus = new Vector3(testTile.position.x, 1, testTile.position.z);
            rayDir = (forceFocus - testFocus).normalized;

            if (rayDir != transform.forward && rayDir != transform.right && rayDir != -transform.forward && rayDir != -transform.right)
                return false;

            distance = Vector3.Distance(testFocus, forceFocus);
            myRayHit = Physics.RaycastAll(testFocus, rayDir, distance, layerMask);
            int myRayHitCount = 0;
            for (int i = 0; i < myRayHit.Length; i++)
            {
                if (myRayHit[i].transform.parent == targetObj || myRayHit[i].transform.parent == gEntity)
                    myRayHitCount++;
            }
            int hitTest = myRayHit.Length - myRayHitCount;

            if (hitTest <= 0)
                return true;
        }
        return false;
    }

    public virtual bool CheckForStraightPath(Transform testTile, Transform targetObj)
    {
        Vector3 forceFocus = new Vector3();
        Vector3 testFocus = new Vector3();
        Vector3 rayDir = new Vector3();
        Transform targetTile = null;

        if (targetObj)
        {
            EntityInfo myInfo = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if (myInfo)
                targetTile = myInfo.GetTile();
            else
            {
                TileInfo myTileInfo = targetObj.GetComponent(typeof(TileInfo)) as TileInfo;
                if (myTileInfo)
                {
                    targetTile = targetObj;
                    targetObj = myTileInfo.GetTileObject();
                }
            }

        }

        if (testTile && targetTile)
        {
            forceFocus = new Vector3(targetTile.position.x, 3, targetTile.position.z);
            testFocus = new Vector3(testTile.position.x, 3, testTile.position.z);
            rayDir = (forceFocus - testFocus).normalized;

            if (rayDir != transform.forward && rayDir != transform.right && rayDir != -transform.forward && rayDir != -transform.right)
                return false;

            return true;
        }
        return false;
    }

    public virtual Transform TestTileAtPosition(Vector2 testPos, Transform targetObj, bool AoECheck)
    {
        Transform testTile = getTileAtPosition(testPos);
        if (!gDungeon)
            gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;

        if (gDungeon.positionSelectable(testTile, false) && (!(testTile.GetComponent(typeof(TileInfo)) as TileInfo).getEntity() || (testTile.GetComponent(typeof(TileInfo)) as TileInfo).getEntity() == gEntity || AoECheck))
        {
            Vector3 testFocus = new Vector3(testTile.position.x, 1, testTile.position.z);
            Vector3 forceFocus = new Vector3(targetObj.position.x, 1, targetObj.position.z);

            Vector3 rayDir = (forceFocus - testFocus).normalized;
            float distance = Vector3.Distance(testFocus, forceFocus);

            int portal = 8;
            int obstacle = 9;
            int deadaudio = 15;

			LayerMask layerMask = (1 << portal) | (1 << obstacle) | (1 << deadaudio);
            if (!Physics.Raycast(testFocus, rayDir, distance, layerMask))
                return testTile;
        }
        return null;
    }

    public virtual void CheckEnemySight(bool forceFullCheck)
    {
        if (gStopMove)
            return;

        int i = 0;
        UnityScript.Lang.Array testTargetList = null;
        Transform[] enemies = null;
        Transform[] testTargets = null;
        EnemyBehavior myBehavior = null;
        EntityInfo entInfo = !gEntity ? null : (gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo);

        if (bPlayerTurn)
        {
            enemies = (Transform[])gEnemyList.ToBuiltin(typeof(Transform));
            for (; i < enemies.Length; i++)
            {
                myBehavior = (enemies[i].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior);
                if (myBehavior)
                {
                    if (forceFullCheck)
                    {
                        testTargetList = new UnityScript.Lang.Array(gPlayerList);
                        if (gEscort)
                        {
                            testTargetList.Push(gEscort);
                        }
                        testTargets = (Transform[])testTargetList.ToBuiltin(typeof(Transform));
                    }
                    else
                    {
                        testTargets = new Transform[1] { gEntity };
                    }
                    myBehavior.CheckEnemyTargets(testTargets, true);

                    if (gStopMove && entInfo && entInfo.IsMoving())
                    {
                        PlayEnemiesSpotted();

                        myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 249), Color.red);
                        if (!entInfo.IsCharging() && !entInfo.IsAttackAnimPlaying())
                            entInfo.SetStopMove();
                    }
                    if (gStopMove && bFreeMove)
                        StartCoroutine(WaitASecond(0.2f));
                    
                    gStopMove = false;
                }
            }
        }
        else
        {
            if (forceFullCheck)
            {
                enemies = (Transform[])gEnemyList.ToBuiltin(typeof(Transform));
            }
            else
                enemies = new Transform[1] { gEntity };

            for (; i < enemies.Length; i++)
            {
                myBehavior = (!enemies[i] ? null : (enemies[i].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior));

                if (myBehavior)
                {
                    testTargetList = new UnityScript.Lang.Array(gPlayerList);
                    if (gEscort)
                    {
                        testTargetList.Push(gEscort);
                    }
                    testTargets = (Transform[])testTargetList.ToBuiltin(typeof(Transform));
                    myBehavior.CheckEnemyTargets(testTargets, true);
                    
                    if (gStopMove)
                        gStopMove = false;
                }
            }
        }
        testTargetList = null;
        
        return;
    }

    public virtual IEnumerator WaitASecond(float amount)
    {
        while (gDMPaused)
            yield return new WaitForSeconds(amount);
        if (bFreeMove)
        {
            bFreeMove = false;
            Debug.Log("WaitASecond() - Turning Combatonofftext on");

            combatOnOffText.gameObject.SetActive(true);      
            AddEventToQueue(gameObject, "EndGroupMove", null);
            AddEventToQueue(combatOnOffText.gameObject, "StartCombat", null);
            myGUI.ToggleEndTurn(true);
            
            ClearSelection();           
        }
        yield break;
    }

    public virtual void AdjustableNotification(bool pauseGame, Vector2 position, Vector2 dimensions, String displayText, GameObject imageToDisplay)
    {
        myGUI.AdjustableNotification(pauseGame, position, dimensions, displayText, imageToDisplay);
    }

    public virtual Transform getTileAtPosition(Vector2 thisPos)
    {
        if (!gDungeon)
            gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;

        TileInfo info = gDungeon.GetTileInfo(thisPos);
        return !info ? null : info.transform;
    }

    public virtual TileInfo GetTileInfoAtPosition(Vector2 thisPos)
    {
        if (!gDungeon)
            gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;

        TileInfo info = gDungeon.GetTileInfo(thisPos);
        return !info ? null : info;
    }

    public virtual WallInfo GetWallAtPosition(Vector2 thisPos)
    {
        if (!gDungeon)
            gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;

        return gDungeon.GetWallInfo(thisPos);
    }

    public virtual Dungeon GetDungeon()
    {
        return gDungeon;
    }

    public virtual void registerEntity(Transform entity)
    {
        EntityInfo entInfo = entity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        if (entInfo.IsEnemy)
            gEnemyList.Push(entity);
        else
        {
            if ((entity.GetComponent(typeof(EscortBehavior)) as EscortBehavior))
            {
                gEscort = entity;
            }
            else
                gPlayerList.Push(entity);
        }
    }

    public virtual void registerDoor(DynamicInfo dynamic)
    {
        gDoorList.Push(dynamic);
    }

    public virtual void registerChest(DynamicInfo dynamic)
    {
        gChestList.Push(dynamic);
    }

#if false // Older setEntity, left out: it calls members that exist nowhere and starts no AI; DungeonMaster.9.cs holds the one in use
    public virtual IEnumerator setEntity(Transform entity, bool snap)
    {
        if (entity == gEntity)
            yield break;
		Debug.Log ("Entity changed to: " + entity);
        
        if (gEntity)
        {
            EntityInfo oldInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if (oldInfo)
                oldInfo.setHealthBarActive(false, false);
        }
        gEntity = entity;
        if (!gEntity)
        {
            gStopMove = false;
            drawMovePath(null);
            yield break;
        }
        else
        {
            myGUI.SetAbilitiesBarActive(false);
            Camera.main.GetComponent<AudioListener>().enabled = false;
            gCamera.GetComponent<AudioListener>().enabled = true;
            
            EntityInfo entInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if (entInfo)
            {
                if (bPlayerTurn)
                {
                    cameraScript.SetTargetOnTile(entInfo.GetTile(), entInfo);
                    myGUI.UpdateAbilitiesBar(entInfo);
                    myGUI.SetAbilitiesBarActive(true);

                    entInfo.removeMessages();
                    myGUI.AddButton();

                    // Set the current ability
                    setAbilityGivenType(Abilities.ATTACK);

                    while (gCameraTarget == null)
                        yield return new WaitForSeconds(0.01f);
                    if (snap)
                        SnapCamera(entity.position);
                    else
                        MoveCamera(entity.position);
                    gCamera.GetComponent<DungeonCamera>().gLocked = false;
                }
                else
                {
                    cameraScript.SetTargetOnTile(entInfo.GetTile(), entInfo);
                    cameraScript.ToggleEnemyHealthBars(true);
                    EnemyBehavior myEB = entInfo.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
                    if (myEB && myEB.attackToUse)
                    {
                        myEB.attackToUse.TogglePotentialTilIndicators(true, entInfo);
                    }
                }
                entInfo.SetHighlight(!bPlayerTurn);
                entInfo.setHealthBarActive(bPlayerTurn, false);

				if(bPlayerTurn){
					EscortBehavior escortscript = entity.gameObject.GetComponent<EscortBehavior>();
					if(escortscript != null)
						myGUI.setDirtySave();
				}

                onEntityChanged();
            }
        }
    }
#endif

    public virtual void CreateMoveTileCache()
    {
        int i = 0;
        if (gEntity && bPlayerTurn)
        {
            EntityInfo entInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if (entInfo)
            {
                UnityScript.Lang.Array targetTiles = new UnityScript.Lang.Array();
                UnityScript.Lang.Array tileList = new UnityScript.Lang.Array();
                Vector2 tileToTest = new Vector2();
                Transform tileObj = null;
                int tileListReach;
                if (!bFreeMove)
                {
                    for (i = 1; i <= entInfo.getMovement(); i++)
                    {
                        tileList = CreateTileListForMove(i, gEntity);
                        targetTiles = targetTiles.Concat(tileList, new object[0]);
                    }
                    // Get potential trap tiles
                    for (i = 1; i <= 3; i++)
                    {
                        tileList = CreateTileListForTraps(i, gEntity);
                        targetTiles = targetTiles.Concat(tileList, new object[0]);
                    }

                    tileListReach = 1;
                    if (!entInfo.bHasAttacked)
                    {
                        tileToTest = new Vector2(-gEntity.position.z / 10, gEntity.position.x / 10);
                        tileObj = getTileAtPosition(tileToTest);
                        targetTiles.Push(tileObj);
                        tileListReach = (int)entInfo.getRange().y;
                    }

                    tileListReach += entInfo.getMovement();
                    
                    for (i = 1; i <= tileListReach; i++)
                    {
                        tileList = CreateTileListForInteract(i, gEntity);
                        targetTiles = targetTiles.Concat(tileList, new object[0]);
                    }
                }
                else
                {
                    for (i = 0; i < gPlayerList.length; i++)
                    {
                        Transform thisPlayer = ((gPlayerList[i] is Transform) ? ((Transform)(gPlayerList[i])) : ((Transform)RuntimeServices.Coerce(gPlayerList[i], typeof(Transform))));
                        EntityInfo thisEntInfo = !thisPlayer ? null : (thisPlayer.GetComponent(typeof(EntityInfo)) as EntityInfo);
                        if (thisEntInfo && !thisEntInfo.bEntityHidden)
                        {
                            tileToTest = new Vector2(-thisPlayer.position.z / 10, thisPlayer.position.x / 10);
                            tileObj = getTileAtPosition(tileToTest);
                            targetTiles.Push(tileObj);
                        }
                    }
                }
                entInfo.BuildPathCache((Transform[])targetTiles.ToBuiltin(typeof(Transform)));
                targetTiles = null;
                tileList = null;
            }
        }
        else
            DrawMoveIndicatorTiles();
        return;
    }

    public virtual void SnapCamera(Vector3 newPos)
    {
        SnapCamera(newPos, 0.5f);
    }

    public virtual void SnapCamera(Vector3 newPos, float snapTime)
    {
        Debug.Log(("SnapCamera: " + newPos));
        gCameraTarget.position = new Vector3(newPos.x, gCameraTarget.position.y, newPos.z);
        PauseGame(true);
        Transform cameraTarget = cameraScript.GetCameraTarget();
        Vector3 cameraPos = cameraScript.GetCameraPos();
        Hash tweenArgs = new Hash();
        tweenArgs.Add("position", cameraPos);
        tweenArgs.Add("time", snapTime);
        tweenArgs.Add("easeType", iTween.EaseType.easeOutCubic);
        tweenArgs.Add("onComplete", "UnlockCamera");
        iTween.MoveTo(gCamera, tweenArgs);
    }

    public virtual Transform GetEntity()
    {
        return gEntity;
    }

    public virtual Transform GetSelected()
    {
        return gSelection;
    }

    public virtual void cycleAbility(bool next)
    {
        if (bGameOver || !gEntity || !bPlayerTurn)
            return;

        EntityInfo entInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        if (entInfo)
        {
            int numOfAbilities = entInfo.attacks.Length;
            if (entInfo.attacks.Length <= 1)
                return;

            int thisAttackIndex = entInfo.getCurrentAttackIndex();
            bool bToggleOffHealthbar = false;
            if (entInfo.getCurrentAttack().healing && gOther)
            {
                EntityInfo oEntInfo = gOther.GetComponent(typeof(EntityInfo)) as EntityInfo;
                if (oEntInfo && !oEntInfo.IsEnemy)
                    bToggleOffHealthbar = true;
            }

            int oldAttackIndex = thisAttackIndex;
            if (next)
            {
                thisAttackIndex = (thisAttackIndex + 1) % numOfAbilities;
                while (!entInfo.attacks[thisAttackIndex].enabled && thisAttackIndex != oldAttackIndex)
                    thisAttackIndex = (thisAttackIndex + 1) % numOfAbilities;
            }
            else
            {
                thisAttackIndex = (thisAttackIndex + numOfAbilities - 1) % numOfAbilities;
                while (!entInfo.attacks[thisAttackIndex].enabled && thisAttackIndex != oldAttackIndex)
                    thisAttackIndex = (thisAttackIndex + numOfAbilities - 1) % numOfAbilities;
            }
            entInfo.setCurrentAttackIndex(thisAttackIndex);

            if (!entInfo.IsEnemy && entInfo.getCurrentAttack().healing && entInfo.getRange().y > 0)
            {
				if (entInfo.getCurrentAttack().statusEffect.statusType != statusEffects.DEFEND)
                    cameraScript.TogglePlayerHealthBars(true);
            }
            else
                cameraScript.TogglePlayerHealthBars(false);


            if (gOther || gSelection)
            {
                Transform oldSelect = this.gSelection;
                Transform oldOther = this.gOther;
                this.gSelection = null;
                this.gOther = null;
                if (bToggleOffHealthbar)
                    drawMovePath(null);
                else
                    SelectTile(oldSelect, oldOther);
            }
            else
                drawMovePath(null);

            ForceDisplayStats();
        }
    }

    public virtual void cycleEntity(bool next)
    {
        Transform[] ents = null;
        if (bPlayerTurn)
            ents = (Transform[])gPlayerList.ToBuiltin(typeof(Transform));
        else
            ents = (Transform[])gEnemyList.ToBuiltin(typeof(Transform));

        int numOfEnts = ents.Length;
        if (bGameOver)
            return;

        if (!gEntity || numOfEnts <= 1)
        {
            if (!bPlayerTurn)
                StartCoroutine(EndTurn());
            return;
        }

        int thisEntity = 0;
        for (thisEntity = 0; thisEntity < ents.Length; thisEntity++)
            if (ents[thisEntity] == gEntity)
                break;

        if (thisEntity >= numOfEnts)
        {
            Debug.LogWarning("CycleEntity - Current entity is not on the respective list.");
            thisEntity = 0;
        }
        
        if (next)
        {
            thisEntity = (thisEntity + 1) % numOfEnts;
            if (!bPlayerTurn && thisEntity == 0)
            {
                StartCoroutine(EndTurn());
                return;
            }
        }
        else
            thisEntity = (thisEntity + numOfEnts - 1) % numOfEnts;

        StartCoroutine(setEntity(ents[thisEntity], true));
        return;
    }

    public virtual void KillEntity(Transform deadEntity)
    {
        EntityInfo dEntInfo = deadEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        if (dEntInfo)
        {
            dEntInfo.RemoveAllStatusEffects();

            if (dEntInfo.IsEnemy)
            {
                for (int i = 0; i < gPlayerList.length; i++)
                {
                    Transform thisPlayer = ((gPlayerList[i] is Transform) ? ((Transform)(gPlayerList[i])) : ((Transform)RuntimeServices.Coerce(gPlayerList[i], typeof(Transform))));
                    if (thisPlayer)
                    {
                        PlayerInfo thisInfo = (thisPlayer.GetComponent(typeof(PlayerInfo)) as PlayerInfo);
                        if (thisInfo)
                            thisInfo.AddXP(dEntInfo.XPValue);
                    }
                }
                statXPEarned += dEntInfo.XPValue;
                myGUI.AddXPMessage(dEntInfo.stats.entityName, dEntInfo.XPValue);
            }
            else
            {
                bool isEscortDead = false;
                if (deadEntity == gEscort)
                {
                    isEscortDead = true;
                    gEscort = null;
                }
                myGUI.AddMessage((dEntInfo.stats.entityName + " has died!"), Color.red);

                bool bIsAllDead = true;
                for (int i = 0; i < gPlayerList.length; i++)
                {
                    EntityInfo myDInfo = (gPlayerList[i] as Transform).GetComponent(typeof(EntityInfo)) as EntityInfo;
                    if (myDInfo.getHealth() > 0)
                        bIsAllDead = false;
                }

                if (bIsAllDead)
                    myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 85), true);
                else if (bResetOnDeath)
                {
                    bGameOver = true;
                    myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 86), true);
                }
                else if (isEscortDead)
                {
                    bGameOver = true;
                    myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 87), true);
                }
            }
        }
    }

    public virtual void CleanEntityFromLists(Transform deadEntity)
    {
        EntityInfo dEntInfo = deadEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        if (dEntInfo)
        {
            UnityScript.Lang.Array thisList = !dEntInfo.IsEnemy ? gPlayerList : gEnemyList;

            if (!dEntInfo.IsEnemy)
            {
                for (int i = 0; i < gEnemyList.length; i++)
                {
                    Transform thisEnemy = ((gEnemyList[i] is Transform) ? ((Transform)(gEnemyList[i])) : ((Transform)RuntimeServices.Coerce(gEnemyList[i], typeof(Transform))));

                    EnemyBehavior myEB = thisEnemy.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
                    myEB.CleanupSeenLists(deadEntity);
                }
            }
            else 
            {
                CheckForGoldDrop(dEntInfo);
                cameraScript.ToggleEnemyHealthBars(false);
            }

            for (int i = 0; i < thisList.length; i++)
            {
                if (RuntimeServices.EqualityOperator(thisList[i], deadEntity))
                {
                    thisList.RemoveAt(i);
                    break;
                }
            }

            Transform deadEntityTile = dEntInfo.GetTile();
            if (deadEntityTile)
                EnableNodeAtPosition(deadEntityTile.position, true, 4, dEntInfo);
           
            dEntInfo.setPosition(new Vector2(0, 0));

            if (dEntInfo.IsEnemy)
            {
                CheckForTriggeredObjectives(deadEntity);
                if (bPlayerTurn)
                    CheckForFreeMove(true);
            }
        }
        if (gPlayerList.length <= 0)
        {
            myGUI.displayWinLoseText(false);
            bGameOver = true;
        }
    }

    public virtual void EnableEntity(Transform entity)
    {
        if (!entity)
            return;

        EntityInfo entInfo = entity.GetComponent(typeof(EntityInfo)) as EntityInfo;
        if (entInfo)
        {
            bool canSwap = false;
            if (entity.gameObject.active)
                canSwap = true;

            entity.gameObject.SetActive(true);
            foreach (TrailRenderer TR in entInfo.slashFX)
                TR.gameObject.active = false;

            if (PlayerPrefsScript.GetBool("bBlobShadows") == false && entInfo.gBlobShadow)
                entInfo.gBlobShadow.SetActive(false);

            if (!canSwap)
                entInfo.setHealth(entInfo.getHealthMax());
            entInfo.setDM(this, gDungeon);
            entInfo.setPosition(entity.position);

            Transform oldNode = entInfo.GetTile();
            if (oldNode)
                EnableNodeAtPosition(oldNode.position, false, 4, entInfo);

            registerEntity(entity);
            EnemyBehavior myBehavior = entity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
            if (myBehavior)
            {
                myBehavior.CheckEnemyTargets((Transform[])gPlayerList.ToBuiltin(typeof(Transform)), false);
                CheckForFreeMove(!bInitialSetup);
            }
        }
    }
}
