using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class DungeonMaster : MonoBehaviour
{
    public virtual void CheckForTriggeredObjectives(Transform deadEntity)
    {
        GameObject fromPath = GameObject.Find("Dungeon/Triggers");
        if ((bool)fromPath)
        {
            Component[] componentsInChildren = fromPath.transform.GetComponentsInChildren(typeof(TriggerInfo));
            int index = 0;
            for (int length = componentsInChildren.Length; index < length; ++index)
            {
                if (((TriggerInfo)componentsInChildren[index]).bObjective || ((TriggerInfo)componentsInChildren[index]).bMultiStateObjective)
                    ((TriggerInfo)componentsInChildren[index]).Trigger(deadEntity);
            }
        }
    }

    public virtual void CheckForGoldDrop(EntityInfo entityInfo)
    {
        int noDropChance = 30;
        if (PlayerPrefsScript.difficulty == 0)
            noDropChance = 80;
        else if (PlayerPrefsScript.difficulty == 1)
            noDropChance = 50;
        else if (!bNormalGoldDrop)
            noDropChance = 0;
        if (UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 100))) < noDropChance)
            return;
        Transform tileTransform = entityInfo.GetTile();
        if (!tileTransform)
            return;
        TileInfo tileInfo = tileTransform.GetComponent(typeof(TileInfo)) as TileInfo;
        if (!tileInfo)
            return;
        SpawnGoldAtTile(tileInfo, 10);
    }

    public virtual void SpawnGoldAtTile(TileInfo tileInfo, int amount)
    {
        DungeonReward dungeonReward = tileInfo.gReward;
        if (!dungeonReward)
        {
            GameObject gameObject = (GameObject)Instantiate(gDungeon.rewardObject, tileInfo.transform.position, gDungeon.rewardObject.transform.rotation);
            dungeonReward = gameObject.GetComponent(typeof(DungeonReward)) as DungeonReward;
            tileInfo.gReward = dungeonReward;
        }
        if ((bool)dungeonReward)
            dungeonReward.SpawnGold(tileInfo, amount);

		sSpawnedRewards.Push (tileInfo.gameObject.name);
    }

    public virtual void SpawnTrophyAtTile(TileInfo tileInfo) {}

    public virtual Transform[] GetPlayerList() => (Transform[]) gPlayerList.ToBuiltin(typeof(Transform));

    public virtual Transform[] GetEnemyList() => (Transform[]) gEnemyList.ToBuiltin(typeof(Transform));

    public virtual Transform GetEscort() => gEscort;

    public virtual void CheckForFreeMove(bool runCombatText)
    {
        Transform[] enemies = (Transform[]) gEnemyList.ToBuiltin(typeof(Transform));
        int i = 0;
        for (; i < enemies.Length; ++i)
        {
            EnemyBehavior enemyBehavior = enemies[i].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
            if (!enemyBehavior || enemyBehavior.GetTargetCount() <= 0)
                continue;
            if (bFreeMove)
            {
                bFreeMove = false;
                bNormalGoldDrop = true;
                if ((bool)gEntity)
                    AddEventToQueue(gameObject, "EndGroupMove", null);
                if (runCombatText)
                {
                    Debug.Log("CheckForFreeMove() - Turning Combatonofftext on");
                    combatOnOffText.gameObject.SetActive(true);
                    AddEventToQueue(combatOnOffText.gameObject, "StartCombat", null);
                }
            }
            return;
        }
        Debug.Log("bFreeMove = " + bFreeMove);
        Transform[] builtin = (Transform[]) gPlayerList.ToBuiltin(typeof(Transform));
        if (!bFreeMove)
        {
            int index = 0;
            for (; index < builtin.Length; ++index)
            {
                EntityInfo enemyBehavior = builtin[index].GetComponent(typeof(EntityInfo)) as EntityInfo;
                enemyBehavior.EndTurn();
            }
            bFreeMove = true;
            AddEventToQueue(gameObject, "BeginGroupMove", null);
            if (bStartOver)
            {
                Debug.Log("CheckForFreeMove() 2 - Turning Combatonofftext on");
                combatOnOffText.gameObject.SetActive(true);
                AddEventToQueue(combatOnOffText.gameObject, "EndCombat", null);
            }
            myGUI.ToggleEndTurn(false);
        }
        else
        {
            if (!bFreeMove || !bFirstLoop)
                return;
            AddEventToQueue(gameObject, "BeginGroupMove", null);
        }
    }

    public virtual void BeginGroupMove()
    {
        Debug.LogWarning("BeginGroupMove!!!");
        int i = 0;
        bool foundLeader = false;
        Renderer renderer = null;
        Transform tileTransform = null;
        TileInfo tileInfo = null;
        BoxCollider boxCollider = null;
        RefreshPlayerInfoList();
		cameraScript.TogglePlayerHealthBars(false);
		for (i = 0; i < gPlayerInfoList.Length; ++i)
		{
			if ((bool)((UnityEngine.Object)gPlayerInfoList [i])) {
				if (!foundLeader) {
					foundLeader = true;
					if (allowGroupMove)
						StartCoroutine (setEntity (gPlayerInfoList [i].transform, true));
					gPlayerInfoList [i].RemoveAllStatusEffects ();
					gPlayerInfoList [i].setHealth (gPlayerInfoList [i].getHealthMax ());
					foreach (Renderer componentsInChild in gPlayerInfoList[i].GetComponentsInChildren(typeof(Renderer)))
					{
						renderer = (Renderer)componentsInChild;
						if (!renderer.enabled && (renderer.gameObject).name != "HealthBar")
							renderer.enabled = true;
					}
					if (i == 2)
						gPlayerInfoList [i].setCurrentAttackIndex (1);
					else
						gPlayerInfoList [i].setCurrentAttackIndex (0);
				} else {
					gPlayerInfoList [i].RemoveAllStatusEffects ();
					gPlayerInfoList [i].setHealth (gPlayerInfoList [i].getHealthMax ());
					if (i == 2)
						gPlayerInfoList [i].setCurrentAttackIndex (1);
					else
						gPlayerInfoList [i].setCurrentAttackIndex (0);
					if (allowGroupMove) {
						foreach (Renderer componentsInChild in gPlayerInfoList[i].GetComponentsInChildren(typeof(Renderer)))
						{
							renderer = (Renderer)componentsInChild;
							if (renderer.enabled && (renderer.gameObject).name != "HealthBar")
								renderer.enabled = false;
						}
						if ((bool)gPlayerInfoList [i].myCollider)
						{
							boxCollider = gPlayerInfoList [i].myCollider.GetComponent (typeof(BoxCollider)) as BoxCollider;
							if ((bool)boxCollider)
								boxCollider.enabled = false;
						}
						gPlayerInfoList [i].bEntityHidden = true;
						tileTransform = gPlayerInfoList [i].GetTile ();
						tileInfo = !(bool)tileTransform ? null : tileTransform.GetComponent (typeof(TileInfo)) as TileInfo;
						if ((bool)tileInfo) {
							tileInfo.setEntity (null);
							EnableNodeAtPosition (tileTransform.position, true, 4, null);
						}
					}
				}
			}
		}
        if ((bool)gEscort)
        {
            EntityInfo escortInfo = gEscort.GetComponent(typeof(EntityInfo)) as EntityInfo;
            EscortBehavior escortBehavior = gEscort.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
            escortBehavior.bGroupMove = true;
            escortInfo.RemoveAllStatusEffects();
            escortInfo.setHealth(escortInfo.getHealthMax());
            if (allowGroupMove)
            {
                foreach (Renderer componentsInChild in gEscort.GetComponentsInChildren(typeof(Renderer)))
                {
                    renderer = (Renderer)componentsInChild;
                    if (renderer.enabled && (renderer.gameObject).name != "HealthBar")
                        renderer.enabled = false;
                }
                if ((bool)escortInfo.myCollider)
                {
                    boxCollider = escortInfo.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
                    if ((bool)boxCollider)
                        boxCollider.enabled = false;
                }
                escortInfo.bEntityHidden = true;
                tileTransform = escortInfo.GetTile();
                tileInfo = !(bool)tileTransform ? null : tileTransform.GetComponent(typeof(TileInfo)) as TileInfo;
                if ((bool)tileInfo)
                {
                    tileInfo.setEntity(null);
                    EnableNodeAtPosition(tileTransform.position, true, 4, null);
                }
            }
        }
        ForceDisplayStats();
        NextEventFromQueue();
    }

#if false // Older EndGroupMove, left out: it calls members that exist nowhere; DungeonMaster.9.cs holds the one in use
    public virtual IEnumerator EndGroupMove()
    {
        Debug.LogWarning("EndGroupMove!!!");
        int index1 = 0;
        Renderer renderer;
        Transform tileTransform;
        TileInfo tileInfo;
        BoxCollider boxCollider2;
        cameraScript.TogglePlayerHealthBars(true);
        if (allowGroupMove)
        {
            for (; index1 < gPlayerInfoList.Length; ++index1)
            {
                if ((bool)(UnityEngine.Object)gPlayerInfoList[index1])
                {
                    if (index1 == 0)
                    {
                        if (allowGroupMove)
                            StartCoroutine(setEntity(gPlayerInfoList[0].transform, true));
                        gPlayerInfoList[index1].RemoveAllStatusEffects();
                        gPlayerInfoList[index1].setHealth(gPlayerInfoList[index1].getHealthMax());
                        foreach (Renderer componentsInChild in gPlayerInfoList[index1].GetComponentsInChildren(typeof(Renderer)))
                        {
                            renderer = (Renderer)componentsInChild;
                            if ((bool)((UnityEngine.Object)renderer) && !renderer.enabled && renderer.gameObject.name != "HealthBar")
                                renderer.enabled = true;
                        }
                        if (index1 == 2)
                            gPlayerInfoList[index1].setCurrentAttackIndex(1);
                        else
                            gPlayerInfoList[index1].setCurrentAttackIndex(0);
                    }
                    else
                    {
                        gPlayerInfoList[index1].RemoveAllStatusEffects();
                        gPlayerInfoList[index1].setHealth(gPlayerInfoList[index1].getHealthMax());
                        if (index1 == 2)
                            gPlayerInfoList[index1].setCurrentAttackIndex(1);
                        else
                            gPlayerInfoList[index1].setCurrentAttackIndex(0);
                        foreach (Renderer componentsInChild in gPlayerInfoList[index1].GetComponentsInChildren(typeof (Renderer)))
                        {
                            renderer = (Renderer)componentsInChild;
                            if ((bool)((UnityEngine.Object)renderer) && !renderer.enabled && renderer.gameObject.name != "HealthBar")
                                renderer.enabled = true;
                        }
                        if ((bool)gPlayerInfoList[index1].myCollider)
                        {
                            boxCollider2 = gPlayerInfoList[index1].myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
                            if ((bool)boxCollider2)
                                boxCollider2.enabled = true;
                        }
                        gPlayerInfoList[index1].bEntityHidden = false;
                        Transform transform = gPlayerInfoList[index1].GetTile();
                        tileInfo = !(bool)transform ? null : transform.GetComponent(typeof(TileInfo)) as TileInfo;
                        if ((bool)tileInfo)
                        {
                            tileInfo.setEntity(gPlayerInfoList[index1].transform);
                            SetNodeOccupied(transform.position, gPlayerInfoList[index1].transform);
                        }
                    }
                }
            }
            if ((bool)gEscort)
            {
                EntityInfo component = gEscort.GetComponent(typeof(EntityInfo)) as EntityInfo;
                EscortBehavior escortBehavior = gEscort.GetComponent(typeof(EscortBehavior)) as EscortBehavior;
                escortBehavior.bGroupMove = false;
                component.RemoveAllStatusEffects();
                component.setHealth(component.getHealthMax());
                foreach (Renderer componentsInChild in gEscort.GetComponentsInChildren(typeof(Renderer)))
                {
                    renderer = (Renderer)componentsInChild;
                    if ((bool)((UnityEngine.Object)renderer) && !renderer.enabled && renderer.gameObject.name != "HealthBar")
                        renderer.enabled = true;
                }
                if ((bool)component.myCollider)
                {
                    boxCollider2 = component.myCollider.GetComponent(typeof(BoxCollider)) as BoxCollider;
                    if ((bool)boxCollider2)
                        boxCollider2.enabled = true;
                }
                component.bEntityHidden = false;
                tileTransform = component.GetTile();
                tileInfo = !(bool)tileTransform ? null : tileTransform.GetComponent(typeof(TileInfo)) as TileInfo;
                if ((bool)tileInfo)
                {
                    tileInfo.setEntity(escortBehavior.transform);
                    SetNodeOccupied(tileTransform.position, escortBehavior.transform);
                }
                yield return StartCoroutine(EndCheckForTriggeredObjectives(null));
            }
            yield return StartCoroutine(EndNormalGoldDrop(null));
        }
        Debug.LogWarning("EndGroupMove2!!!");
        RefreshPlayerInfoList();
        Transform[] builtin = (Transform[])gPlayerList.ToBuiltin(typeof(Transform));
        for (int index2 = 0; index2 < builtin.Length; ++index2)
        {
            Transform tileTrans = (builtin[index2].GetComponent(typeof(EntityInfo)) as EntityInfo).GetTile();
            if ((bool)tileTrans)
            {
                tileInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
                if ((bool)tileInfo)
                {
                    tileInfo.DetectPlayerPresence(null);
                    if (tileInfo.CheckForMultiplePlayers())
                        yield return StartCoroutine(EndNextFromQueue(false));
                }
            }
        }
        if ((bool)gCursorInfo.gCurrentTile)
        {
            Component[] componentsInChildren2 = gCursorInfo.gCurrentTile.GetComponentsInChildren(typeof(TileTextBehavior));
            int index3 = 0;
            for (int length = componentsInChildren2.Length; index3 < length; ++index3)
            {
                if (((TileTextBehavior)componentsInChildren2[index3]).tileScript is TorchScript)
                    ((TorchScript)((TileTextBehavior)componentsInChildren2[index3]).tileScript).Refresh();
            }
        }
        NextEventFromQueue();
    }
#endif
    
    public virtual void EnableGroupMove(bool enable)
    {
        allowGroupMove = enable;
        if (enable && bFreeMove)
            AddEventToQueue(gameObject, "BeginGroupMove", null);
        else if (!enable && bFreeMove)
            AddEventToQueue(gameObject, "EndGroupMove", null);
    }

    public virtual void ShakeCamera(float shakeDuration)
    {
        Hashtable hashtable =new Hashtable();

        hashtable.Add("x", 2f);
        hashtable.Add("y", 2f);
        hashtable.Add("time", shakeDuration);
        iTween.ShakePosition(gCameraTarget.gameObject, hashtable);
        hashtable = null;
    }

    public virtual int GetTileDistance(Vector3 sourceTilePos, Vector3 targetTilePos)
    {
        float num1 = Mathf.Abs(Mathf.Abs(sourceTilePos.x) - Mathf.Abs(targetTilePos.x));
        float num2 = Mathf.Abs(Mathf.Abs(sourceTilePos.z) - Mathf.Abs(targetTilePos.z));
        return (int) ((num1 + num2) / 10);
    }

    public virtual bool IsTileAdjacent(Vector3 sourceTilePos, Vector3 targetTilePos)
    {
        float num1 = Mathf.Abs(Mathf.Abs(sourceTilePos.x) - Mathf.Abs(targetTilePos.x));
        float num2 = Mathf.Abs(Mathf.Abs(sourceTilePos.z) - Mathf.Abs(targetTilePos.z));
        return num1 + num2 <= 10;
    }

    public virtual Vector2 ConvertWorldPosToTilePos(Vector3 worldPos) => new Vector2(UnityBuiltins.parseInt(Mathf.Round(-worldPos.z / 10)), UnityBuiltins.parseInt(Mathf.Round(worldPos.x / 10)));

    public virtual Vector3 GetCursorPosition() => gCursor.position;

    public virtual void SetCursorPosition(Vector3 targetPos)
    {
        if (!gCursor.gameObject.active)
            return;
        gCursor.position = new Vector3(targetPos.x, gCursor.position.y, targetPos.z);
        Vector3 position = gCursor.position;
        position.y = gCameraTarget.position.y;
        GameObject gameObject = gCameraTarget.gameObject;
        Boo.Lang.Hash hash = new Boo.Lang.Hash();
        hash.Add("position", position);
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeOutCubic);
        hash.Add("onCompleteTarget", this.gameObject);
        hash.Add("onComplete", "CursorComplete");
        iTween.MoveTo(gameObject, hash);
        UpdateCursorTarget(position);
    }

    public virtual void MoveCursorNotCamera(Vector3 targetPos)
    {
        if (!gCursor.gameObject.active)
            return;
        gCursor.position = new Vector3(targetPos.x, gCursor.position.y, targetPos.z);
        Vector3 cursorPos = gCursor.position;
        cursorPos.y = gCameraTarget.position.y;
        UpdateCursorTarget(cursorPos);
    }

    public virtual void CursorComplete() => targetXYChanged = true;

    public virtual void UpdateCursorTarget(Vector3 cursorPos)
    {
        gCursorInfo.SetCurrentWall(null);
        WallInfo wallAtPosition = GetWallAtPosition(new Vector2(UnityBuiltins.parseInt(Mathf.Round(cursorPos.x / 10)), UnityBuiltins.parseInt(Mathf.Round(-cursorPos.z / 10))));
        if ((bool)wallAtPosition)
            gCursorInfo.SetCurrentWall(wallAtPosition.transform);
        else
        {
            TileInfo tileInfoAtPosition = GetTileInfoAtPosition(new Vector2(UnityBuiltins.parseInt(Mathf.Round(-cursorPos.z / 10)), UnityBuiltins.parseInt(Mathf.Round(cursorPos.x / 10))));
            if ((bool)tileInfoAtPosition)
            {
                GameObject gObject1 = tileInfoAtPosition.gObject;
                SecretDoorInfo secretDoorInfo = !(gObject1 && tileInfoAtPosition.gObject.active) ? null : tileInfoAtPosition.gObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
                if ((bool)secretDoorInfo)
                    gCursorInfo.SetCurrentWall(secretDoorInfo.transform);
                Transform tileObject = tileInfoAtPosition.GetTileObject();
                EnemyBehavior enemyBehavior = !(bool)tileObject ? null : tileObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
                if ((bool)tileObject && tileObject != gEntity && (!(bool)enemyBehavior || enemyBehavior.bEnemyVisible))
                {
                    gCursorTarget = tileObject;
                    return;
                }
            }
            gCursorTarget = null;
        }
    }

    public virtual void UpdateCursorVisibility()
    {
        if (!bConsoleControls)
            return;
        if (!bPlayerTurn)
        {
            if (!gCursor.gameObject.active)
                return;
            gCursor.gameObject.active = false;
        }
        else
        {
            if (gCursor.gameObject.active)
                return;
            gCursor.gameObject.active = true;
            SetCursorPosition(gEntity.position);
        }
    }

    public virtual void MoveCursor(Vector2 thisDirection)
    {
        Vector3 cursorPosition = GetCursorPosition();
        Vector3 targetPos = new Vector3(cursorPosition.x + thisDirection.x, cursorPosition.y, cursorPosition.z + thisDirection.y);
        if (!gDungeon.positionViewable(new Vector2(UnityBuiltins.parseInt(Mathf.Round(-targetPos.z / 10)), UnityBuiltins.parseInt(Mathf.Round(targetPos.x / 10)))))
            return;
        SetCursorPosition(targetPos);
    }

    public virtual void ResetCamera()
    {
        DungeonGUI dungeonGui = myGUI;
        if (dungeonGui.InputBlocked() || bGameOver || !bPlayerTurn)
            return;
        StartCoroutine(setEntity(gEntity, true));
    }

    public virtual void RotateCamera(bool bLeft)
    {
        PauseGame(true);
        DungeonCamera dungeonCamera = gCamera.GetComponent(typeof(DungeonCamera)) as DungeonCamera;
        if (bLeft)
            dungeonCamera.RotateAround(90f);
        else
            dungeonCamera.RotateAround(-90f);
    }

    public virtual void SaveWalls()
    {
        if (gHiddenWallsList == null)
            return;
        int index;
        if (gHiddenWallsListDuplicate == null)
            gHiddenWallsListDuplicate = new bool[gHiddenWallsList.Length];
        for (index = 0; index < gHiddenWallsList.Length; ++index)
        {
            gHiddenWallsListDuplicate[index] = gHiddenWallsList[index];
        }
    }

    public virtual void RestoreHiddenWalls()
    {
        int index;
        Debug.Log("gHiddenWallList: " + gHiddenWallsList.Length);
        for (index = 0; index < gHiddenWallsList.Length; ++index)
        {
            gHiddenWallsList[index] = gHiddenWallsListDuplicate[index];
            if (gHiddenWallsListDuplicate[index])
                gDungeon.GetWallInfo1D(gHiddenWallIndexes[index]).SetBlockingSight(true);
        }
    }

    public virtual void ClearWalls()
    {
        if (gHiddenWallsList == null)
            return;
        for (int index = 0; index < gHiddenWallsList.Length; ++index)
        {
            if (!gHiddenWallsList[index])
                continue;
            gDungeon.GetWallInfo1D(gHiddenWallIndexes[index]).SetBlockingSight(false);
            gHiddenWallsList[index] = false;
        }
        for (int index = 0; index < gHiddenDoorList.Length; ++index)
        {
            if (gHiddenDoorList[index].GetBlockingSight())
                gHiddenDoorList[index].SetBlockingSight(false);
        }
        SecretDoorInfo[] builtin = (SecretDoorInfo[]) gHiddenSecretList.ToBuiltin(typeof(SecretDoorInfo));
        for (int index = 0; index < builtin.Length; ++index)
            builtin[index].SetBlockingSight(false);
        gHiddenSecretList.Clear();
    }

    public virtual bool CanSave() {
        EntityInfo component = null;
        if ((bool)gEntity) {
            component = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
            if ((bool) component && !component.IsMoving() && !gBlockInput && bPlayerTurn)
                return true;
        }
        Debug.Log("Can't Save - " + component + ", " + gBlockInput + ", " + bPlayerTurn);
        return false;
    }

    public virtual void SaveGameSequential(int whichSave)
    {
        var gameObject = GameObject.Find("EasySave Master Object");
        if ((bool)gameObject) {
            var esMasterObject = gameObject.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
            if (gDungeon.bChallenge)
                esMasterObject.SaveGame(4);
            else
                esMasterObject.SaveGame(whichSave);
        }
    }
    
    public virtual void CloudSave(int index)
    {
        if (Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
        {
            string fileName = null;
            if (index == 1) fileName = "sequentialSaveAuto.txt";
            else if (index == 2) fileName = "sequentialSaveUser.txt";
            var raw1 = ES2.LoadRaw(fileName);
			var base64String1 = Convert.ToBase64String(raw1);
			Debug.Log("Cloud Save: " + base64String1);
            ES2.Save(PlayerPrefs.GetInt("GoldAmount"), "AdditionalStuff.txt?tag=GoldAmount");
            ES2.Save(PlayerPrefs.GetInt("SaveLevel"), "AdditionalStuff.txt?tag=SaveLevel");
            ES2.Save(PlayerPrefs.GetString("autoSaveDate"), "AdditionalStuff.txt?tag=autoSaveDate");
            if (PlayerPrefs.HasKey("AutoInventoryIDList"))
            {
                Debug.Log("Saving AutoInventoryIDList");
                ES2.Save(PlayerPrefsX.GetIntArray("AutoInventoryIDList"), "AdditionalStuff.txt?tag=AutoInventoryIDList");
            }
            if (PlayerPrefs.HasKey("AutoInventoryCountList"))
            {
                Debug.Log("Saving AutoInventoryCountList");
                ES2.Save(PlayerPrefsX.GetIntArray("AutoInventoryCountList"), "AdditionalStuff.txt?tag=AutoInventoryCountList");
            }
            ES2.Save(PlayerPrefs.GetString("userSaveDate"), "AdditionalStuff.txt?tag=userSaveDate");
            if (PlayerPrefs.HasKey("UserInventoryIDList"))
            {
                Debug.Log("Saving UserInventoryIDList");
                ES2.Save(PlayerPrefsX.GetIntArray("UserInventoryIDList"), "AdditionalStuff.txt?tag=UserInventoryIDList");
            }
            if (PlayerPrefs.HasKey("UserInventoryCountList"))
            {
                Debug.Log("Saving UserInventoryCountList");
                ES2.Save(PlayerPrefsX.GetIntArray("UserInventoryCountList"), "AdditionalStuff.txt?tag=UserInventoryCountList");
            }
            var raw2 = ES2.LoadRaw("AdditionalStuff.txt");
			var base64String2 = Convert.ToBase64String(raw2);
			Debug.Log("Cloud Save Additions: " + base64String2);
        }
    }

    public virtual void SaveFogVisibility(Vector2 tilePos)
    {
        if (tilePos.y < 0 || tilePos.y >= (double) gDungeon.gDungeonHeight || (tilePos.x < 0 || tilePos.x >= (double) gDungeon.gDungeonWidth))
            return;
        gFogVisibilitySave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)] = true;
    }

    public virtual bool LoadFogVisibility(Vector2 tilePos) => !!gDungeon && tilePos.y >= 0 && (tilePos.y < (double) gDungeon.gDungeonHeight && tilePos.x >= 0) && tilePos.x < (double) gDungeon.gDungeonWidth && gFogVisibilitySave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)];

    public virtual void SaveReward(Vector2 tilePos, int amount)
    {
        if (!gDungeon)
            gDungeon = GetComponent(typeof(Dungeon)) as Dungeon;
        if (tilePos.y < 0 || tilePos.y >= (double) gDungeon.gDungeonHeight || (tilePos.x < 0 || tilePos.x >= (double) gDungeon.gDungeonWidth))
            return;
        gRewardSave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)] = amount;
    }

    public virtual int LoadReward(Vector2 tilePos) => !gDungeon || tilePos.y < 0 || tilePos.y >= (double) gDungeon.gDungeonHeight || (tilePos.x < 0 || tilePos.x >= (double) gDungeon.gDungeonWidth) ? 0 : gRewardSave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)];

    public virtual void SaveWaterLevel(Vector2 tilePos, bool raised)
    {
        if (tilePos.y < 0 || tilePos.y >= (double) gDungeon.gDungeonHeight || (tilePos.x < 0 || tilePos.x >= (double) gDungeon.gDungeonWidth))
            return;
        gWaterLevelSave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)] = raised;
    }

    public virtual bool LoadWaterLevel(Vector2 tilePos) => !gDungeon || tilePos.y < 0 || tilePos.y >= (double) gDungeon.gDungeonHeight || tilePos.x < 0 || tilePos.x >= (double) gDungeon.gDungeonWidth ? false : gWaterLevelSave[(int) (tilePos.y * gDungeon.gDungeonWidth + tilePos.x)];
}
