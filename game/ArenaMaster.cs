/*
 * Runs an arena round on top of DungeonMaster. Awake reads the saved wave, opens random pairs of
 * rooms, has two open rooms' spawners spawn that wave's enemies and starts the arena intro. Start
 * then gives every listed player XP derived from the wave, disables grid nodes under closed doors,
 * players, the escort, enemies and chests, and makes the first live player the active entity.
 * KillEntity counts down gMonsterCount for spawned monsters. At zero it saves the next wave to
 * PlayerPrefs and ends the level, so the next Awake starts from that wave. Most other overrides
 * forward to the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ArenaMaster : DungeonMaster
{
    /// <summary>
    /// Rooms come in pairs at indices 2k and 2k+1, and SpawnWaveEnemies opens both rooms of a pair
    /// together. Each index also selects the spawner at the same index in
    /// ArenaSpawnMaster.spawnerList, so the two arrays must line up.
    /// </summary>
    public ArenaWalls[] roomWalls;
    /// <summary>
    /// Cached from arenaIntro in Awake. It must be set before SpawnWaveEnemies runs, because that
    /// method starts its SetupIntro coroutine.
    /// </summary>
    private ArenaIntro gArenaIntro;
    /// <summary>
    /// One-based wave number. Awake overwrites this default with the saved "ArenaWave" value, and
    /// the code that indexes spawns or scales XP subtracts one from it.
    /// </summary>
    public int gCurrentWave = 1;
    /// <summary>
    /// KillEntity decrements this for each destroyed spawned monster, and the wave completes when
    /// it reaches exactly zero.
    /// </summary>
    public int gMonsterCount = 0;
    public GameObject arenaIntro;
    private UnityAnalyticsLogger analyticsLogger;

    public override void Awake()
    {
        base.Awake();
        gArenaIntro = arenaIntro.GetComponent(typeof(ArenaIntro)) as ArenaIntro;
        // A missing key yields 1, so a first arena run starts at wave 1. KillEntity writes this
        // key after each cleared wave.
        gCurrentWave = PlayerPrefs.GetInt("ArenaWave", 1);
        // Rooms are opened and enemies spawned here in Awake, so this runs before this object's
        // Start walks the entity lists.
        SpawnWaveEnemies();
        // Requires a scene object named "Analytics Object" that carries a UnityAnalyticsLogger.
        // The current wave is reported once per load.
        GameObject analyticsSetup = GameObject.Find("Analytics Object");
        analyticsLogger = (UnityAnalyticsLogger)analyticsSetup.GetComponent(typeof(UnityAnalyticsLogger));
        analyticsLogger.TrackArenaEvent(gCurrentWave);
    }

    public override void Start()
    {
        Debug.LogWarning("ArenaMaster start!");

        // The PathTiles prefab is instantiated from Resources only so its PathTile reference can
        // be copied into the inherited field.
        GameObject pathTilesObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PathTiles"));
        PathTiles objectsList = pathTilesObject.GetComponent(typeof(PathTiles)) as PathTiles;
        PathTile = objectsList.PathTile;

        // Runs first so each player's XP matches the current wave before any grid or turn setup
        // happens.
        SetPlayerLevel();

        // The on-screen cursor is kept only under console controls; otherwise it is hidden.
        if(!bConsoleControls)
            if(gCursor)
                gCursor.gameObject.SetActive(false);

        // bStartOver stays false while the grid nodes below are adjusted, and is set back to true
        // once they are done.
        bStartOver = false;
        int i = 0;
        Vector3 pos = new Vector3();
        EntityInfo entityInfo = null;

        // An open door is reopened through its script. A closed door or closed secret door instead
        // disables the node of its tile in grid 4.
        for (i = 0; i < gDoorList.length; i++)
        {
            DynamicInfo doorInfo = (DynamicInfo)gDoorList[i];
            pos = ((DynamicInfo)doorInfo).GetTile().transform.position;
            DoorInfo door = ((DynamicInfo)doorInfo).gameObject.GetComponent(typeof(DoorInfo)) as DoorInfo;
            // One door object may carry both DoorInfo and SecretDoorInfo, and each script is
            // checked independently.
            if(door)
            {
                if (door.bOpen)
                {
                    door.OpenDoor(false);
                }
                else
                {
                    EnableNodeAtPosition(pos, false, 4, null);
                }
            }
            SecretDoorInfo secretInfo = ((DynamicInfo)doorInfo).gameObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
            if(secretInfo)
            {
                if (secretInfo.bOpen)
                    secretInfo.OpenDoor();
                else
                    EnableNodeAtPosition(pos, false, 4, null);
            }
        }
        i = 0;

        // Each player's tile node is disabled with that player's EntityInfo passed along. Light
        // children, inactive ones included, are switched on only for the HD version and off
        // otherwise.
        for(i = 0; i < gPlayerList.length; i++)
        {
            Transform playerObject = (Transform)gPlayerList[i];
            entityInfo = (EntityInfo)((Component)playerObject).GetComponent(typeof(EntityInfo)) as EntityInfo;
            Debug.Log("Getting Player: " + i + ", " + entityInfo);
            Debug.LogWarning("Player tile = " + ((DynamicInfo)entityInfo).GetTile());
            pos = ((DynamicInfo)entityInfo).GetTile().transform.position;
            EnableNodeAtPosition(pos, false, 4, entityInfo);

            if (gDungeon.bHdVersion)
            {
                Debug.Log("Turning on player lights: " + i);
                Component[] lights = ((Component)playerObject).GetComponentsInChildren(typeof(Light), true);
                foreach (Light thisLight in lights)
                {
                    GameObject thisObject = thisLight.gameObject;
                    thisObject.active = true;
                }
            }
            else
            {
                Component[] lights = ((Component)playerObject).GetComponentsInChildren(typeof(Light), true);
                foreach (Light thisLight in lights)
                {
                    GameObject thisObject = thisLight.gameObject;
                    thisObject.active = false;
                }
            }
        }

        // entityInfo still holds the last player's info from the loop above, or null if there were
        // no players, when the escort's node is disabled.
        if (gEscort)
        {
            pos = gEscort.position;
            EnableNodeAtPosition(pos, false, 4, entityInfo);
        }

        // Enemy tiles are disabled the same way. Each enemy that has an EnemyBehavior is handed
        // the current player list, copied into a built-in Transform array, to check its targets
        // against.
        for (i = 0; i < gEnemyList.length; i++)
        {
            Transform enemyObject = (Transform)gEnemyList[i];
            entityInfo = (EntityInfo)((Component)enemyObject).GetComponent(typeof(EntityInfo)) as EntityInfo;
            pos = ((DynamicInfo)entityInfo).GetTile().transform.position;
            EnableNodeAtPosition(pos, false, 4, entityInfo);
            EnemyBehavior enemyBehavior = (EnemyBehavior)((Component)enemyObject).GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
            if(enemyBehavior)
                enemyBehavior.CheckEnemyTargets((Transform[])gPlayerList.ToBuiltin(typeof(Transform)), false);
        }
        // Chest tiles are disabled with no entity attached.
        for (i = 0; i < gChestList.length; i++)
        {
            DynamicInfo chestInfo = (DynamicInfo)gChestList[i];
            pos = ((DynamicInfo)chestInfo).GetTile().transform.position;
            EnableNodeAtPosition(pos, false, 4, null);
        }

        // The scene's start event fires only on a fresh game with no chapter intro pending.
        if(eventAtStart && !gameWasLoaded && !bDoChapterIntro)
            myGUI.BeginEvent(eventToTrigger);

        bStartOver = true;
        bFirstLoop = true;

        // "Spawners" is the same object whose ArenaSpawnMaster spawned the wave in Awake.
        // FinalizeSpawn runs only after all the node setup above.
        GameObject spawners = GameObject.Find("Spawners");
        SpawnManager spawnManager = spawners.GetComponent(typeof(SpawnManager)) as SpawnManager;
        spawnManager.FinalizeSpawn();
        CheckForFreeMove(false);
        RefreshPlayerInfoList();

        Transform firstPlayer = null;

        // gPlayerInfoList is refreshed just above. The first non-null entry becomes the active
        // entity and is snapped into place; if there is none, no entity is set.
        for(i = 0; i < gPlayerInfoList.Length; i++)
        {
            firstPlayer = gPlayerInfoList[i] ? ((Component)gPlayerInfoList[i]).transform : null;
            if(firstPlayer)
            {
                break;
            }
        }
        if(firstPlayer)
            StartCoroutine(setEntity(firstPlayer, true));

        // Clearing bInitialSetup marks setup as complete. Assets left unused by setup are then
        // unloaded and the arena save time is recorded.
        bInitialSetup = false;

        Resources.UnloadUnusedAssets();
        PlayerPrefs.SetString("arenaSaveDate", System.DateTime.Now.ToString());
    }



    /// <summary>
    /// Rooms and spawners are chosen at random, so two loads of the same wave can use different
    /// rooms, while the enemy set depends on the wave index passed at the end.
    /// </summary>
    public virtual void SpawnWaveEnemies()
    {
        bool openedFloor = false;
        int i;
        int j;
        Debug.Log("Spawning Wave... " + roomWalls.Length);
        // Each pair opens with a 50% roll, and the last pair is forced open if none opened before
        // it, so two or more entries always leave at least one pair open. Example with 6 rooms:
        // pairs (0,1), (2,3), (4,5); if both of the first two rolls fail, pair (4,5) opens
        // regardless.
        for (i = 0; i < roomWalls.Length / 2; i++)
            if ((UnityEngine.Random.Range(0, 2) == 0) || (i == roomWalls.Length / 2 - 1 && !openedFloor))
            {
                openedFloor = true;
                // The same j indexes both rooms of the pair, so the odd room needs at least as
                // many walls as the even one. The open flags are set inside this loop, so a room
                // with no walls is never marked open.
                for (j = 0; j < roomWalls[i * 2].walls.Length; j++)
                {
                    roomWalls[i * 2].walls[j].OpenDoor();
                    roomWalls[i * 2].open = true;
                    roomWalls[i * 2 + 1].walls[j].OpenDoor();
                    roomWalls[i * 2 + 1].open = true;
                }
            }

        // These lines only log; the second re-fetches the ArenaIntro component to compare it with
        // the cached one.
        Debug.Log("gArenaIntro: " + arenaIntro + ", " + gArenaIntro);
        Debug.Log("" + (arenaIntro.GetComponent(typeof(ArenaIntro)) as ArenaIntro));
        StartCoroutine(gArenaIntro.SetupIntro());

        GameObject spawners = GameObject.Find("Spawners");
        ArenaSpawnMaster spawnMaster = spawners.GetComponent(typeof(ArenaSpawnMaster)) as ArenaSpawnMaster;
        // Exactly two spawners are picked. Rerolling until an open room is found, then clearing
        // its open flag, keeps one room from being picked twice; the guaranteed open pair supplies
        // two candidates.
        ArenaSpawner[] thisSpawners = new ArenaSpawner[2];

        for (i = 0; i < thisSpawners.Length; i++)
        {
            int whichRoom = UnityEngine.Random.Range(0, roomWalls.Length);
            while (!roomWalls[whichRoom].open)
                whichRoom = UnityEngine.Random.Range(0, roomWalls.Length);
            roomWalls[whichRoom].open = false;
            thisSpawners[i] = spawnMaster.spawnerList[whichRoom];
         
        }
        // SpawnEnemies receives the zero-based wave index together with the two chosen spawners.
        spawnMaster.SpawnEnemies(this.gCurrentWave - 1, thisSpawners);
    }

    public virtual void SetPlayerLevel()
    {
        PlayerInfo thisPlayerInfo = null;
        Transform thisPlayer = null;
        // XP = (5 + w/2) * w², where w is the zero-based wave and w/2 is integer division. Wave 1
        // gives 0, wave 2 gives 5, wave 5 gives (5+2)*16 = 112, and wave 11 gives 10*100 = 1000.
        int wave = this.gCurrentWave - 1;

        wave = (5 + wave / 2) * (wave * wave);
        // The cap first applies at wave 20: w = 19 gives 14*361 = 5054, which becomes 5000. Every
        // later wave stays at 5000.
        if (wave > 5000) wave = 5000;

        int i = 0;
        for (i = 0; i < gPlayerList.length; i++)
        {
            thisPlayer = (Transform)gPlayerList[i];
            thisPlayerInfo = ((Component)thisPlayer).GetComponent(typeof(PlayerInfo)) as PlayerInfo;
            // Each player restarts from level 0 with the wave's XP, whatever level or XP they had
            // before.
            thisPlayerInfo.gCurrentLevel = 0;
            thisPlayerInfo.gCurrentXP = wave;
            if (thisPlayerInfo.gEntityInfo)	// not started yet: its Start replays the level table with this XP
                StartCoroutine(thisPlayerInfo.LevelUpFrom(0));
        }
    }

    /// <summary>
    /// ArenaOnOffScript.ResetAlpha calls this on a fresh game. SetupIntro on the same ArenaIntro
    /// was already started from SpawnWaveEnemies during Awake.
    /// </summary>
    public virtual void BeginIntro()
    {
        StartCoroutine(gArenaIntro.BeginIntro());
    }

    /// <summary>
    /// ArenaOnOffScript reads this to append the wave number to the chapter intro subtitle.
    /// </summary>
    public virtual int GetWave()
    {
        return gCurrentWave;
    }

    /// <summary>
    /// Unless a comment says otherwise, the overrides from here down forward to DungeonMaster with
    /// their arguments unchanged.
    /// </summary>
    public override void SetTextManager(OverheadTextManager textManager)
    {
        base.SetTextManager(textManager);
    }

    public override OverheadTextManager GetTextManager()
    {
        return base.GetTextManager();
    }

    public override void ForceDisplayStats()
    {
        base.ForceDisplayStats();
    }

    public override void PauseGame(bool pauseGame)
    {
        base.PauseGame(pauseGame);
    }


    public override void PauseDM(bool pauseDM)
    {
        base.PauseDM(pauseDM);
    }

    public override bool GetDMPaused()
    {
        return base.GetDMPaused();
    }

    public override void FinishIntro()
    {
        base.FinishIntro();
    }

    public override void Update()
    {
        base.Update();
    }

    public override bool IsPlayerMoving()
    {
        return base.IsPlayerMoving();
    }

    public override void GetObjectReferences()
    {
        base.GetObjectReferences();
    }

    public override void RefreshPlayerInfoList()
    {
        base.RefreshPlayerInfoList();
    }

    public override void CreatePlayerTileList()
    {
        base.CreatePlayerTileList();
    }

    public override UnityEngine.Transform GetEscortTile(UnityEngine.Transform leaderTile, int tilesBack, UnityEngine.Vector2 backVector, UnityEngine.Vector2 rightVector, UnityEngine.Vector2 leftVector, bool prefersRight)
    {
        return base.GetEscortTile(leaderTile, tilesBack, backVector, rightVector, leftVector, prefersRight);
    }

    public override bool IsTileTaken(UnityEngine.Transform testTile)
    {
        return base.IsTileTaken(testTile);
    }



    public override bool SelectTile(UnityEngine.Transform thisTile, UnityEngine.Transform targetObj)
    {
        return base.SelectTile(thisTile, targetObj);
    }


    public override bool CheckTargetValidity(EntityInfo sourceInfo, EntityInfo targetInfo, DestructableInfo destructable, bool isHealing, bool hasAttacked)
    {
        return base.CheckTargetValidity(sourceInfo, targetInfo, destructable, isHealing, hasAttacked);
    }

    public override bool IsSmartSelect(EntityInfo sourceEntity, EntityInfo targetEntity)
    {
        return base.IsSmartSelect(sourceEntity, targetEntity);
    }

    public override bool TargetValid(EntityInfo sourceInfo, EntityInfo targetInfo, bool aoeDrawCheck)
    {
        return base.TargetValid(sourceInfo, targetInfo, aoeDrawCheck);
    }

    public override bool GetSpecialAttackArea(EntityInfo thisEntity)
    {
        return base.GetSpecialAttackArea(thisEntity);
    }

    public override UnityScript.Lang.Array GetAoETiles()
    {
        return base.GetAoETiles();
    }

    public override UnityScript.Lang.Array GetAoETargets()
    {
        return base.GetAoETargets();
    }

    public override void ClearAoETiles()
    {
        base.ClearAoETiles();
    }

    public override bool CheckForRangedAttack(EntityInfo thisEntity, DynamicInfo targetDynamic)
    {
        return base.CheckForRangedAttack(thisEntity, targetDynamic);
    }

    public override int GetBlastRange(EntityInfo thisEntity, UnityEngine.Transform targetTransform)
    {
        return base.GetBlastRange(thisEntity, targetTransform);
    }

    /// <summary>
    /// The short overload passes forceToggle = false, and Start uses this form for every node it
    /// disables.
    /// </summary>
    public override void EnableNodeAtPosition(UnityEngine.Vector3 nodePos, bool enable, int gridID, EntityInfo entityInfo)
    {
        EnableNodeAtPosition(nodePos, enable, gridID, entityInfo, false);
    }

    public override void EnableNodeAtPosition(UnityEngine.Vector3 nodePos, bool enable, int gridID, EntityInfo entityInfo, bool forceToggle)
    {
        base.EnableNodeAtPosition(nodePos, enable, gridID, entityInfo, forceToggle);
    }

    public override bool CheckNodeAtPosition(UnityEngine.Vector3 nodePos, int gridID)
    {
        return base.CheckNodeAtPosition(nodePos, gridID);
    }


    public override void MakeSelection(UnityEngine.Transform thisTile)
    {
        base.MakeSelection(thisTile);
    }

    public override void SetOther(UnityEngine.Transform other)
    {
        base.SetOther(other);
    }

    public override void ScanPath()
    {
        base.ScanPath();
    }

    public override void TakePath()
    {
        base.TakePath();
    }

    public override void FinalizePath()
    {
        base.FinalizePath();
    }

    public override void LootChestEvent(ChestInfo otherChest)
    {
        base.LootChestEvent(otherChest);
    }

    /// <summary>
    /// Coroutine overrides like this one start the base coroutine on this component and return an
    /// empty enumerator. A caller that yields on the result therefore does not wait for the base
    /// coroutine to finish.
    /// </summary>
    public override System.Collections.IEnumerator OpenDoorEvent(DoorInfo otherDoor)
    {
        StartCoroutine(base.OpenDoorEvent(otherDoor));
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override bool IsValidAttackPosition(UnityEngine.Transform targetTransform, EntityInfo sourceEntity, int targetDistance, AttackShapes attackShape, UnityEngine.Vector2 attackRange, UnityEngine.Transform sourceTile)
    {
        return base.IsValidAttackPosition(targetTransform, sourceEntity, targetDistance, attackShape, attackRange, sourceTile);
    }

    public override bool IsValidDestructableTarget(DestructableInfo targetDestructable, EntityInfo sourceEntity, int targetDistance, AttackShapes attackShape, UnityEngine.Vector2 attackRange)
    {
        return base.IsValidDestructableTarget(targetDestructable, sourceEntity, targetDistance, attackShape, attackRange);
    }

    /// <summary>
    /// The parameterless form passes resetCursor = false.
    /// </summary>
    public override void ClearSelection()
    {
        ClearSelection(false);
    }

    public override void ClearSelection(bool resetCursor)
    {
        base.ClearSelection(resetCursor);
    }

    public override void LootChest(ChestInfo otherChest)
    {
        base.LootChest(otherChest);
    }

    public override void LootInteractive()
    {
        base.LootInteractive();
    }

    public override void CheckFogOfWar()
    {
        base.CheckFogOfWar();
    }

    public override void SetBlockInput(bool setIt)
    {
        base.SetBlockInput(setIt);
    }

    public override void PrepareAttack(UnityEngine.Transform sourceObj, UnityEngine.Transform targetObj)
    {
        base.PrepareAttack(sourceObj, targetObj);
    }

    public override void FinalizeTrapAttack(UnityEngine.Transform trapObj, UnityEngine.Transform targetObj)
    {
        base.FinalizeTrapAttack(trapObj, targetObj);
    }

    public override void FinalizeAttack(UnityEngine.Transform targetObj)
    {
        base.FinalizeAttack(targetObj);
    }

    public override void FinalizeAoEAttack(attackStats attack, EntityInfo sourceScript)
    {
        base.FinalizeAoEAttack(attack, sourceScript);
    }

    public override int ModifyDamageForDifficulty(int damage, bool sourceIsEnemy)
    {
        return base.ModifyDamageForDifficulty(damage, sourceIsEnemy);
    }

    public override bool CheckForAndApplyStatusDamage(attackStats attack, int damageDealt, EntityInfo sourceEntityInfo, EntityInfo targetEntityInfo, bool isAoE)
    {
        return base.CheckForAndApplyStatusDamage(attack, damageDealt, sourceEntityInfo, targetEntityInfo, isAoE);
    }

    /// <summary>
    /// Uses the same start-then-return-empty pattern as OpenDoorEvent.
    /// </summary>
    public override System.Collections.IEnumerator CheckIfAllPlayersAttacked()
    {
        StartCoroutine(base.CheckIfAllPlayersAttacked());
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override System.Collections.IEnumerator FinalizeStatusAttack(EntityInfo entityInfo)
    {
        StartCoroutine(base.FinalizeStatusAttack(entityInfo));
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override CachedMoveTile GetTileFromPool(int pathIndex)
    {
        return base.GetTileFromPool(pathIndex);
    }

    public override void ReturnTileToPool(UnityEngine.GameObject tileObject)
    {
        base.ReturnTileToPool(tileObject);
    }

    /// <summary>
    /// The single-argument form passes pathBlocked = false.
    /// </summary>
    public override void drawMovePath(UnityEngine.Vector3[] thisPath)
    {
        drawMovePath(thisPath, false);
    }

    public override void drawMovePath(UnityEngine.Vector3[] thisPath, bool pathBlocked)
    {
        base.drawMovePath(thisPath, pathBlocked);
    }

    public override void ClearMovePath()
    {
        base.ClearMovePath();
    }

    public override void DrawMoveIndicatorTiles()
    {
        base.DrawMoveIndicatorTiles();
    }

    public override bool TestTileForDetectedTraps(TileInfo tileInfo)
    {
        return base.TestTileForDetectedTraps(tileInfo);
    }

    public override UnityScript.Lang.Array TestPathForTriggers(UnityScript.Lang.Array inArray)
    {
        return base.TestPathForTriggers(inArray);
    }

    public override void EscortEndTurn(EntityInfo entityInfo)
    {
        base.EscortEndTurn(entityInfo);
    }

    /// <summary>
    /// The base EndTurn runs as its own coroutine, and the caller gets an already-finished
    /// enumerator back.
    /// </summary>
    public override System.Collections.IEnumerator EndTurn()
    {
        StartCoroutine(base.EndTurn());
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void UpdatePlayerStatusEffects()
    {
        base.UpdatePlayerStatusEffects();
    }

    public override bool TargetExists()
    {
        return base.TargetExists();
    }

    public override UnityScript.Lang.Array CreateTileListForMove(int rangeToTest, UnityEngine.Transform sourceObj)
    {
        return base.CreateTileListForMove(rangeToTest, sourceObj);
    }

    public override UnityScript.Lang.Array CreateTileListForTraps(int rangeToTest, UnityEngine.Transform sourceObj)
    {
        return base.CreateTileListForTraps(rangeToTest, sourceObj);
    }

    public override bool TestTileForMove(UnityEngine.Transform testTile)
    {
        return base.TestTileForMove(testTile);
    }

    public override UnityScript.Lang.Array CreateTileListForInteract(int rangeToTest, UnityEngine.Transform sourceObj)
    {
        return base.CreateTileListForInteract(rangeToTest, sourceObj);
    }

    public override UnityEngine.Transform TestTileForInteract(UnityEngine.Transform testTile)
    {
        return base.TestTileForInteract(testTile);
    }

    public override UnityScript.Lang.Array CreateTileListForRanged(int rangeToTest, UnityEngine.Transform targetObj, bool AoECheck)
    {
        return base.CreateTileListForRanged(rangeToTest, targetObj, AoECheck);
    }

    public override UnityScript.Lang.Array CreateTileListForBlast(int rangeToTest, UnityEngine.Transform targetObj)
    {
        return base.CreateTileListForBlast(rangeToTest, targetObj);
    }

    public override UnityScript.Lang.Array CreateTileListForCharge(int rangeToTest, UnityEngine.Transform targetObj)
    {
        return base.CreateTileListForCharge(rangeToTest, targetObj);
    }

    public override bool TestTileForCharge(UnityEngine.Transform testTile, UnityEngine.Transform targetObj)
    {
        return base.TestTileForCharge(testTile, targetObj);
    }

    public override bool CheckForStraightPath(UnityEngine.Transform testTile, UnityEngine.Transform targetObj)
    {
        return base.CheckForStraightPath(testTile, targetObj);
    }

    public override UnityEngine.Transform TestTileAtPosition(UnityEngine.Vector2 testPos, UnityEngine.Transform targetObj, bool AoECheck)
    {
        return base.TestTileAtPosition(testPos, targetObj, AoECheck);
    }

    public override void CheckEnemySight(bool forceFullCheck)
    {
        base.CheckEnemySight(forceFullCheck);
    }

    /// <summary>
    /// The base wait runs as a separate coroutine, so the returned enumerator does not carry the
    /// amount delay.
    /// </summary>
    public override System.Collections.IEnumerator WaitASecond(float amount)
    {
        StartCoroutine(base.WaitASecond(amount));
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override UnityEngine.Transform getTileAtPosition(UnityEngine.Vector2 thisPos)
    {
        return base.getTileAtPosition(thisPos);
    }

    public override TileInfo GetTileInfoAtPosition(UnityEngine.Vector2 thisPos)
    {
        return base.GetTileInfoAtPosition(thisPos);
    }

    public override WallInfo GetWallAtPosition(UnityEngine.Vector2 thisPos)
    {
        return base.GetWallAtPosition(thisPos);
    }


    public override Dungeon GetDungeon()
    {
        return base.GetDungeon();
    }


    public override void registerEntity(UnityEngine.Transform entity)
    {
        base.registerEntity(entity);
    }

    public override void registerDoor(DynamicInfo dynamic)
    {
        base.registerDoor(dynamic);
    }

    public override void registerChest(DynamicInfo dynamic)
    {
        base.registerChest(dynamic);
    }

    /// <summary>
    /// Start launches this with StartCoroutine; the inner base coroutine does the actual work.
    /// </summary>
    public override System.Collections.IEnumerator setEntity(UnityEngine.Transform entity, bool snap)
    {
        StartCoroutine(base.setEntity(entity, snap));
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void CreateMoveTileCache()
    {
        base.CreateMoveTileCache();
    }

    /// <summary>
    /// The single-argument form passes snapTime = 0.5.
    /// </summary>
    public override void SnapCamera(UnityEngine.Vector3 newPos)
    {
        SnapCamera(newPos, 0.5f);
    }

    public override void SnapCamera(UnityEngine.Vector3 newPos, float snapTime)
    {
        base.SnapCamera(newPos, snapTime);
    }



    public override UnityEngine.Transform GetEntity()
    {
        return base.GetEntity();
    }

    public override UnityEngine.Transform GetSelected()
    {
        return base.GetSelected();
    }

    public override void cycleAbility(bool next)
    {
        base.cycleAbility(next);
    }

    public override void cycleEntity(bool next)
    {
        base.cycleEntity(next);
    }

    /// <summary>
    /// The base class handles the death first. Only objects that carry a SpawnHelper are then
    /// destroyed here and counted.
    /// </summary>
    public override void KillEntity(UnityEngine.Transform deadEntity)
    {
        base.KillEntity(deadEntity);
        SpawnHelper thisKreeg = deadEntity.GetComponent(typeof(SpawnHelper)) as SpawnHelper;
        if(thisKreeg)
            UnityEngine.Object.Destroy(deadEntity.gameObject);
        else
            return;	// only the wave's spawned monsters count toward its end, not a fallen hero
        // Only exactly zero ends the wave, and the incremented wave is saved under "ArenaWave"
        // before EndLevel so the next Awake reads it. Example: in wave 4 with one counted monster
        // left, the kill takes the count 1 → 0, stores 5 and ends the level.
        gMonsterCount--;
        if (gMonsterCount == 0)
        {
            Debug.LogWarning("Wave Complete!");
            gCurrentWave++;
            PlayerPrefs.SetInt("ArenaWave", gCurrentWave);
            EndLevel();
        }
    }

    public override void CleanEntityFromLists(UnityEngine.Transform deadEntity)
    {
        base.CleanEntityFromLists(deadEntity);
    }

    public override void EnableEntity(UnityEngine.Transform entity)
    {
        base.EnableEntity(entity);
    }



    public override void CheckForTriggeredObjectives(UnityEngine.Transform deadEntity)
    {
        base.CheckForTriggeredObjectives(deadEntity);
    }

    public override void CheckForGoldDrop(EntityInfo entityInfo)
    {
        base.CheckForGoldDrop(entityInfo);
    }

    public override void SpawnGoldAtTile(TileInfo tileInfo, int amount)
    {
        base.SpawnGoldAtTile(tileInfo, amount);
    }

    /// <summary>
    /// Empty override, so no trophy is spawned at a tile in the arena.
    /// </summary>
    public override void SpawnTrophyAtTile(TileInfo tileInfo) { }


    public override UnityEngine.Transform[] GetPlayerList()
    {
        return base.GetPlayerList();
    }

    public override UnityEngine.Transform[] GetEnemyList()
    {
        return base.GetEnemyList();
    }

    public override UnityEngine.Transform GetEscort()
    {
        return base.GetEscort();
    }

    public override void CheckForFreeMove(bool runCombatText)
    {
        base.CheckForFreeMove(runCombatText);
    }

    public override void BeginGroupMove()
    {
        base.BeginGroupMove();
    }

    public override System.Collections.IEnumerator EndGroupMove()
    {
        StartCoroutine(base.EndGroupMove());
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void EnableGroupMove(bool enable)
    {
        base.EnableGroupMove(enable);
    }

    public override void ShakeCamera(float shakeDuration)
    {
        base.ShakeCamera(shakeDuration);
    }

    public override int GetTileDistance(UnityEngine.Vector3 sourceTilePos, UnityEngine.Vector3 targetTilePos)
    {
        return base.GetTileDistance(sourceTilePos, targetTilePos);
    }

    public override bool IsTileAdjacent(UnityEngine.Vector3 sourceTilePos, UnityEngine.Vector3 targetTilePos)
    {
        return base.IsTileAdjacent(sourceTilePos, targetTilePos);
    }

    public override UnityEngine.Vector2 ConvertWorldPosToTilePos(UnityEngine.Vector3 worldPos)
    {
        return base.ConvertWorldPosToTilePos(worldPos);
    }


    public override UnityEngine.Vector3 GetCursorPosition()
    {
        return base.GetCursorPosition();
    }

    public override void SetCursorPosition(UnityEngine.Vector3 targetPos)
    {
        base.SetCursorPosition(targetPos);
    }

    public override void CursorComplete()
    {
        base.CursorComplete();
    }

    public override void UpdateCursorTarget(UnityEngine.Vector3 cursorPos)
    {
        base.UpdateCursorTarget(cursorPos);
    }

    public override void UpdateCursorVisibility()
    {
        base.UpdateCursorVisibility();
    }

    public override void MoveCursor(UnityEngine.Vector2 thisDirection)
    {
        base.MoveCursor(thisDirection);
    }

    public override void ResetCamera()
    {
        base.ResetCamera();
    }

    public override void SaveWalls()
    {
        base.SaveWalls();
    }

    public override void RestoreHiddenWalls()
    {
        base.RestoreHiddenWalls();
    }

    public override void ClearWalls()
    {
        base.ClearWalls();
    }

    public override bool CanSave()
    {
        return base.CanSave();
    }

    /// <summary>
    /// whichSave is ignored. If an object with that name exists, its ESMasterObject saves with
    /// argument 3; if not, nothing happens.
    /// </summary>
    public override void SaveGameSequential(int whichSave)
    {
        GameObject saveObject = GameObject.Find("EasySave Master Object");
        if (saveObject)
        {
            ESMasterObject masterObject = saveObject.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
            masterObject.SaveGame(3);
        }
    }

    /// <summary>
    /// The save time is recorded only when forced or when the inherited CanSave allows it.
    /// PlayerPrefs.Save then writes all pending prefs, including the ArenaWave value.
    /// </summary>
    public virtual void SaveGame(bool forceSave)
    {
        if (forceSave || this.CanSave())
        {
            PlayerPrefs.SetString("arenaSaveDate", System.DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Same as SaveGame, but with no CanSave check.
    /// </summary>
    public virtual void AutoSaveGame()
    {
        PlayerPrefs.SetString("arenaSaveDate", System.DateTime.Now.ToString());
        PlayerPrefs.Save();
    }


    public override void SaveFogVisibility(UnityEngine.Vector2 tilePos)
    {
        base.SaveFogVisibility(tilePos);
    }

    public override bool LoadFogVisibility(UnityEngine.Vector2 tilePos)
    {
        return base.LoadFogVisibility(tilePos);
    }

    public override void SaveReward(UnityEngine.Vector2 tilePos, int amount)
    {
        base.SaveReward(tilePos, amount);
    }

    public override int LoadReward(UnityEngine.Vector2 tilePos)
    {
        return base.LoadReward(tilePos);
    }

    public override void SaveWaterLevel(UnityEngine.Vector2 tilePos, bool raised)
    {
        base.SaveWaterLevel(tilePos, raised);
    }

    public override bool LoadWaterLevel(UnityEngine.Vector2 tilePos)
    {
        return base.LoadWaterLevel(tilePos);
    }

    /// <summary>
    /// KillEntity calls this once a wave's monster count hits zero, after the next wave number has
    /// been stored.
    /// </summary>
    public override void EndLevel()
    {
        base.EndLevel();
    }

    public override void LoadNextLevel()
    {
        base.LoadNextLevel();
    }

    public override bool GetDoubleTime()
    {
        return base.GetDoubleTime();
    }

    public override void SetDoubleTime(bool onOff)
    {
        base.SetDoubleTime(onOff);
    }

    public override void SetSelectionTargets(UnityEngine.Transform target1, UnityEngine.Transform target2)
    {
        base.SetSelectionTargets(target1, target2);
    }

    public override void GodMode(bool onOff)
    {
        base.GodMode(onOff);
    }

    public override void PlayErrorSound()
    {
        base.PlayErrorSound();
    }

    public override void PlaySelectionSound()
    {
        base.PlaySelectionSound();
    }

    public override void PlaySelectTargetSound()
    {
        base.PlaySelectTargetSound();
    }

    public override void PlayEnemiesSpotted()
    {
        base.PlayEnemiesSpotted();
    }


    public override UnityEngine.Transform GetgOther()
    {
        return base.GetgOther();
    }

    public override UnityEngine.Transform GetGSelection()
    {
        return base.GetGSelection();
    }

    public override UnityEngine.Transform getgCameraTarget()
    {
        return base.getgCameraTarget();
    }


    public override void SetQueueTimer(float time)
    {
        base.SetQueueTimer(time);
    }

    public override void AmbushSmoke(UnityEngine.GameObject[] enemyList)
    {
        base.AmbushSmoke(enemyList);
    }

    public override void AmbushSpawnEnemies(UnityEngine.GameObject[] enemyList)
    {
        base.AmbushSpawnEnemies(enemyList);
    }

    public override void StartEscort(UnityEngine.GameObject escortObject)
    {
        base.StartEscort(escortObject);
    }

    /// <summary>
    /// Uses the same start-then-return-empty pattern, so the teleport is not awaited by a caller
    /// that yields on it.
    /// </summary>
    public override System.Collections.IEnumerator Teleport(UnityEngine.Transform[] transforms)
    {
        StartCoroutine(base.Teleport(transforms));
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void AddEventToQueue(UnityEngine.GameObject eventGameObject, string startEventFunction, object objectToPass)
    {
        base.AddEventToQueue(eventGameObject, startEventFunction, objectToPass);
    }

    public override void AddEventToFrontOfQueue(UnityEngine.GameObject eventGameObject, string startEventFunction, object objectToPass)
    {
        base.AddEventToFrontOfQueue(eventGameObject, startEventFunction, objectToPass);
    }

    public override void NextEventFromQueue()
    {
        base.NextEventFromQueue();
    }

    public override bool IsEventRunning()
    {
        return base.IsEventRunning();
    }

    /// <summary>
    /// Both player voice hooks are empty overrides, so no select or walk-confirm sound is played
    /// for players here.
    /// </summary>
    public override void PlayPlayerSelectSound(PlayerInfo playerInfo) { }
    public override void PlayPlayerConfirmWalkSound(PlayerInfo playerInfo) { }
}
