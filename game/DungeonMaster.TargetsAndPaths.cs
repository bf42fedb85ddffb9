/*
 * The DungeonMaster code decides whether the acting entity's current attack may target something.
 * It builds the tiles that an AoE, Blast or Cleave attack covers, switches A* grid nodes between
 * walkable and blocked, and resolves a chosen path into a move, attack, chest loot, door opening
 * or trap disarm. The methods share state on this object: gEntity is the actor, gSelection the
 * chosen tile or target, gOther the object on it, gPath the drawn path, and gAoEArray and
 * gAoETargetArray the preview lists. MakeSelection and SetOther must set the selection before
 * GetSpecialAttackArea, TakePath or FinalizePath read it, and the ClearSelection methods reset it.
 * Chest and door actions are queued with AddEventToQueue, and each handler ends by calling
 * NextEventFromQueue (the chest's loot when its popup is closed).
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class DungeonMaster : MonoBehaviour
{
    /// <summary>
    /// Checks the target in a fixed order: escort entities first, then empty targets outside an AoE
    /// preview, then rules for each attack shape. Every shape except escort requires that the
    /// source has not attacked yet.
    /// </summary>
    public virtual bool TargetValid(EntityInfo sourceInfo, EntityInfo targetInfo, bool aoeDrawCheck)
    {
        // An entity with EscortBehavior skips the attack rules entirely and may only pick an
        // existing entity that is not an enemy.
        EscortBehavior escortBehavior = (!sourceInfo
            ? null
            : (sourceInfo.GetComponent(typeof(EscortBehavior)) as EscortBehavior));
        if (escortBehavior)
            return targetInfo && !targetInfo.IsEnemy;
        attackStats currentAttack = sourceInfo.getCurrentAttack();
        AttackShapes currentAttackShape = sourceInfo.getCurrentAttackShape();
        // Only the y component of getRange, the upper bound, is used here. CheckForRangedAttack
        // treats x as the lower bound when it loops down from y.
        int maxRange = (int)sourceInfo.getRange().y;
        bool healing = currentAttack.healing;
        // Outside an AoE preview, an empty target such as a bare tile is always accepted, so the
        // switch below only judges real targets or AoE previews.
        if (!aoeDrawCheck && !targetInfo)
            return true;
        switch (currentAttackShape)
        {
            case AttackShapes.Self:
                // A Self attack is valid only with no target, since it always lands on the source.
                if (!targetInfo && !sourceInfo.HasAttacked())
                    return true;
                break;
            case AttackShapes.AoE:
                // A zero-range AoE is centred on the source and needs no target, while an AoE with
                // range 3 needs one. In both cases a healing AoE may not be aimed at an enemy.
                if ((maxRange == 0 && !targetInfo && !sourceInfo.HasAttacked() ||
                     (maxRange > 0 && targetInfo && !sourceInfo.HasAttacked())) &&
                    (!healing || !targetInfo || !targetInfo.IsEnemy))
                    return true;
                break;
            default:
                // All other shapes need an actual target, and a healing attack may not pick an
                // enemy.
                if (targetInfo && !sourceInfo.HasAttacked() && (!healing || !targetInfo.IsEnemy))
                    return true;
                break;
        }

        return false;
    }

    /// <summary>
    /// Refills gAoEArray with the tiles the current attack would cover and returns true if any were
    /// found. It returns false at once when there is no attack or the entity has already attacked.
    /// </summary>
    public virtual bool GetSpecialAttackArea(EntityInfo thisEntity)
    {
        int blastArea = 0;
        if (thisEntity.getCurrentAttack() == null)
            return false;
        AttackShapes currentAttackShape = thisEntity.getCurrentAttack().attackShape;
        int maxRange = (int)thisEntity.getRange().y;
        Array blast = new Array();
        int aoe_play;
        int attackArea = thisEntity.GetAttackArea();
        // The last path point is turned into a tile by the world-to-grid rule used throughout:
        // grid x is -z/10 and grid y is x/10. For example, a point at (30, 0, -20) gives tile (2,
        // 3).
        Transform pathEndTile = gPath == null
            ? null
            : getTileAtPosition(new Vector2((-gPath[gPath.Length - 1].z) / 10f,
                gPath[gPath.Length - 1].x / 10f));
        Transform lineOrigin = null;
        Transform testTile = null;
        Vector2 testPos = new Vector2();
        Vector2 stepPos = new Vector2();
        TileInfo tileInfo = null;
        EntityInfo targetEntity = (!gOther
            ? null
            : (gOther.GetComponent(typeof(EntityInfo)) as EntityInfo));
        Transform aoeCenter = null;
        bool borrowedSelection = false;
        // When only the entity under the cursor is known, its transform stands in as gSelection
        // for the tile tests below. The flag makes sure it is cleared again before returning.
        if (!gSelection && targetEntity)
        {
            borrowedSelection = true;
            gSelection = targetEntity.transform;
        }

        // The old preview is cleared first, so every early exit leaves both AoE lists empty.
        ClearAoETiles();
        if (thisEntity.HasAttacked())
        {
            if (borrowedSelection)
                gSelection = null;
            blast = null;
            return false;
        }

        switch (currentAttackShape)
        {
            case AttackShapes.AoE:
                Debug.Log("Finding AoE Shape: " + thisEntity + ", " + pathEndTile + ", " + gPath + ", " +
                          (gPath == null ? 0 : gPath.Length));
                // A ranged AoE (max range above 1) is centred on the selection when the target is
                // an enemy, the source is an enemy, or the attack heals.
                if (targetEntity && (targetEntity.IsEnemy || thisEntity.IsEnemy ||
                                  thisEntity.getCurrentAttack().healing) && (maxRange > 1 && attackArea > 0))
                {
                    aoeCenter = gSelection;
                    Debug.Log("Found AoE Center");
                }

                // A self-centred AoE applies only with no other object, a path that is just the
                // entity's own tile, a positive area, and either zero range or a healing attack.
                if (!gOther && gPath != null && gPath.Length == 1 && (bool)pathEndTile && attackArea > 0 && !thisEntity.HasAttacked() &&
                    (maxRange == 0 || thisEntity.getCurrentAttack().healing))
                {
                    aoeCenter = thisEntity.transform;
                    Debug.Log("Found AoE Center");
                }

                if (aoeCenter)
                {
                    Debug.Log("Creating gAoEArray");
                    // Calls CreateTileListForRanged once for each distance from 1 up to the attack
                    // area and appends every result. An area of 2 therefore joins the lists for
                    // distances 1 and 2.
                    for (aoe_play = 1; aoe_play <= attackArea; ++aoe_play)
                    {
                        blast = CreateTileListForRanged(aoe_play, aoeCenter, true);
                        gAoEArray = gAoEArray.Concat((ICollection)blast);
                    }
                }

                break;
            case AttackShapes.Blast:
            case AttackShapes.Cleave:
                // Blast and Cleave need a path end tile, a non-empty path, a positive area and an
                // entity under the cursor, or nothing is collected.
                if (!pathEndTile || gPath.Length <= 0 || attackArea <= 0 || !targetEntity)
                    break;
                if (pathEndTile == gSelection && gPath.Length < 2)
                    break;
                // The line's direction comes from two tiles, an origin and a front. If the path
                // ends off the selection, the path end is the origin and the selection is the
                // front. Otherwise the second-to-last path point is the origin.
                if (pathEndTile != gSelection)
                {
                    lineOrigin = pathEndTile;
                    pathEndTile = gSelection;
                }
                else
                    lineOrigin = getTileAtPosition(new Vector2((-gPath[gPath.Length - 2].z) / 10f,
                        gPath[gPath.Length - 2].x / 10f));

                // Equal world x means both tiles lie in one column. Each of the attackArea steps then
                // moves one cell on the grid's y component, with the sign set by comparing the two
                // tiles' z.
                if (lineOrigin.position.x == (double)pathEndTile.position.x)
                {
                    tileInfo = ((!lineOrigin
                        ? null
                        : lineOrigin.GetComponent(typeof(TileInfo))) as TileInfo);
                    stepPos = tileInfo.getPosition();
                    for (blastArea = 0; blastArea < attackArea; ++blastArea)
                    {
                        stepPos = lineOrigin.position.z <= (double)pathEndTile.position.z
                            ? new Vector2(stepPos.x, stepPos.y - 1f)
                            : new Vector2(stepPos.x, stepPos.y + 1f);
                        // Grid coordinates are swapped into (y, x) order before
                        // TestTileAtPosition, the same swap IsValidAttackPosition makes for its
                        // source tile.
                        testPos = new Vector2(stepPos.y, stepPos.x);
                        testTile = TestTileAtPosition(testPos, gSelection, true);
                        // The centre cell is skipped when it is the front tile itself. Side cells
                        // have no such check.
                        if (testTile && testTile != pathEndTile)
                            gAoEArray.Push(testTile);
                        // Adds (GetBlastWidth() - 1) / 2 cells on each side of every step. With
                        // integer division, a width of 3 adds one cell per side, and a width of 1
                        // or 2 adds none.
                        for (aoe_play = 1; aoe_play <= (thisEntity.GetBlastWidth() - 1) / 2; ++aoe_play)
                        {
                            testPos = new Vector2(stepPos.y, stepPos.x - aoe_play);
                            testTile = TestTileAtPosition(testPos, gSelection, true);
                            if (testTile)
                                gAoEArray.Push(testTile);
                            testPos = new Vector2(stepPos.y, stepPos.x + aoe_play);
                            testTile = TestTileAtPosition(testPos, gSelection, true);
                            if (testTile)
                                gAoEArray.Push(testTile);
                        }
                    }
                }
                else if (lineOrigin.position.z == (double)pathEndTile.position.z)
                {
                    tileInfo = ((!lineOrigin
                        ? null
                        : lineOrigin.GetComponent(typeof(TileInfo))) as TileInfo);
                    stepPos = tileInfo.getPosition();
                    for (blastArea = 0; blastArea < attackArea; ++blastArea)
                    {
                        stepPos = lineOrigin.position.x <= (double)pathEndTile.position.x
                            ? new Vector2(stepPos.x + 1f, stepPos.y)
                            : new Vector2(stepPos.x - 1f, stepPos.y);
                        testPos = new Vector2(stepPos.y, stepPos.x);
                        testTile = TestTileAtPosition(testPos, gSelection, true);
                        if (testTile && testTile != pathEndTile)
                            gAoEArray.Push(testTile);
                        for (aoe_play = 1; aoe_play <= (thisEntity.GetBlastWidth() - 1) / 2; ++aoe_play)
                        {
                            testPos = new Vector2(stepPos.y - aoe_play, stepPos.x);
                            testTile = TestTileAtPosition(testPos, gSelection, true);
                            if (testTile)
                                gAoEArray.Push(testTile);
                            testPos = new Vector2(stepPos.y + aoe_play, stepPos.x);
                            testTile = TestTileAtPosition(testPos, gSelection, true);
                            if (testTile)
                                gAoEArray.Push(testTile);
                        }
                    }
                }

                break;
        }

        // Undoes the borrowed selection so the cursor state is as it was before the call.
        if (borrowedSelection)
            gSelection = null;
        blast = null;
        return gAoEArray.length > 0;
    }

    /// <summary>
    /// Returns the stored list reference rather than a copy. GetSpecialAttackArea can replace that
    /// reference when it concatenates.
    /// </summary>
    public virtual Array GetAoETiles()
    {
        return gAoEArray;
    }

    public virtual Array GetAoETargets()
    {
        return gAoETargetArray;
    }

    /// <summary>
    /// The tile list and the target list are always cleared together.
    /// </summary>
    public virtual void ClearAoETiles()
    {
        gAoEArray.Clear();
        gAoETargetArray.Clear();
    }

    /// <summary>
    /// Looks for tiles the entity could attack from at range and passes them to
    /// SelectRangedPathFromList. It returns true only when at least one candidate tile exists.
    /// Escorts never attack this way.
    /// </summary>
    public virtual bool CheckForRangedAttack(EntityInfo thisEntity, DynamicInfo targetDynamic)
    {
        EscortBehavior escortBehavior = (!thisEntity
            ? null
            : (thisEntity.GetComponent(typeof(EscortBehavior)) as EscortBehavior));
        if (escortBehavior)
            return false;
        EntityInfo targetEntity = (!targetDynamic
            ? null
            : targetDynamic.GetComponent(typeof(EntityInfo)) as EntityInfo);
        DestructableInfo destructableInfo = (!targetDynamic
            ? null
            : (targetDynamic.GetComponent(typeof(DestructableInfo)) as DestructableInfo));
        int maxRange = (int)thisEntity.getRange().y;
        int minRange = (int)thisEntity.getRange().x;
        Array distanceTiles = new Array();
        Array approachTiles = new Array();
        AttackShapes attackShape = thisEntity.getCurrentAttack().attackShape;
        // Valid pairs are an entity target that is an enemy (or any entity when the source is an
        // enemy or heals), or a destructable attacked by a non-enemy with a damaging attack.
        if ((targetEntity && (targetEntity.IsEnemy || thisEntity.IsEnemy || thisEntity.getCurrentAttack().healing) ||
             (destructableInfo && !thisEntity.IsEnemy && !thisEntity.getCurrentAttack().healing)))
        {
            // Only attacks with max range above 1, or Blast attacks, get a ranged approach. Melee
            // attacks fall through to false.
            if (maxRange > 1 || attackShape == AttackShapes.Blast)
            {
                bool borrowedSelection = false;
                // As in GetSpecialAttackArea, the target stands in as gSelection while tiles are
                // built and is cleared afterwards.
                if (!gSelection)
                {
                    borrowedSelection = true;
                    gSelection = targetDynamic.transform;
                }

                if (attackShape == AttackShapes.Blast)
                {
                    int blastRange = GetBlastRange(thisEntity, gSelection);
                    approachTiles = CreateTileListForBlast(blastRange, gSelection);
                }
                else if (attackShape == AttackShapes.Charge)
                {
                    // Distances run from max down to min. With a range of (2, 4), the lists for
                    // distances 4, 3 and 2 are joined in that order.
                    for (int maxDistance = maxRange; maxDistance >= minRange; --maxDistance)
                    {
                        distanceTiles = CreateTileListForCharge(maxDistance, gSelection);
                        approachTiles = approachTiles.Concat((ICollection)distanceTiles);
                    }
                }
                else
                {
                    for (int maxDistance = maxRange; maxDistance >= minRange; --maxDistance)
                    {
                        distanceTiles = CreateTileListForRanged(maxDistance, gSelection, false);
                        approachTiles = approachTiles.Concat((ICollection)distanceTiles);
                    }
                }

                if (borrowedSelection)
                    gSelection = null;
                if (approachTiles.length > 0)
                {
                    // The collected list is converted to a Transform[] before it is handed to the
                    // entity.
                    thisEntity.SelectRangedPathFromList(approachTiles.ToBuiltin(typeof(Transform)) as Transform[]);
                    approachTiles = null;
                    distanceTiles = null;
                    return true;
                }
            }
        }

        approachTiles = null;
        distanceTiles = null;
        return false;
    }

    /// <summary>
    /// Returns the blast range, which is the attack area. For a melee blast, it drops to 1 when the
    /// entity can move close enough.
    /// </summary>
    public virtual int GetBlastRange(EntityInfo thisEntity, Transform targetTransform)
    {
        int attackArea = thisEntity.GetAttackArea();
        if (thisEntity.getCurrentAttack().meleeBlast)
        {
            int tileDistance =
                GetTileDistance(targetTransform.position, getTileAtPosition(thisEntity.getPosition()).transform.position);
            int movement = thisEntity.getMovement();
            // With area 3 and movement 4, a target at distance 6 gives 6 - 4 = 2, which is within
            // 3, so the range becomes 1. At distance 8, 4 exceeds 3 and the range stays 3.
            if (tileDistance - movement <= attackArea)
                attackArea = 1;
        }

        return attackArea;
    }

    /// <summary>
    /// Convenience overload that never forces the toggle past the water rule.
    /// </summary>
    public virtual void EnableNodeAtPosition(Vector3 nodePos, bool enable, int gridID, EntityInfo entityInfo)
    {
        EnableNodeAtPosition(nodePos, enable, gridID, entityInfo, false);
    }

    public virtual void EnableNodeAtPosition(Vector3 nodePos, bool enable, int gridID, EntityInfo entityInfo,
        bool forceToggle)
    {
        // A dead entity is never used to block a node, so disabling a node for an entity with zero
        // or less health does nothing.
        if ((bool)entityInfo && entityInfo.getHealth() <= 0 && !enable)
            return;
        // IDs 5 and 4 are groups that recurse into single grids: 5 updates grids 1, 0, 3 and 2,
        // and 4 updates grids 1, 0 and 3.
        switch (gridID)
        {
            case 5:
                EnableNodeAtPosition(nodePos, enable, 1, entityInfo, forceToggle);
                EnableNodeAtPosition(nodePos, enable, 0, entityInfo, forceToggle);
                EnableNodeAtPosition(nodePos, enable, 3, entityInfo, forceToggle);
                EnableNodeAtPosition(nodePos, enable, 2, entityInfo, forceToggle);
                break;
            case 4:
                EnableNodeAtPosition(nodePos, enable, 1, entityInfo, forceToggle);
                EnableNodeAtPosition(nodePos, enable, 0, entityInfo, forceToggle);
                EnableNodeAtPosition(nodePos, enable, 3, entityInfo, forceToggle);
                break;
            default:
                // Height is flattened to 0 and the tile is found with rounded -z/10 and x/10. For
                // example, (31, 5, -19) gives tile (2, 3).
                nodePos = new Vector3(nodePos.x, 0, nodePos.z);
                TileInfo tileInfoAtPosition = GetTileInfoAtPosition(new Vector2(
                    UnityBuiltins.parseInt(Mathf.Round(-nodePos.z / 10f)),
                    UnityBuiltins.parseInt(Mathf.Round(nodePos.x / 10f))));
                // Unraised water stays blocked on grids 0 and 1 when enabling, unless forceToggle
                // is set.
                if (enable && !forceToggle && (gridID == 1 || gridID == 0) && tileInfoAtPosition &&
                    tileInfoAtPosition.bWater && !tileInfoAtPosition.bWaterRaised)
                    return;

                AstarPath component1 = GetComponent(typeof(AstarPath)) as AstarPath;
                if (gridID >= AstarPath.active.grids.Length)
                    return;
                AstarClasses.Int3 local = AstarPath.ToLocal(nodePos, gridID);
                // A local position of (-1, -1, -1) is treated as off-grid, and no node is fetched
                // for it.
                AstarClasses.Node node = local != new AstarClasses.Int3(-1, -1, -1) ? AstarPath.GetNode(local) : null;
                if (node != null)
                {
                    // The surrounding nodes are collected, and after the walkable flag changes
                    // each one has its neighbours recalculated so its links reflect the new state.
                    AstarClasses.Node[] surroundingNodes = component1.GetSurroundingNodes(node, 0);
                    node.walkable = enable;
                    for (int index = 0; index < surroundingNodes.Length; ++index)
                        component1.RecalcNeighbours(surroundingNodes[index]);
                }
                break;
        }
    }

    /// <summary>
    /// Returns true only if the node is walkable on every grid in the group. Group 5 checks grids
    /// 1, 0 and 2, and group 4 checks grids 1 and 0. Off-grid or missing nodes count as blocked.
    /// </summary>
    public virtual bool CheckNodeAtPosition(Vector3 nodePos, int gridID)
    {
        switch (gridID)
        {
            case 5:
                if (CheckNodeAtPosition(nodePos, 1) && CheckNodeAtPosition(nodePos, 0))
                    return CheckNodeAtPosition(nodePos, 2);
                return false;
            case 4:
                if (CheckNodeAtPosition(nodePos, 1))
                    return CheckNodeAtPosition(nodePos, 0);
                return false;
            default:
                AstarClasses.Node node = null;
                AstarPath component = GetComponent(typeof(AstarPath)) as AstarPath;
                AstarClasses.Int3 local = AstarPath.ToLocal(nodePos, gridID);
                if (local != new AstarClasses.Int3(-1, -1, -1))
                    node = AstarPath.GetNode(local);
                return node != null && node.walkable;
        }
    }

    /// <summary>
    /// Stores the chosen tile or target that the attack and path methods read.
    /// </summary>
    public virtual void MakeSelection(Transform thisTile)
    {
        gSelection = thisTile;
    }

    /// <summary>
    /// Stores the object under the cursor, which TakePath and FinalizePath inspect.
    /// </summary>
    public virtual void SetOther(Transform other)
    {
        gOther = other;
    }

    /// <summary>
    /// Asks the AstarPath component on this object to rescan its graphs.
    /// </summary>
    public virtual void ScanPath()
    {
        AstarPath component = GetComponent(typeof(AstarPath)) as AstarPath;
        component.Scan();
    }
    
    /// <summary>
    /// Moves gEntity along gPlayerPath unless a check fails. The checks run in order: stunned
    /// during the player's turn, an entity or trap target after already attacking, healing aimed at
    /// an enemy, and a blocked or out-of-range path during the player's turn. Each failure plays
    /// the error sound, shows a message and clears the selection.
    /// </summary>
    public virtual void TakePath()
    {
        EntityInfo entityInfo = (gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo);
        EntityInfo otherEntity = (!gOther
            ? null
            : (gOther.GetComponent(typeof(EntityInfo)) as EntityInfo));
        TrapInfo otherTrap = (!gOther ? null : (gOther.GetComponent(typeof(TrapInfo)) as TrapInfo));
        if (bPlayerTurn && entityInfo.IsStunned())
        {
            PlayErrorSound();
            myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 88));
            ClearSelection();
        }
        else
        {
            // Reads as: the other object is an entity or a trap, and the mover has already
            // attacked.
            if (((!otherEntity ? (bool)otherTrap : true) && entityInfo.HasAttacked()))
            {
                PlayErrorSound();
                myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 89));
                ClearSelection();
            }
            else if ((bool)otherEntity && otherEntity.IsEnemy && entityInfo.getCurrentAttack().healing)
            {
                PlayErrorSound();
                myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 91));
                ClearSelection();
            }
            else
            {
                // The path checks apply only during the player's turn, so moves outside it skip
                // them.
                if (bPlayerTurn && (bPathBlocked || bPathOutOfRange))
                {
                    PlayErrorSound();
                    myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 92));
                    ClearSelection();
                }
                else
                {
                    PlayerInfo playerInfo = (entityInfo.GetComponent(typeof(PlayerInfo)) as PlayerInfo);
                    entityInfo.TakePath(gPlayerPath);
                }
            }
        }
        
        // Looks up the Dungeon component only while the cached reference is still empty.
        if (!gDungeon)
            gDungeon = GetComponent(typeof(Dungeon)) as Dungeon;
    }

    /// <summary>
    /// Runs after a path is chosen and decides what happens to gOther. Escorts simply end their
    /// turn. Otherwise a valid attack takes priority, then interactions with adjacent chests, doors
    /// and interactive objects, then trap disarming or hits on destructables.
    /// </summary>
    public virtual void FinalizePath()
    {
        EntityInfo entityInfo = (gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo);
        EscortBehavior escortBehavior = (gEntity.GetComponent(typeof(EscortBehavior)) as EscortBehavior);
        bool deselect = true;
        if (escortBehavior)
        {
            EscortEndTurn(entityInfo);
            return;
        }

        if (gOther)
        {
            EntityInfo otherEntity = (gOther.GetComponent(typeof(EntityInfo)) as EntityInfo);
            ChestInfo chest = (gOther.GetComponent(typeof(ChestInfo)) as ChestInfo);
            DoorInfo door = (gOther.GetComponent(typeof(DoorInfo)) as DoorInfo);
            InteractiveStaticInfo interactive = (gOther.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo);
            DestructableInfo destructable = (gOther.GetComponent(typeof(DestructableInfo)) as DestructableInfo);
            TrapInfo trap = (gOther.GetComponent(typeof(TrapInfo)) as TrapInfo);
            // The distance is measured from the selection, flattened to height 0, to the tile the
            // entity stands on now.
            int distance = GetTileDistance(
                new Vector3(gSelection.transform.position.x, 0, gSelection.transform.position.z),
                getTileAtPosition(entityInfo.getPosition()).transform.position);
            Vector2 range = entityInfo.getRange();
            AttackShapes attackShapes = entityInfo.getCurrentAttack().attackShape;
            // A Blast is valid from 1 tile up to the attack area, whatever the weapon range. For
            // example, an area of 3 gives (1, 3).
            if (attackShapes == AttackShapes.Blast)
                range = new Vector2(1, entityInfo.GetAttackArea());
            if (IsValidAttackPosition(gSelection, entityInfo, distance, attackShapes, range,
                getTileAtPosition(entityInfo.getPosition())))
            {
                myGUI.BlockInput(true);
                gBlockInput = true;
                // Input stays blocked and the selection is kept (deselect false) while the attack
                // plays out. gAoECounter restarts at zero for the new attack.
                gAoECounter = 0;
                entityInfo.MakeAttack(gOther, gSelection, distance);
                deselect = false;
            }
            else
            {
                if (chest && distance == 1)
                {
                    // The loot event is queued only when LootChest reports success. The selection
                    // then stays in place until the event runs.
                    if (chest.LootChest())
                    {
                        AddEventToQueue(gameObject, "LootChestEvent", chest);
                        deselect = false;
                    }
                }
                else if (door && distance == 1)
                {
                    // A keyID of 0 opens without any key. Any other value needs a matching key in
                    // the inventory.
                    if (door.keyID == 0 || (myGUI.gInventory.HasDoorKey(door.keyID) != null))
                        AddEventToQueue(gameObject, "OpenDoorEvent", door);
                }
                else if (interactive && distance == 1)
                {
                    interactive.OpenObject(myGUI);
                }
                else
                {
                    if (trap && distance == 1)
                    {
                        attackStats attackData = entityInfo.getCurrentAttack();
                        // Traps can only be attacked with an attack whose status effect is DISARM.
                        // Any other attack just shows a message.
                        if (attackData != null && attackData.statusEffect != null && attackData.statusEffect.statusType ==
                            statusEffects.DISARM)
                        {
                            myGUI.BlockInput(true);
                            gBlockInput = true;
                            entityInfo.MakeAttack(gOther, gSelection, distance);
                            deselect = false;
                        }
                        else
                        {
                            myGUI.AddMessage(
                                DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 247));
                        }
                    }
                    else if (destructable)
                    {
                        if (IsValidDestructableTarget(destructable, entityInfo, distance, attackShapes, range))
                        {
                            myGUI.BlockInput(true);
                            gBlockInput = true;
                            entityInfo.MakeAttack(gOther, gSelection, distance);
                            deselect = false;
                        }
                    }
                }
            }
        }

        // The selection is cleared with the cursor reset unless an attack or loot event is still
        // in progress.
        if (deselect)
            ClearSelection(true);
    }

    /// <summary>
    /// Plays the chest's opening animation, sets gBlockInput, and continues with the next queued
    /// event.
    /// </summary>
    public virtual void LootChestEvent(ChestInfo otherChest)
    {
        otherChest.gameObject.animation.Play("OpenE");
        gBlockInput = true;
        NextEventFromQueue();
    }

    /// <summary>
    /// A coroutine that turns the entity to face the door, opens it, then refreshes enemy sight and
    /// fog of war. It finishes by unblocking input, clearing the selection and moving on in the
    /// event queue.
    /// </summary>
    public virtual IEnumerator OpenDoorEvent(DoorInfo otherDoor)
    {
        var otherPos = otherDoor.transform.position;
        Vector3 lookPos = new Vector3(otherPos.x, gEntity.position.y, otherPos.z);
        Vector3 doorDirection = otherDoor.transform.position - gEntity.position;
        // Height is removed so the angle is measured only in the horizontal plane.
        doorDirection.y = 0;
        float doorAngle = Vector3.Angle(gEntity.forward, doorDirection);
        // A turn of 15 degrees or more takes 0.5 s with input blocked, and a smaller turn takes
        // 0.1 s.
        if (doorAngle >= 15)
        {
            iTween.LookTo(gEntity.gameObject, lookPos, 0.5f);
            SetBlockInput(true);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            iTween.LookTo(gEntity.gameObject, lookPos, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }

        otherDoor.OpenDoor(true);
        CheckEnemySight(true);
        CheckFogOfWar();
        SetBlockInput(false);
        ClearSelection();
        NextEventFromQueue();
    }

    /// <summary>
    /// Returns true only if the source can hit the target from sourceTile at targetDistance. The
    /// target may be an entity or destructable, or a tile holding one.
    /// </summary>
    public virtual bool IsValidAttackPosition(Transform targetTransform, EntityInfo sourceEntity, int targetDistance,
        AttackShapes attackShape, Vector2 attackRange, Transform sourceTile)
    {
        if (!targetTransform)
            return false;
        EntityInfo targetEntity = (targetTransform.GetComponent(typeof(EntityInfo)) as EntityInfo);
        DestructableInfo destructableInfo = (targetTransform.GetComponent(typeof(DestructableInfo)) as DestructableInfo);
        EnemyBehavior enemyBehavior = (targetTransform.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior);
        // When the target transform has neither component, the object standing on its tile is
        // examined instead.
        if (!targetEntity && !destructableInfo)
        {
            TileInfo info = (targetTransform.GetComponent(typeof(TileInfo)) as TileInfo);
            if (info)
            {
                Transform tileObject = info.GetTileObject();
                if ((bool)tileObject)
                {
                    targetEntity = tileObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
                    destructableInfo = tileObject.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
                    enemyBehavior = tileObject.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
                }
            }
        }

        if (!targetEntity && !destructableInfo)
            return false;
        if (!sourceEntity || sourceEntity.HasAttacked())
            return false;
        // An enemy that is not currently visible can never be targeted.
        if ((bool)enemyBehavior && !enemyBehavior.bEnemyVisible)
            return false;
        if (!sourceTile)
            sourceTile = getTileAtPosition(sourceEntity.getPosition());
        // Distance is clamped to at least 1, so zero or negative values count as adjacent.
        if (targetDistance < 1)
            targetDistance = 1;
        TileInfo sourceTileInfo = (sourceTile.GetComponent(typeof(TileInfo)) as TileInfo);
        float x = sourceTileInfo.getPosition().y;
        Vector2 position = sourceTileInfo.getPosition();
        // The source tile's grid position is swapped into (y, x) order for TestTileAtPosition.
        Vector2 sourcePosition = new Vector2(x, position.x);
        if (sourceEntity.getCurrentAttack().healing)
        {
            // Non-enemies may heal only non-enemy entities, never destructables. Enemies may heal
            // only enemies.
            if ((!sourceEntity.IsEnemy && (((bool)targetEntity && targetEntity.IsEnemy) || destructableInfo)) ||
                (sourceEntity.IsEnemy && (!targetEntity || !targetEntity.IsEnemy)))
                return false;
            if (attackRange.x <= targetDistance && attackRange.y >= targetDistance)
            {
                if (targetDistance == 1 || TestTileAtPosition(sourcePosition, targetTransform, false) != null)
                    return true;
            }
        }
        else
        {
            attackStats attackStats = sourceEntity.getCurrentAttack();
            // Attacks with a DISARM status effect are never a valid attack here. FinalizePath
            // handles them separately for traps.
            if (attackStats != null && attackStats.statusEffect != null && attackStats.statusEffect.statusType == statusEffects.DISARM)
                return false;
            // Non-enemies may hit enemies or destructables, and enemies may hit only non-enemy
            // entities.
            if ((!sourceEntity.IsEnemy && (((bool)targetEntity && !targetEntity.IsEnemy) || !targetEntity && !destructableInfo)) ||
                (sourceEntity.IsEnemy && (!targetEntity || targetEntity.IsEnemy)))
                return false;
            AttackShapes attackShape2 = attackShape;
            // Charge targets must pass the charge tile test, and Blast targets need a straight
            // path from the source tile.
            if (attackShape2 == AttackShapes.Charge)
            {
                if (!TestTileForCharge(sourceTile, targetTransform))
                    return false;
            }
            else if (attackShape2 == AttackShapes.Blast)
            {
                if (!CheckForStraightPath(sourceTile, targetTransform))
                    return false;
            }

            if (targetDistance >= attackRange.x && targetDistance <= attackRange.y)
            {
                // Adjacent targets skip the tile test. Farther targets inside the range need
                // TestTileAtPosition to return a tile, checked from the swapped source position.
                if (targetDistance == 1 || TestTileAtPosition(sourcePosition, targetTransform, false) != null)
                    return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// A simpler version of IsValidAttackPosition for destructables. Only non-enemy sources with a
    /// damaging attack qualify, and the geometry is checked against gSelection.
    /// </summary>
    public virtual bool IsValidDestructableTarget(DestructableInfo targetDestructable, EntityInfo sourceEntity, int targetDistance, 
        AttackShapes attackShape, Vector2 attackRange)
    {
        if (!targetDestructable || !sourceEntity || sourceEntity.HasAttacked())
            return false;
        if (sourceEntity.getCurrentAttack().healing)
            return false;
        if (sourceEntity.IsEnemy)
            return false;
        AttackShapes attackShape2 = attackShape;
        if (attackShape2 == AttackShapes.Charge)
        {
            if (!TestTileForCharge(getTileAtPosition(sourceEntity.getPosition()).transform, gSelection))
                return false;
        }
        else if (attackShape2 == AttackShapes.Blast)
        {
            if (!CheckForStraightPath(getTileAtPosition(sourceEntity.getPosition()).transform, gSelection))
                return false;
        }
        
        if (targetDistance >= attackRange.x && targetDistance <= attackRange.y)
        {
            // Adjacent targets count at once. With a range of (1, 3) and a distance of 2, the
            // target is valid only if TestTileAtPosition returns a tile.
            targetDistance = targetDistance == 1 ? 1 : (TestTileAtPosition(sourceEntity.getPosition(), gSelection, false) != null ? 1 : 0);
            if (targetDistance != 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Resets the selection after an attack and marks the entity's tile with the pooled
    /// standalone-attacked tile. It also resets gPath to the single point of the entity's current
    /// tile, so the next GetSpecialAttackArea treats that tile as the path end.
    /// </summary>
    public virtual void ClearSelectionAfterAttack()
    {
        Debug.Log("ClearSelectionAfterAttack()");
        ClearMovePath();
        DrawMoveIndicatorTiles();
        this.gSelection = null;
        this.gOther = null;
        CachedMoveTile moveTile = null;
        int index = this.gPathIndexNone;
        index = this.gPathIndexStandaloneAttacked;
        moveTile = this.GetTileFromPool(index);
        if (moveTile != null)
        {
            // The pooled tile sits at the entity's horizontal position but keeps the height of the
            // matching PathTile template.
            moveTile.tileObject.transform.position = new Vector3(gEntity.position.x, this.PathTile[index].transform.position.y, gEntity.position.z);
            moveTile.tileObject.transform.parent = this.PathLayer;
            moveTile.tileObject.active = true;
            moveTile.tileObject.name = "PathTile_0";
            moveTile.inUse = true;
        }

        this.gPath = new Array(1).ToBuiltin(typeof(Vector3)) as Vector3[];
        (this.gPath)[0] = (this.gEntity.GetComponent(typeof(DynamicInfo)) as DynamicInfo).GetTile().position;
    }

    /// <summary>
    /// Clears the selection without moving the cursor.
    /// </summary>
    public virtual void ClearSelection()
    {
        this.ClearSelection(false);
    }

    /// <summary>
    /// Clears the selection and other object and erases the drawn move path. It moves the cursor
    /// back to the entity only when asked and an entity exists.
    /// </summary>
    public virtual void ClearSelection(bool resetCursor)
    {
        this.gSelection = null;
        this.gOther = null;
        this.drawMovePath(null);
        if (resetCursor && (bool) this.gEntity)
            SetCursorPosition(this.gEntity.position);
    }
}
