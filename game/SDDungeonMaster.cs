/*
 * Specializes dungeon setup and attack resolution for this game's grid. Start blocks the path
 * nodes under closed doors, players, enemies and chests, has each enemy check the players as
 * targets, and hands control to the first player. PrepareAttack turns the attacked entity, and
 * opposing entities on the tiles in gAoEArray, to face the attacker. FinalizeAttack rolls accuracy
 * for the attacker in gEntity, applies impact effects, damage, statistics and status effects, then
 * calls FinalizeAoEAttack for area shapes, which rolls again for each entity in the area.
 * FinalizeAttack releases blocked input at its end.
 */
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class SDDungeonMaster : DungeonMaster
{
    public SDDungeonMaster() { }

    /// <summary>
    /// Setup order matters here: nodes are disabled for every occupied tile before CheckForFreeMove
    /// runs and before the first player is selected, and bInitialSetup is cleared only as the last
    /// step.
    /// </summary>
    public override void Start()
    {
        PathTile = ((Instantiate(Resources.Load("PathTiles")) as GameObject).GetComponent(typeof(PathTiles)) as PathTiles).PathTile;	// the move and target tiles' pool, as the base Start loads it
        // The cursor is hidden only when console controls are off and a cursor object exists.
        if (!bConsoleControls && (bool)gCursor)
            gCursor.gameObject.active = false;
        // bStartOver stays false while the blocking loops below run and is set true again once
        // they finish.
        bStartOver = false;
        int i = 0;
        Vector3 worldPos = default(Vector3);
        EntityInfo entity = null;
        SDEntityInfo terrain = null;
        TileInfo tileInfo = null;
        // Doors that start open are opened through their own component; closed ones, normal or
        // secret, disable the node at their tile so paths cannot cross it.
        for(i = 0; i < gDoorList.length; i++)
        {
            DynamicInfo dynamicInfo = (DynamicInfo) gDoorList[i];
            worldPos = dynamicInfo.GetTile().transform.position;
            DoorInfo doorInfo = dynamicInfo.gameObject.GetComponent(typeof(DoorInfo)) as DoorInfo;
            if (doorInfo)
            {
                if (doorInfo.bOpen)
                    doorInfo.OpenDoor(false);
                else
                    EnableNodeAtPosition(worldPos, false, 4, null);
            }

            SecretDoorInfo secretDoorInfo = dynamicInfo.gameObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
            if (secretDoorInfo)
            {
                if (secretDoorInfo.bOpen)
                    secretDoorInfo.OpenDoor();
                else
                    EnableNodeAtPosition(worldPos, false, 4, null);
            }
        }
        // Each player's own tile is disabled, with the player passed as the occupying entity.
        for(i = 0; i < gPlayerList.length; i++)
        {
            Transform child = (Transform) gPlayerList[i];
            entity = child.GetComponent(typeof(EntityInfo)) as EntityInfo;
            Debug.Log("Getting Player: " + i + ", " + entity);
            worldPos = entity.GetTile().transform.position;
            EnableNodeAtPosition(worldPos, false, 4, entity);
        }
        for(i = 0; i < gEnemyList.length; i++)
        {
            Transform child = (Transform) gEnemyList[i];
            entity = child.GetComponent(typeof(EntityInfo)) as EntityInfo;
            terrain = child.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
            SDEnemyBehavior enemyBehavior;
            // An enemy with SDEntityInfo lists several tiles in gTileArray; in this branch its
            // SDEnemyBehavior component is read without a null check.
            if (terrain)
            {
                enemyBehavior = child.GetComponent(typeof(SDEnemyBehavior)) as SDEnemyBehavior;
                // Airborne enemies disable no nodes at all, so ground units can still path through
                // their tiles.
                if (!enemyBehavior.bAirborne)
                {
                    for(int tileCount = 0; tileCount < terrain.gTileArray.Length; tileCount++)
                    {
                        worldPos = terrain.gTileArray[tileCount].position;
                        tileInfo = terrain.gTileArray[tileCount].GetComponent(typeof(TileInfo)) as TileInfo;
                        // Tiles with no TileInfo or marked as water are left enabled; every other
                        // tile of the enemy is blocked.
                        if (tileInfo && !tileInfo.bWater)
                            EnableNodeAtPosition(worldPos, false, 4, entity);
                    }
                }
            }
            else
            {
                // Enemies without SDEntityInfo block only the single tile returned by GetTile.
                worldPos = entity.GetTile().transform.position;
                EnableNodeAtPosition(worldPos, false, 4, entity);
            }
            EnemyBehavior behaviorInfo = child.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
            // This runs inside the enemy loop, so each enemy checks its targets before the chest
            // tiles below are blocked.
            if (behaviorInfo)
                behaviorInfo.CheckEnemyTargets((Transform[]) gPlayerList.ToBuiltin(typeof(Transform)), false);
        }
        // Chests block their tile like closed doors, with no occupying entity passed.
        for(i = 0; i < gChestList.length; i++)
        {
            DynamicInfo dynamicInfo = (DynamicInfo) gChestList[i];
            worldPos = dynamicInfo.GetTile().transform.position;
            EnableNodeAtPosition(worldPos, false, 4, null);
        }
        // The opening event fires only for a fresh game that is not showing the chapter intro.
        if (eventAtStart && !gameWasLoaded && !bDoChapterIntro)
            myGUI.BeginEvent(eventToTrigger);
        bStartOver = true;
        bFirstLoop = true;
        CheckForFreeMove(false);
        // With an empty player list no entity is selected at the start.
        if (gPlayerList.length > 0)
            StartCoroutine_Auto(setEntity(((Transform) gPlayerList[0]), true));
        bInitialSetup = false;
    }

    /// <summary>
    /// Exits early when there is no source or it lacks EntityInfo; otherwise it only changes facing
    /// and deals no damage.
    /// </summary>
    public override void PrepareAttack(Transform sourceObj, Transform targetObj)
    {
        if (!sourceObj)
            return;
        EntityInfo entity = sourceObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
        EntityInfo target = null;
        SDEntityInfo terrain = null;
        Vector3 v3Look = new Vector3();
        if (!entity)
            return;
        if (targetObj)
        {
            target = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
            terrain = targetObj.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
            // The direct target turns to face the attacker unless it carries SDEntityInfo or is
            // the attacker itself; no faction test applies here.
            if (!terrain && target && target != entity)
            {
                // The look point uses the attacker's x and z with the target's own y, so the
                // target turns only around the vertical axis.
                v3Look = new Vector3(entity.transform.position.x, target.transform.position.y, entity.transform.position.z);
                iTween.LookTo(target.gameObject, v3Look, 0.5f);
            }
        }
        // gAoEArray is read as it currently stands; it is walked from the last entry back to the
        // first.
        for(int gAoECount = gAoEArray.length - 1; gAoECount >= 0; gAoECount--)
        {

            Transform targetTransform = (Transform) gAoEArray[gAoECount];
            // World position maps to grid coordinates by dividing by 10, the first component from
            // negated z: x 30, z -20 gives (2, 3).
            Transform currentTile = getTileAtPosition(new Vector2((-targetTransform.position.z / 10), targetTransform.position.x / 10));
            Transform target_go = (currentTile.GetComponent(typeof(TileInfo)) as TileInfo).getEntity();
            if (target_go != null)
            {
                target = target_go.GetComponent(typeof(EntityInfo)) as EntityInfo;
                terrain = target_go.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
                if (!terrain && target && target != entity)
                {
                    // Entities in the area turn only if they are on the opposite side from the
                    // attacker.
                    if (target.IsEnemy != entity.IsEnemy)
                    {
                        v3Look = new Vector3(entity.transform.position.x, target.transform.position.y, entity.transform.position.z);
                        iTween.LookTo(target.gameObject, v3Look, 0.5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing beyond releasing input unless gEntity and targetObj are both set and the
    /// attacker has EntityInfo.
    /// </summary>
    public override void FinalizeAttack(Transform targetObj)
    {
        if (gEntity && targetObj)
        {
            EntityInfo entity = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
            EntityInfo target = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
            SDEntityInfo terrain = targetObj.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
            bool bTerrain = false;
            DestructableInfo destructableTarget = targetObj.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
            if (entity)
            {
                // The target needs either EntityInfo or DestructableInfo; with neither, no roll is
                // made.
                if (target || destructableTarget)
                {
                    //determine attack effects
                    attackStats curAttack = entity.getCurrentAttack();
                    int accuracyCheck = curAttack.attackAccuracy;
                    // Random.Range with int bounds yields 0 to 99. Success needs rand >= 100 -
                    // accuracy: accuracy 75 passes on 25..99, 75 of 100 values; 100 always passes,
                    // 0 never does.
                    int rand = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 100)));
                    bool bSuccess = rand >= 100 - accuracyCheck;
                    if (terrain)
                        bTerrain = true;
                    // A destructable target is hit even when the accuracy roll fails.
                    if (bSuccess || destructableTarget)
                    {
                        if (curAttack.impactEffect != (Transform) null)
                        {
                            // The effect spawns at gSelection's x and z when a selection exists,
                            // otherwise at the target's, keeping the prefab's own height and
                            // rotation.
                            UnityEngine.Object.Instantiate(curAttack.impactEffect, new Vector3((gSelection == (Transform)null) ? targetObj.position.x : gSelection.position.x,
                                curAttack.impactEffect.transform.position.y,
                                (gSelection == (Transform)null) ? targetObj.position.z : gSelection.position.z),
                            curAttack.impactEffect.transform.rotation);
                        }
                        if (destructableTarget)
                        {
                            // Destructables take durability damage only; no damage roll or status
                            // effect is applied to them.
                            StartCoroutine_Auto(destructableTarget.TakeDurabilityDamage());
                        }
                        else
                        {
                            // While a trap is active the bonus is zero and the ModifyDamage call
                            // below is always passed true for its last argument.
                            int bonusDamage_ = !gActiveTrap ? entity.GetBonusDamage() : 0;
                            if (curAttack.damageMax > 0)
                            {
                                // Integer arithmetic: damageMin 4, damageMax 8 and bonus 5 give
                                // min 4 + 2 = 6 and max 13.
                                int minDamage_ = curAttack.damageMin + (bonusDamage_ / 2);
                                int maxDamage_ = curAttack.damageMax + bonusDamage_;
                                Vector2 damageArray = target.ModifyDamage(minDamage_, maxDamage_, curAttack.healing, !gActiveTrap ? entity.IsEnemy : true);
                                target.AddOverheadParticle(damageArray.x.ToString(), !curAttack.healing ? Color.red : Color.green, true);
                                myGUI.AddHitMessage(entity.stats.entityName, target.stats.entityName, curAttack.attackName, curAttack.attackColor, damageArray, curAttack.healing);

                                // Any hit on an enemy counts as damage dealt, healing included;
                                // only hits on non-enemies are split into healed and taken.
                                if (target.IsEnemy)
                                    statDamageDealt = (int)(statDamageDealt + damageArray.x);
                                else if (curAttack.healing)
                                    statDamageHealed = (int)(statDamageHealed + damageArray.x);
                                else
                                    statDamageTaken = (int)(statDamageTaken + damageArray.x);

                                // Healing is applied as negative damage; the second argument is
                                // true only when the attack has no impact effect.
                                target.TakeDamage((int)(!curAttack.healing ? damageArray.x : -damageArray.x), curAttack.impactEffect ? false : true);
                                ForceDisplayStats();
                            }
                            // The status roll is separate from the accuracy roll and uses the same
                            // threshold rule; its strength is 0.66 of the bonus, truncated, so
                            // bonus 5 gives 3.
                            int hitChanceCheck = curAttack.statusEffect.hitChance;
                            rand = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 100)));
                            bool bSuccess_ = rand >= 100 - hitChanceCheck;
                            if (bSuccess_)
                            {
                                StatusEffect newStatusEffect = new StatusEffect(curAttack.statusEffect, (int)(bonusDamage_ * 0.66f));
                                target.AddStatusEffect(newStatusEffect, entity);
                            }
                        }
                        // bTerrain is true exactly when the target has SDEntityInfo, so the area
                        // follow-up runs only for targets without it.
                        if (!terrain || !bTerrain)
                            FinalizeAoEAttack(curAttack, entity);
                    }
                    else
                    {
                        // On a miss against an enemy left at 1 health, an achievement is unlocked,
                        // but only on Android devices whose model string mentions neither OUYA nor
                        // Amazon.
                        if (target && target.IsEnemy && target.getHealth() == 1 && Application.platform == RuntimePlatform.Android
                            && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            Prime31.PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", true);

                        // In this branch target is not null, since a destructable target never
                        // reaches the miss path.
                        target.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54), Color.white, false);
                        myGUI.AddMissMessage(entity.stats.entityName, target.stats.entityName, curAttack.attackName, curAttack.attackColor);
                        target.BlockDamage();
                        if (!terrain || !bTerrain)
                            FinalizeAoEAttack(curAttack, entity);
                    }
                }
            }
        }
        // Input is released on every path through this method, including when no attack was
        // resolved.
        myGUI.BlockInput(false);
        gBlockInput = false;
    }

    /// <summary>
    /// Applies the area part of an attack; each eligible entity in gAoEArray gets its own success
    /// roll.
    /// </summary>
    public override void FinalizeAoEAttack(attackStats attack, EntityInfo sourceScript)
    {
        // These shapes have no area, so nothing more is done for them.
        switch(attack.attackShape)
        {
            case AttackShapes.Single:
            case AttackShapes.Self:
            case AttackShapes.Charge:
                return;
        }
        // GetSpecialAttackArea is called with the attacker before the loop, and the loop then
        // reads whatever gAoEArray holds.
        GetSpecialAttackArea(sourceScript);
        
        bool bTerrain = false;
        // The second test ends the loop if the list shrinks to or below the current index while
        // entities are being hit.
        for(int gAoECount = gAoEArray.length - 1; gAoECount >= 0 && gAoEArray.length > gAoECount; gAoECount--)
        {
            // An entity with SDEntityInfo is still processed in its own pass; the method returns
            // at the start of the next pass.
            if (bTerrain)
                return;
            Transform targetTransform = (Transform) gAoEArray[gAoECount];
            Transform currentTile = getTileAtPosition(new Vector2((-targetTransform.position.z / 10), targetTransform.position.x / 10));

            Transform target_go = (currentTile.GetComponent(typeof(TileInfo)) as TileInfo).getEntity();
            if (target_go != null)
            {
                EntityInfo target = target_go.GetComponent(typeof(EntityInfo)) as EntityInfo;
                SDEntityInfo terrain = target_go.GetComponent(typeof(SDEntityInfo)) as SDEntityInfo;
                if (terrain)
                    bTerrain = true;
                if (target != null)
                {
                    // Enemy sources hurt non-enemies, non-enemy sources hurt enemies, and
                    // non-enemy healing reaches non-enemies; an enemy's healing affects no one. No
                    // test excludes the source itself.
                    if (sourceScript.IsEnemy && !target.IsEnemy && !attack.healing
                        || !sourceScript.IsEnemy && target.IsEnemy && !attack.healing
                        || !sourceScript.IsEnemy && !target.IsEnemy && attack.healing)
                    {
                        //determine attack effects
                        int rand = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 100)));
                        // Same threshold rule as the direct attack, using aoeSuccessChance instead
                        // of accuracy.
                        bool bSuccess = rand >= 100 - attack.aoeStats.aoeSuccessChance;
                        if (bSuccess)
                        {
                            if (attack.impactEffect != (Transform) null)
                            {
                                UnityEngine.Object.Instantiate(attack.impactEffect, new Vector3(target_go.position.x, attack.impactEffect.transform.position.y, target_go.position.z), target_go.rotation);
                            }
                            int bonusDamage_ = !gActiveTrap ? sourceScript.GetBonusDamage() : 0;
                            if (attack.damageMax > 0)
                            {
                                int minDamage_ = attack.damageMin + (bonusDamage_ / 2);
                                // The modifier is a percentage, applied after the bonus with
                                // multiplication first: min 6 and max 13 at 50 become 3 and 6.
                                minDamage_ = minDamage_ * attack.aoeStats.aoeDamageModifier / 100;
                                int maxDamage_ = attack.damageMax + bonusDamage_;
                                maxDamage_ = maxDamage_ * attack.aoeStats.aoeDamageModifier / 100;
                                Vector2 damageArray = target.ModifyDamage(minDamage_, maxDamage_, attack.healing, sourceScript.IsEnemy);
                                target.AddOverheadParticle(damageArray.x.ToString(), !attack.healing ? Color.red : Color.green, true);
                                myGUI.AddHitMessage(sourceScript.stats.entityName, target.stats.entityName, attack.attackName, attack.attackColor, damageArray, attack.healing);
                                target.TakeDamage((int)(!attack.healing ? damageArray.x : -damageArray.x), false);
                            }
                            // Status effects spread only when aoeAppliesStatus is set; strength is
                            // bonus / 1.5 truncated, so bonus 5 gives 3.
                            if (attack.aoeStats.aoeAppliesStatus)
                            {
                                int hitChanceCheck = attack.statusEffect.hitChance;
                                rand = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 100)));
                                bool bSuccess_ = rand >= 100 - hitChanceCheck;
                                if (bSuccess_)
                                {
                                    StatusEffect newStatusEffect = new StatusEffect(attack.statusEffect, (int)(bonusDamage_ / 1.5f));
                                    target.AddStatusEffect(newStatusEffect, sourceScript);
                                }
                            }
                        }
                        else
                        {
                            // A failed area roll shows the same miss feedback as a direct miss but
                            // does not call BlockDamage.
                            if (target && target.IsEnemy && target.getHealth() == 1 && Application.platform == RuntimePlatform.Android
                                && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                                Prime31.PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", true);

                            target.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54), Color.white, false);
                            myGUI.AddMissMessage(sourceScript.stats.entityName, target.stats.entityName, attack.attackName, attack.attackColor);
                        }
                    }
                }
            }
            
        }
    }
}
