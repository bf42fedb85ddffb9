/*
 * Adapts DungeonMaster for an ACDungeon level by changing how deaths are resolved, when group free
 * movement ends, and which targets are allowed. KillEntity hands a killed possessed enemy back to
 * ACDungeon so the ghost can respawn, and it ends the game on player-side losses. TargetValid,
 * CheckTargetValidity, IsValidAttackPosition and TakePath share one healing rule: a healing attack
 * may target an enemy only when that enemy carries PossessedInfo and the attack also deals damage.
 * Awake must run before KillEntity, because the ghost lookup goes through the cached ACDungeon.
 */
using System;
using UnityEngine;

[Serializable]
public class ACDungeonMaster : DungeonMaster
{
    /// <summary>
    /// Cached in Awake; KillEntity reads the ghost object through it.
    /// </summary>
    private ACDungeon gACDungeon;
    public ACDungeonMaster()
    {
    }

    public override void Awake()
    {
        // Looked up on this same GameObject, so an ACDungeon component must sit beside this one,
        // or enemy deaths later reach a null cache.
        this.gACDungeon = (ACDungeon)GetComponent(typeof(ACDungeon));
        base.Awake();
    }

    /// <summary>
    /// Clears the victim's status effects, then branches on its side. An enemy death matters only
    /// when the victim is the transform the ghost was possessing; in that case ACDungeon.SpawnGhost
    /// runs as a coroutine. A player-side death posts a red message and picks at most one end
    /// notification, in this order: every player at zero health, then reset-on-death, then a dead
    /// escort. Example: the escort dies, another player still has health and bResetOnDeath is
    /// false, so bGameOver is set with message 87.
    /// </summary>
    public override void  KillEntity( Transform deadEntity)
    {
        EntityInfo info = (EntityInfo)deadEntity.GetComponent(typeof(EntityInfo));
        int i = default(int);
        if (info)
        {
            info.RemoveAllStatusEffects();
            if (info.IsEnemy)
            {
                GhostInfo info2 = (GhostInfo)this.gACDungeon.gAegonGhost.GetComponent(typeof(GhostInfo));
                if (deadEntity == info2.gPossessTransform)
                    StartCoroutine(this.gACDungeon.SpawnGhost(deadEntity));
            }
            else
            {
                bool escortDied = false;
                // The escort reference is cleared at once, and the flag keeps the fact for the end
                // checks below.
                if (deadEntity == gEscort)
                {
                    escortDied = true;
                    gEscort = null;
                }
                this.myGUI.AddMessage(info.stats.entityName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 15), Color.red);
                // Starts true, so an empty player list also counts as everyone dead; any player
                // with health above zero clears it.
                bool allPlayersDead = true;
                for (i = 0; i < gPlayerList.length; i += 1)
                {
                    EntityInfo info3 = (EntityInfo)(gPlayerList[i] as Transform).GetComponent(typeof(EntityInfo));
                    if (info3.getHealth() > 0)
                        allPlayersDead = false;
                }
                if (allPlayersDead)
                    this.myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 85), true);
                else if (this.bResetOnDeath)
                {
                    this.bGameOver = true;
                    this.myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 86), true);
                }
                else if (escortDied)
                {
                    this.bGameOver = true;
                    this.myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 87), true);
                }
            }
        }
    }

    /// <summary>
    /// Free movement ends as soon as any enemy has at least one target, and the method returns at
    /// the first such enemy. The switch to combat happens once: bFreeMove goes false, normal gold
    /// drops resume, EndGroupMove is queued only while gEntity is set, and StartCombat is queued
    /// only when runCombatText is true. When no enemy has a target, bFreeMove is never set true
    /// here; BeginGroupMove is queued only if free move is already on and bFirstLoop is set.
    /// </summary>
    public override void  CheckForFreeMove(bool runCombatText)
    {
        Debug.Log("In ACDM CheckForFreeMove.  bFreeMove = " + bFreeMove);
        int i = default(int);
        EnemyBehavior component = null;
        EntityInfo info2 = null;
        // Snapshot of the enemy list as a builtin array; enemies without EnemyBehavior are
        // skipped.
        Transform[] transformArray = (Transform[])this.gEnemyList.ToBuiltin(typeof(Transform));
        for (i = 0; i < transformArray.Length; i += 1)
        {
            component = (EnemyBehavior)transformArray[i].GetComponent(typeof(EnemyBehavior));
            if (component)
            {
                if (component.GetTargetCount() > 0)
                {
                    if (this.bFreeMove)
                    {
                        this.bFreeMove = false;
                        this.bNormalGoldDrop = true;
                        if (this.gEntity)
                            this.AddEventToQueue(base.gameObject, "EndGroupMove", null);
                        if (runCombatText)
                            this.AddEventToQueue(this.combatOnOffText.gameObject, "StartCombat", null);
                    }
                    return;
                }
            }
        }
        transformArray = (Transform[])gPlayerList.ToBuiltin(typeof(Transform));
        if (!this.bFreeMove)
            return;
        if (this.bFreeMove && this.bFirstLoop)
            this.AddEventToQueue(base.gameObject, "BeginGroupMove", null);
    }

    /// <summary>
    /// Empty override: nothing happens here for any entity.
    /// </summary>
    public override void CheckForGoldDrop( EntityInfo entityInfo)
    {
    }
    /// <summary>
    /// Paths come back unchanged, with no trigger filtering in this dungeon.
    /// </summary>
    public override UnityScript.Lang.Array TestPathForTriggers(UnityScript.Lang.Array inArray)
    {
        return inArray;
    }
    /// <summary>
    /// Returns true only when none of six rejecting cases holds: an enemy aiming at a destructable,
    /// a player healing a destructable, an unpossessed or non-damaging heal on an enemy, a
    /// non-healing attack on its own side, a smart-select case from the base, or a source that has
    /// already attacked. Example: a heal with damageMax 5 and a non-Self shape, aimed at an enemy
    /// with PossessedInfo, passes the heal case.
    /// </summary>
    public override bool CheckTargetValidity( EntityInfo sourceInfo, EntityInfo targetInfo, DestructableInfo destructable, bool isHealing, bool hasAttacked)
    {
        PossessedInfo info = (PossessedInfo)(!targetInfo ? null : targetInfo.GetComponent(typeof(PossessedInfo)));
        attackStats stats = sourceInfo.getCurrentAttack();
        // A heal counts as damaging when its damage maximum is above zero and it is not
        // Self-shaped; this is what lets it strike a possessed enemy.
        bool damagingAttack = (stats.damageMax > 0) && (stats.attackShape != AttackShapes.Self);
        return ((destructable && sourceInfo.IsEnemy) || (!sourceInfo.IsEnemy && destructable && isHealing) || (targetInfo && isHealing && targetInfo.IsEnemy && !info && !damagingAttack) || (targetInfo && !isHealing && (sourceInfo.IsEnemy == targetInfo.IsEnemy)) || base.IsSmartSelect(sourceInfo, targetInfo) || hasAttacked) ? false : true;
    }

    /// <summary>
    /// Escorts skip the shape rules and may target any non-enemy entity. For everyone else a
    /// missing target passes unless aoeDrawCheck is set, and every shape requires that the source
    /// has not attacked yet.
    /// </summary>
    public override bool TargetValid( EntityInfo sourceInfo, EntityInfo targetInfo, bool aoeDrawCheck)
    {
        EscortBehavior behavior = (EscortBehavior)(!sourceInfo ? null : sourceInfo.GetComponent(typeof(EscortBehavior)));
        bool result;
        if (behavior)
            return (targetInfo && !targetInfo.IsEnemy);
        PossessedInfo info2 = (PossessedInfo)(!targetInfo ? null : targetInfo.GetComponent(typeof(PossessedInfo)));
        attackStats stats = sourceInfo.getCurrentAttack();
        bool damagingAttack = (stats.damageMax > 0) && (stats.attackShape != AttackShapes.Self);
        AttackShapes attackShape = sourceInfo.getCurrentAttackShape();
        // Upper range bound, truncated to an int. For an AoE, 0 means the attack is centred on the
        // source and must have no target, while a positive range requires a target.
        int num = (int)sourceInfo.getRange().y;
        bool healing = stats.healing;
        if ((!aoeDrawCheck) && !targetInfo)
            return true;
        switch (attackShape)
        {
            case AttackShapes.Self:
                {
                    result = (!targetInfo && !sourceInfo.HasAttacked());
                    break;
                }
            case AttackShapes.AoE:
                {
                    // The heal clause lets a healing AoE through with no target or a non-enemy
                    // target, and onto an enemy only when that enemy is possessed and the attack
                    // damages.
                    result = (((num == 0) && !targetInfo && !sourceInfo.HasAttacked()) || ((num > 0) && targetInfo && !sourceInfo.HasAttacked())) && (!healing || !targetInfo || !targetInfo.IsEnemy || (healing && info2 && damagingAttack));
                    break;
                }
            default:
                {
                    result = targetInfo && !sourceInfo.HasAttacked() && (!healing || !targetInfo.IsEnemy || (healing && info2 && damagingAttack));
                    break;
                }
        }
        return result;
    }

    /// <summary>
    /// Decides whether the source may strike targetTransform from sourceTile at targetDistance. A
    /// tile with no entity of its own is resolved to the object standing on it. An enemy target
    /// must be visible, and the source must not have attacked. Heals and other attacks follow
    /// separate side rules, then both use the same range test.
    /// </summary>
    public override bool IsValidAttackPosition(Transform targetTransform, EntityInfo sourceEntity, int targetDistance, AttackShapes attackShape, Vector2 attackRange, Transform sourceTile)
    {
        if (!targetTransform)
            return false;
        EntityInfo info = (EntityInfo)targetTransform.GetComponent(typeof(EntityInfo));
        DestructableInfo info2 = (DestructableInfo)targetTransform.GetComponent(typeof(DestructableInfo));
        EnemyBehavior behavior = (EnemyBehavior)targetTransform.GetComponent(typeof(EnemyBehavior));
        if ((!info && !info2) && ((TileInfo)targetTransform.GetComponent(typeof(TileInfo))))
        {
            Transform transform2 = ((TileInfo)targetTransform.GetComponent(typeof(TileInfo))).GetTileObject();
            if (transform2)
            {
                info = (EntityInfo)transform2.GetComponent(typeof(EntityInfo));
                info2 = (DestructableInfo)transform2.GetComponent(typeof(DestructableInfo));
                behavior = (EnemyBehavior)transform2.GetComponent(typeof(EnemyBehavior));
            }
        }
        if (((!info && !info2) || !sourceEntity) || (sourceEntity.HasAttacked() || (behavior && !behavior.bEnemyVisible)))
            return false;
        if (!sourceTile)
            sourceTile = base.getTileAtPosition(sourceEntity.getPosition());
        // Distances below 1 are treated as adjacent, so 0 still meets a minimum range of 1.
        if (targetDistance < 1)
            targetDistance = 1;
        TileInfo info4 = (TileInfo)sourceTile.GetComponent(typeof(TileInfo));
        float x = info4.getPosition().y;
        // Built from the source tile with x and y swapped: a tile at (3, 7) gives (7, 3).
        Vector2 targetTilePos = new Vector2((float)x, info4.getPosition().x);
        attackStats currentAttack = sourceEntity.getCurrentAttack();
        if (currentAttack.healing)
        {
            PossessedInfo info5 = (PossessedInfo)(!info ? null : info.GetComponent(typeof(PossessedInfo)));
            bool damagingAttack = (currentAttack.damageMax > 0) && (currentAttack.attackShape != AttackShapes.Self);
            // A player heal may not land on a destructable, or on an enemy unless that enemy is
            // possessed and the attack damages; an enemy heal must land on an enemy entity.
            if ((!sourceEntity.IsEnemy && ((info && info.IsEnemy && (!info5 || !damagingAttack)) || info2)) || (sourceEntity.IsEnemy && (!info || !info.IsEnemy)))
                return false;
            // In range means attackRange.x <= distance <= attackRange.y, and beyond adjacency the
            // base tile test must also return a tile. Example: with range (1, 3), distance 2 needs
            // that test and distance 1 does not.
            if (((targetDistance >= attackRange.x) && (targetDistance <= attackRange.y)) && ((targetDistance == 1) || (base.TestTileAtPosition(targetTilePos, targetTransform, false) != null)))
                return true;
            return false;
        }
        attackStats stats2 = sourceEntity.getCurrentAttack();
        // Attacks carrying a DISARM status effect never pass here.
        if ((stats2 != null) && (stats2.statusEffect != null) && (stats2.statusEffect.statusType == statusEffects.DISARM))
            return false;
        // Players may hit an enemy entity or a destructable; enemies may hit only player-side
        // entities, never a destructable.
        if ((!sourceEntity.IsEnemy && ((info && !info.IsEnemy) || (!info && !info2))) || (sourceEntity.IsEnemy && (!info || info.IsEnemy)))
            return false;
        AttackShapes shapes = attackShape;
        // Charge needs a clear charge line and Blast needs a straight path before the shared range
        // test.
        if (shapes == AttackShapes.Charge)
        {
            if (!base.TestTileForCharge(sourceTile, targetTransform))
                return false;
        }
        else if (shapes == AttackShapes.Blast)
        {
            if (!base.CheckForStraightPath(sourceTile, targetTransform))
                return false;
        }
        if (((targetDistance >= attackRange.x) && (targetDistance <= attackRange.y)) && ((targetDistance == 1) || (base.TestTileAtPosition(targetTilePos, targetTransform, false) != null)))
            return true;
        return false;
    }
   
    /// <summary>
    /// Checks the selected action before passing gPlayerPath to the acting entity. The checks run
    /// in order, and the first failure plays the error sound, shows a message and clears the
    /// selection: stunned on the player's turn, a target or trap after the entity has already
    /// attacked, a barred heal on an enemy, then a blocked or out-of-range path on the player's
    /// turn. The stun and path checks do not apply outside the player's turn.
    /// </summary>
    public override void  TakePath()
    {
        EntityInfo info = (EntityInfo)this.gEntity.GetComponent(typeof(EntityInfo));
        EntityInfo info2 = (EntityInfo)(!this.gOther ? null : this.gOther.GetComponent(typeof(EntityInfo)));
        TrapInfo info3 =  (TrapInfo)(!this.gOther ? null :  this.gOther.GetComponent(typeof(TrapInfo)));
        PossessedInfo info4 = (PossessedInfo)(!this.gOther ? null : this.gOther.GetComponent(typeof(PossessedInfo)));
        attackStats stats = info.getCurrentAttack();
        bool damagingAttack = (stats.damageMax > 0) && (stats.attackShape != AttackShapes.Self);
        if (this.bPlayerTurn && info.IsStunned())
        {
            this.PlayErrorSound();
            this.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x58));
            this.ClearSelection();
        }
        else
        {
            if ((info2 || info3) && info.HasAttacked())
            {
                this.PlayErrorSound();
                this.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x59));
                this.ClearSelection();
            }
            else
            {
                if (((info2 && info2.IsEnemy) && info.getCurrentAttack().healing) && (!info4 || !damagingAttack))
                {
                    this.PlayErrorSound();
                    this.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 91));
                    this.ClearSelection();
                }
                else
                {
                    if (this.bPlayerTurn && (this.bPathBlocked || this.bPathOutOfRange))
                    {
                        this.PlayErrorSound();
                        this.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x5b));
                        this.ClearSelection();
                    }
                    else
                    {
                        info.TakePath(this.gPlayerPath);
                    }
                }
            }
        }
        // Runs after every branch and caches the Dungeon component if it is not yet set.
        if (!this.gDungeon)
            this.gDungeon = (Dungeon)base.GetComponent(typeof(Dungeon));
    }
}
