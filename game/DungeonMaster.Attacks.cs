/*
 * Resolves combat for the dungeon's turn logic: looting, turning entities toward an attacker, and
 * the hit, damage and status rolls for entity and trap attacks. FinalizeAttack is the main path.
 * It rolls the source's accuracy, applies damage through the target's ModifyDamage and TakeDamage,
 * then hands off to CheckForAndApplyStatusDamage for attack and equipped-item effects and to
 * FinalizeAoEAttack for the other tiles of the attack's shape. These methods share the partial
 * class's fields: gEntity is the acting entity, and gOther, gSelection, gActiveTrap and gAoEArray
 * carry the current target, selection, trap and area. The damage statistics counters are shared
 * the same way. Looting and FinalizeAttack both end by clearing gBlockInput.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class DungeonMaster : MonoBehaviour
{
    public virtual void LootChest( ChestInfo otherChest )
    {
        Debug.Log("Looting chest = " + otherChest);
        // Stays null unless GetTile returns a tile, so a chest with no tile only shows its popup
        // and clears the selection.
        Transform position = null;
        myGUI.ToggleLootPopup(otherChest);
        position = otherChest.GetTile();
        if (position != null)
        {
            // Frees the chest's tile: the entity reference is cleared and the node at that
            // position is enabled again, so later lookups see the tile as empty; the chest object
            // is then hidden rather than destroyed.
            TileInfo tileInformation = (TileInfo)position.GetComponent(typeof(TileInfo));
            tileInformation.setEntity(null);
            EnableNodeAtPosition(position.position, true, 5, null);
            otherChest.gameObject.SetActive(false);
        }
        // Runs whether or not the chest had a tile, so selection and input are always released
        // after looting.
        ClearSelection(true);
        gBlockInput = false;
    }

    public virtual void LootInteractive()
    {
        // gOther is read as the interactive object; the cast result goes to the popup unchecked.
        InteractiveStaticInfo otherObject = (InteractiveStaticInfo)gOther.GetComponent(typeof(InteractiveStaticInfo));
        myGUI.ToggleInteractivePopup(otherObject);
        ClearSelection();
        gBlockInput = false;
    }

    public virtual void CheckFogOfWar()
    {
        // gPlayerList holds Transforms, read back with an as-cast; each player's EntityInfo runs
        // its own fog check.
        for (int  i = 0; i < gPlayerList.Count; i++)
        {
            Transform thisPlayer = gPlayerList[i] as Transform;
            EntityInfo entityInfo = (EntityInfo)thisPlayer.GetComponent(typeof(EntityInfo));
            entityInfo.FogOfWarCheck();
        }
    }

    public virtual void SetBlockInput( bool setIt)
    {
        gBlockInput = setIt;
    }

    /// <summary>
    /// Turns entities to face the attacker before the attack resolves: the direct target first,
    /// then every opposing entity standing on a tile in gAoEArray.
    /// </summary>
    public virtual void PrepareAttack( Transform sourceObj , Transform targetObj)
    {
        // With no source or no EntityInfo on it, nothing turns.
        if (!sourceObj)
        {
            return;
        }
        EntityInfo sourceScript = (EntityInfo)sourceObj.GetComponent(typeof(EntityInfo));
        EntityInfo targetScript = null;
        Vector3 targetOrigin = new Vector3();
        if (!sourceScript)
        {
            return;
        }

        if (targetObj)
        {
            targetScript = (EntityInfo)targetObj.GetComponent(typeof(EntityInfo));
            // A source targeting itself is skipped, so a self-cast never rotates the caster.
            if (targetScript && targetScript != sourceScript)
            {
                // The look point takes x and z from the source and y from the target, so the turn
                // stays level. Example: source at (10, 0, -20), target at height 2, look point
                // (10, 2, -20).
                float x = sourceScript.transform.position.x;
                float y = targetScript.transform.position.y;
                Vector3 position = sourceScript.transform.position;
                targetOrigin = new Vector3(x, y, position.z);
                iTween.LookTo(targetScript.gameObject, targetOrigin, 0.5f);
            }
        }

        // Walks gAoEArray from the end; tiles are only read here, never removed.
        for (int index = gAoEArray.Count - 1; index >= 0; index--)
        {
            Transform thisTile = gAoEArray[index] as Transform;
            // World position to grid coordinates: row is -z/10, column is x/10. Example: a tile at
            // (30, 0, -20) maps to (2, 3).
            Transform getTile = getTileAtPosition(new Vector2(-thisTile.position.z / 10, thisTile.position.x / 10));
            Transform getEntity = ((TileInfo)getTile.GetComponent(typeof(TileInfo))).getEntity();
            if (getEntity != null)
            {
                targetScript = (EntityInfo)getEntity.GetComponent(typeof(EntityInfo));
                // Only entities on the other side from the source turn; allies in the area keep
                // their facing.
                if (targetScript && targetScript != sourceScript && targetScript.IsEnemy != sourceScript.IsEnemy)
                {
                    float x = sourceScript.transform.position.x;
                    float y = targetScript.transform.position.y;
                    Vector3 position = sourceScript.transform.position;
                    targetOrigin = new Vector3(x, y, position.z);
                    iTween.LookTo(targetScript.gameObject, targetOrigin, 0.5f);
                }
            }
        }
    }

    //Applies AoE, status effects, etc...
    public virtual void FinalizeTrapAttack( Transform trapObj , Transform targetObj)
    {
        // A trap's damage and status come from its own trapAttack rather than from an entity, so
        // no bonus damage or accuracy roll is involved.
        TrapObjectInfo trapInﬁ = (TrapObjectInfo)trapObj.GetComponent(typeof(TrapObjectInfo));
        attackStats attack = trapInﬁ.trapAttack;
        EntityInfo targetScript = (EntityInfo)targetObj.GetComponent(typeof(EntityInfo));
        // A damageMax of zero or less means the trap carries only a status effect.
        if (attack.damageMax > 0)
        {
            int damageMin = attack.damageMin;
            int damageMax = attack.damageMax;
            // Third argument false as for a non-healing attack and fourth true as for an enemy
            // source; x is the damage applied and shown, and the whole vector goes to the hit
            // message.
            Vector2 damageResult = targetScript.ModifyDamage(damageMin, damageMax, false, true, true);
            targetScript.AddOverheadParticle(damageResult.x.ToString(), Color.red, true);
            myGUI.AddHitMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 56), targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, attack.attackNameID), attack.attackColor, damageResult, false);
            // Trap damage always counts toward statDamageTaken, whichever entity is hit.
            statDamageTaken = (int)(statDamageTaken + damageResult.x);
            targetScript.TakeDamage((int)damageResult.x, false);
        }

        int hitChance = attack.statusEffect.hitChance;
        int roll = Random.Range(0, 100);
        RandomFromDistribution.ConfidenceLevel_e confidence = RandomFromDistribution.ConfidenceLevel_e.AtBestGuess;
        // The result is truncated to int. The status lands when it reaches 100 - hitChance.
        // Example: hitChance 30 needs a roll of at least 70, and hitChance 0 needs 100.
        int normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
        if (normalRoll >= 100 - hitChance)
        {
            // A trap status gets no bonus magnitude and no source entity.
            StatusEffect statusEffect = new StatusEffect(attack.statusEffect, 0);
            targetScript.AddStatusEffect(statusEffect, null);
        }
        // Refreshes the displayed stats even when the trap dealt no damage.
        ForceDisplayStats();
    }

    //Applies AoE, status effects, etc...
    public virtual void FinalizeAttack( Transform targetObj )
    {
        // Stays zero when the attack deals no damage, so the status check below receives 0 as
        // damage dealt.
        Vector2 damageResult = Vector2.zero;
        if ((bool)gEntity && (bool)targetObj)
        {
            // The attacker is always gEntity; targetObj may be an entity or a destructible object.
            EntityInfo sourceScript = (EntityInfo)gEntity.GetComponent(typeof(EntityInfo));
            EntityInfo targetScript = (EntityInfo)targetObj.GetComponent(typeof(EntityInfo));
            DestructableInfo destructibleTarget = (DestructableInfo)targetObj.GetComponent(typeof(DestructableInfo));
            if ((bool)sourceScript && ((bool)targetScript || (bool)destructibleTarget))
            {
                attackStats attack = sourceScript.getCurrentAttack();
                int attackAccuracy = attack.attackAccuracy;
                // A nonzero accuracy effect replaces the attack's base accuracy with the value
                // GetModifiedAccuracy returns.
                if (sourceScript.GetEffectOfType(statusEffects.ACCURACY) != 0)
                {//Modify attack accuracy based on status
                    attackAccuracy = sourceScript.GetModifiedAccuracy(statusEffects.ACCURACY);
                    Debug.Log("Modifying Accuracy to: " + attackAccuracy);
                }
                int dieRoll = Random.Range(0, 100);
                RandomFromDistribution.ConfidenceLevel_e confidence = RandomFromDistribution.ConfidenceLevel_e.AtBestGuess;
                int normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
                Debug.Log("Hit Chance: " + attackAccuracy + ", Die Roll: " + dieRoll + ", " + normalRoll);
                // Same threshold as the status rolls. Example: accuracy 70 hits on a truncated
                // roll of 30 or more.
                bool isAttackSuccessful = normalRoll >= 100 - attackAccuracy;
                // The flag is cleared after one forced hit, so only the first player attack with
                // it set is guaranteed.
                if (this.bTutorialAttack && this.bPlayerTurn)
                { //ONLY in tutorial and when the player is attacking, force a hit.
                    this.bTutorialAttack = false;
                    isAttackSuccessful = true;	
                }
                // Destructible targets are hit regardless of the roll.
                if( isAttackSuccessful || (bool)destructibleTarget )
                {
                    if (attack.impactEffect != null)
                    {
                        // The effect is placed at gSelection when one exists, else at the target,
                        // keeping the prefab's own height and rotation.
                        Instantiate(
                            attack.impactEffect, 
                            new Vector3( 
                                !gSelection ? (float)targetObj.position.x : (float)gSelection.position.x, 
                                attack.impactEffect.transform.position.y, 
                                !gSelection ? (float) targetObj.position.z : (float) gSelection.position.z),
                                attack.impactEffect.transform.rotation);
                    }

                    // A destructible takes durability damage in a coroutine and skips the damage
                    // and status steps, but the AoE step below still runs.
                    if (destructibleTarget)
                    {
                        StartCoroutine(destructibleTarget.TakeDurabilityDamage());
                    }
                    else
                    {
                        // An active trap gets no bonus. Example: damage 4 to 10 with bonus 5 gives
                        // a range of 6 to 15, since half the bonus is integer-divided (5 / 2 = 2).
                        int bonusDamage = !gActiveTrap ? sourceScript.GetBonusDamage() : 0;
                        if (attack.damageMax > 0)
                        {
                            int damageMin = attack.damageMin + bonusDamage / 2;
                            int damageMax = attack.damageMax + bonusDamage;
                            // While a trap is active, the source is reported as enemy side
                            // whatever its own flag.
                            damageResult = targetScript.ModifyDamage(damageMin, damageMax, attack.healing, !gActiveTrap ? sourceScript.IsEnemy : true);
                            // With god mode on during the player's turn, the rolled result is
                            // replaced by 101 for both components.
                            if(bGodMode && bPlayerTurn )
                                damageResult = new Vector2( 101 , 101 );
                            targetScript.AddOverheadParticle(damageResult.x.ToString(), !attack.healing ? Color.red : Color.green, true);
                            // Enemy attack names come from the ENEMYATTACK table and player
                            // ability names from the ABILITY table, both keyed by attackNameID.
                            if (sourceScript.IsEnemy)
                                myGUI.AddHitMessage(sourceScript.stats.entityName, targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, attack.attackNameID), attack.attackColor, damageResult, attack.healing);
                            else
                                myGUI.AddHitMessage(sourceScript.stats.entityName, targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, attack.attackNameID), attack.attackColor, damageResult, attack.healing);
                            // An enemy target adds to damage dealt even for a healing attack; a
                            // player target adds to healed or taken depending on healing.
                            if (targetScript.IsEnemy)
                                statDamageDealt = (int)(statDamageDealt + damageResult.x);
                            else if (attack.healing)
                                statDamageHealed = (int)(statDamageHealed + damageResult.x);
                            else
                                statDamageTaken = (int)(statDamageTaken + damageResult.x);
                            // Healing goes in as negative damage. The second argument is true only
                            // when the attack has no impact effect.
                            targetScript.TakeDamage((int)(!attack.healing ? damageResult.x : -damageResult.x), !attack.impactEffect ? true : false);
                            ForceDisplayStats();
                        }
                        // Runs even when damageMax is zero, so pure status attacks still roll
                        // their effect.
                        CheckForAndApplyStatusDamage(attack, (int)damageResult.x, sourceScript, targetScript, false);
                    }
                    // Called on hit and on miss alike, so area damage resolves even when the
                    // primary target dodges.
                    FinalizeAoEAttack(attack, sourceScript);
                }
                else
                {
                    // Reached only without a destructible target, so targetScript is set here.
                    // Missing an enemy at 1 health sets the stored flag once; the online unlock
                    // happens only on Android, excluding the listed device models.
                    if ((bool)targetScript && targetScript.IsEnemy && targetScript.getHealth() == 1 && !PlayerPrefsScript.GetBool("ACHIEVEMENT_SwingAndMiss"))
                    {
                        PlayerPrefsScript.SetBool("ACHIEVEMENT_SwingAndMiss", true);
                        if (Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                        {
                            PlayGameServices.unlockAchievement("YOUR_SWING_AND_MISS_ACHIEVEMENT_ID", true);
                        }
                    }
                    targetScript.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54), Color.white, false);
                    if (sourceScript.IsEnemy)
                        myGUI.AddMissMessage(sourceScript.stats.entityName, targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, attack.attackNameID), attack.attackColor);
                    else
                        myGUI.AddMissMessage(sourceScript.stats.entityName, targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, attack.attackNameID), attack.attackColor);

                    // Lets the target react to the blocked hit before the area step.
                    targetScript.BlockDamage();
                    FinalizeAoEAttack(attack, sourceScript);
                }
            }
        }
        // Input is released even when the guard above failed and nothing was resolved.
        myGUI.BlockInput(false);
        gBlockInput = false;
        // The attack count advances only for a real source and target while the turn monitor's
        // object is active.
        if (gEntity && targetObj && turnMonitor && turnMonitor.gameObject.active)
            turnMonitor.IncrementAttackCount(); // after the attack: the monitor's event holds input itself
    }

    public virtual void FinalizeAoEAttack(attackStats attack, EntityInfo sourceScript)
    {
        RandomFromDistribution.ConfidenceLevel_e confidence = RandomFromDistribution.ConfidenceLevel_e.AtBestGuess;
        Vector2 damageResult = Vector2.zero;
        AttackShapes shape = attack.attackShape;
        Debug.Log("Attack: " + attack.attackName + ", shape: " + shape + ", " + sourceScript);
        // Single, Self and Charge shapes have no area, so the primary hit in FinalizeAttack is all
        // they do.
        if (shape != AttackShapes.Single && shape != AttackShapes.Self && shape != AttackShapes.Charge)
        {

            // GetSpecialAttackArea is called first; the loop reads gAoEArray afterwards.
            GetSpecialAttackArea(sourceScript);
            Debug.Log("gAoEArray.length: " + gAoEArray.Count);

            // Also checks Count > index so the loop stops instead of reading past the end if the
            // list shrinks during the walk.
            for (int index = gAoEArray.Count - 1; index >= 0 && gAoEArray.Count > index; index--)
            {
                Transform potentialEntityTile = gAoEArray[index] as Transform;
                // Same world-to-grid mapping as in PrepareAttack: row -z/10, column x/10.
                Transform getAoETile = getTileAtPosition(new Vector2(-potentialEntityTile.position.z / 10, potentialEntityTile.position.x / 10));
                Transform potentialEntity = ((TileInfo)getAoETile.GetComponent(typeof(TileInfo))).getEntity(); ;
                Debug.Log("AOE Calc - tile: " + (-potentialEntityTile.position.z / 10) + ", " + (potentialEntityTile.position.x / 10));
                if (potentialEntity != null)
                {
                    EntityInfo potentialEntityScript = (EntityInfo)potentialEntity.GetComponent(typeof(EntityInfo));
                    Debug.Log("AOE Calc - What's on this tile? " + potentialEntityScript);
                    // Enemies damage players, players damage enemies, and player healing reaches
                    // players. Any other pairing, such as enemy healing, is skipped.
                    if (potentialEntityScript != null && ((sourceScript.IsEnemy && !potentialEntityScript.IsEnemy && !attack.healing) || (!sourceScript.IsEnemy && potentialEntityScript.IsEnemy && !attack.healing) || (!sourceScript.IsEnemy && !potentialEntityScript.IsEnemy && attack.healing)))
                    {
                        Debug.Log("Enemy vs. Player AOE!");
                        int roll = Random.Range(0, 100);
                        int normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
                        // Each entity gets its own roll against aoeSuccessChance, using the same
                        // threshold form as the main hit.
                        bool aoeHit = normalRoll >= 100 - attack.aoeStats.aoeSuccessChance;

                        if (aoeHit)
                        {
                            if (attack.impactEffect != null)
                                Instantiate(attack.impactEffect, new Vector3(potentialEntity.position.x, attack.impactEffect.transform.position.y, potentialEntity.position.z), potentialEntity.rotation);
                            
                            if (attack.damageMax > 0)
                            {
                                int bonusDamage = !gActiveTrap ? sourceScript.GetBonusDamage() : 0;
                                int minDamage = attack.damageMin + bonusDamage / 2;
                                // The area modifier is a percentage, applied after the bonus with
                                // integer division. Example: range 6 to 15 at 50 becomes 3 to 7
                                // (750 / 100).
                                int scaledMinDamage = minDamage * attack.aoeStats.aoeDamageModifier / 100;
                                int maxDamage = attack.damageMax + bonusDamage;
                                int scaledMaxDamage = maxDamage * attack.aoeStats.aoeDamageModifier / 100;
                                // Unlike the main hit, the source's own IsEnemy is passed even
                                // while a trap is active.
                                damageResult = potentialEntityScript.ModifyDamage(scaledMinDamage, scaledMaxDamage, attack.healing, sourceScript.IsEnemy);
                                potentialEntityScript.AddOverheadParticle(damageResult.x.ToString(), !attack.healing ? Color.red : Color.green, true);
                                if (sourceScript.IsEnemy)
                                    myGUI.AddHitMessage(sourceScript.stats.entityName, potentialEntityScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, attack.attackNameID), attack.attackColor, damageResult, attack.healing);
                                else
                                    myGUI.AddHitMessage(sourceScript.stats.entityName, potentialEntityScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, attack.attackNameID), attack.attackColor, damageResult, attack.healing);

                                potentialEntityScript.TakeDamage((int)(!attack.healing ? damageResult.x : -damageResult.x), false);
                                
                            }
                            // Called with isAoE true, so the attack's own status applies only when
                            // aoeAppliesStatus is set.
                            CheckForAndApplyStatusDamage(attack, (int)damageResult.x, sourceScript, potentialEntityScript, true);
                        }
                        else
                        {
                            // The same one-time miss flag as the main hit, checked for each missed
                            // area entity.
                            if ((bool)potentialEntityScript && potentialEntityScript.IsEnemy && potentialEntityScript.getHealth() == 1 && !PlayerPrefsScript.GetBool("ACHIEVEMENT_SwingAndMiss"))
                            {
                                PlayerPrefsScript.SetBool("ACHIEVEMENT_SwingAndMiss", true);
                                if (Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                                {
                                    PlayGameServices.unlockAchievement("YOUR_SWING_AND_MISS_ACHIEVEMENT_ID", true);
                                }
                            }
                            potentialEntityScript.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54), Color.white, false);
                            if (sourceScript.IsEnemy)
                                myGUI.AddMissMessage(sourceScript.stats.entityName, potentialEntityScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, attack.attackNameID), attack.attackColor);
                            else
                                myGUI.AddMissMessage(sourceScript.stats.entityName, potentialEntityScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, attack.attackNameID), attack.attackColor);
                        }

                    }

                }
            }
            // gAoECounter is only read here; at 2 or more the stored flag is set once and unlocked
            // online on Android under the same device check.
            if (gAoECounter >= 2 && !PlayerPrefsScript.GetBool("ACHIEVEMENT_MassMurder"))
            {
                Debug.Log("ACHIEVEMENT - Mass Murder");
                PlayerPrefsScript.SetBool("ACHIEVEMENT_MassMurder", true);
                if (Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                {
                    PlayGameServices.unlockAchievement("YOUR_MASS_MURDER_ACHIEVEMENT_ID", true);
                }
            }
        }
    }

    /// <summary>
    /// Scales damage by difficulty: 0 and 1 favour the player (player hits ×1.3 and ×1.1, enemy
    /// hits ×0.5 and ×0.8), while 2 and 3 mirror that (player ×0.8 and ×0.5, enemy ×1.1 and ×1.3).
    /// Any other value returns damage unchanged.
    /// </summary>
    public virtual int ModifyDamageForDifficulty( int damage, bool sourceIsEnemy )
    {
        if ((int)PlayerPrefsScript.difficulty == 0)
        {
            // Mathf.Round sends halves to the even integer. Example: 10 becomes 13 for a player
            // source, and 5 × 0.5 = 2.5 becomes 2 for an enemy source.
            if (!sourceIsEnemy)
                damage = (int)Mathf.Round(damage * 1.3f);
            else
                damage = (int)Mathf.Round(damage * 0.5f);
        }
        else if ((int)PlayerPrefsScript.difficulty == 1)
        {
            if (!sourceIsEnemy)
                damage = (int)Mathf.Round(damage * 1.1f);
            else
                damage = (int)Mathf.Round(damage * 0.8f);
        }
        else if ((int)PlayerPrefsScript.difficulty == 2)
        {
            if (!sourceIsEnemy)
                damage = (int)Mathf.Round(damage * 0.8f);
            else
                damage = (int)Mathf.Round(damage * 1.1f);
        }
        else if ((int)PlayerPrefsScript.difficulty == 3)
        {
            if (!sourceIsEnemy)
                damage = (int)Mathf.Round(damage * 0.5f);
            else
                damage = (int)Mathf.Round(damage * 1.3f);
        }
        return (int)damage;
    }

    /// <summary>
    /// Two independent parts: the attack's own status effect on the target, then the status effect
    /// of the weapon equipped by gEntity. The result is true only when a move or attack boost is
    /// newly added; all other paths return false.
    /// </summary>
    public virtual bool CheckForAndApplyStatusDamage(attackStats attack, int damageDealt, EntityInfo sourceEntityInfo, EntityInfo targetEntityInfo, bool isAoE)
    {
        RandomFromDistribution.ConfidenceLevel_e confidence;
        int bonusDamage = 0;
        PlayerInfo playerInfo = null;
        DungeonItem ItemInfo = null;

        // Non-area calls always roll; area calls roll only if the attack allows status in its
        // area.
        if (!isAoE || (isAoE && attack.aoeStats.aoeAppliesStatus))
        {
            // Check for and apply this attacks status effect (if any).
            int hitChance = attack.statusEffect.hitChance;
            int roll = Random.Range(0, 100);
            confidence = RandomFromDistribution.ConfidenceLevel_e.AtBestGuess;
            int normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
            bool addStatusEffect = normalRoll >= 100 - hitChance;
            // bonusDamage stays 0 when this block is skipped, which the weapon part's log line
            // then reports.
            bonusDamage = sourceEntityInfo.GetBonusDamage();

            // Only apply ITEM status effect on the TARGET PLAYER from an ATTACK!:
            playerInfo = (PlayerInfo)targetEntityInfo.transform.GetComponent(typeof(PlayerInfo));
            // A player target whose armor carries the same status type gets a second roll, and the
            // effect stays only if that roll falls below 100 - armor hitChance. Example: armor
            // hitChance 100 blocks it always.
            if ((bool)playerInfo)
            {
                ItemInfo = playerInfo.GetEquippedArmor();
                if (ItemInfo.statusEffect.statusType == attack.statusEffect.statusType)
                {// Check for status immunity:
                    hitChance = ItemInfo.statusEffect.hitChance;
                    roll = Random.Range(0, 100);
                    normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
                    addStatusEffect = addStatusEffect && normalRoll < 100 - hitChance;
                }
            }
            if (addStatusEffect)
            {
                // Effect strength is the bonus divided by 1.5 and truncated. Example: bonus 5
                // gives 3.
                StatusEffect statusEffect = new StatusEffect(attack.statusEffect, (int)(bonusDamage / 1.5f));
                targetEntityInfo.AddStatusEffect(statusEffect, sourceEntityInfo);
            }
        }

        // Check for and apply this attacks status effect (if any).
        playerInfo = (PlayerInfo)gEntity.GetComponent(typeof(PlayerInfo));
        if (playerInfo)
        {
            ItemInfo = playerInfo.GetEquippedWeapon();
            if (ItemInfo.statusEffect.statusType != statusEffects.NONE)
            {
                int hitChance = ItemInfo.statusEffect.hitChance;
                int roll = Random.Range(0, 100);
                confidence = RandomFromDistribution.ConfidenceLevel_e.AtBestGuess;
                int normalRoll = (int)RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 100f, confidence);
                bool addStatusEffect = normalRoll >= 100 - hitChance;
                if (addStatusEffect)
                {
                    Debug.Log("Adding status effect from item: " + ItemInfo.statusEffect.statusType + ", " + (bonusDamage * 0.66f));
                    StatusEffect statusEffect;
                    switch (ItemInfo.statusEffect.statusType)
                    {
                        case statusEffects.GOLDSTEAL:
                            // Steal some gold back for the player:
                            if (targetEntityInfo && targetEntityInfo.IsEnemy)
                            {
                                // Integer Random.Range excludes the maximum. The same amount goes
                                // to the effect and is added to the player's gold.
                                int rand = Random.Range(ItemInfo.statusEffect.minDamage, ItemInfo.statusEffect.maxDamage);
                                statusEffect = new StatusEffect(ItemInfo.statusEffect, rand);
                                targetEntityInfo.AddStatusEffect(statusEffect, sourceEntityInfo);
                                myGUI.gInventory.gGoldAmount = myGUI.gInventory.gGoldAmount + rand;
                                myGUI.AddStatusMessage(sourceEntityInfo.stats.entityName, new Vector2(rand, 0), statusEffects.GOLDSTEAL);
                            }
                            break;
                        case statusEffects.LIFESTEAL:
                            if (targetEntityInfo && targetEntityInfo.IsEnemy)
                            {
                                // Half the damage dealt, integer-divided and negated so TakeDamage
                                // heals the source. Example: 7 damage heals 3.
                                int lifeStealn = -(damageDealt / 2);
                                sourceEntityInfo.TakeDamage(lifeStealn, true);
                                myGUI.AddStatusMessage(sourceEntityInfo.stats.entityName, new Vector2(-lifeStealn, 0), statusEffects.LIFESTEAL);
                            }
                            break;
                        case statusEffects.DOUBLEATTACK:
                            {
                                // A second hit with the same attack, bonus and trap rules as the
                                // main hit. It is scaled by the area modifier when the target is
                                // not gOther and is shown under MESSAGE entry 37.
                                int attackBonus = !gActiveTrap ? sourceEntityInfo.GetBonusDamage() : 0;
                                if (attack.damageMax > 0)
                                {
                                    int damageMin = attack.damageMin + attackBonus / 2;
                                    if (targetEntityInfo.transform != gOther)
                                        damageMin = damageMin * attack.aoeStats.aoeDamageModifier / 100;
                                    int damageMax = attack.damageMax + attackBonus;
                                    if (targetEntityInfo.transform != gOther)
                                        damageMax = damageMax * attack.aoeStats.aoeDamageModifier / 100;
                                    Vector2 damageResult = targetEntityInfo.ModifyDamage(damageMin, damageMax, attack.healing, !gActiveTrap ? sourceEntityInfo.IsEnemy : true);
                                    targetEntityInfo.AddOverheadParticle(damageResult.x.ToString(), !attack.healing ? Color.red : Color.green, true);
                                    myGUI.AddHitMessage(sourceEntityInfo.stats.entityName, targetEntityInfo.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 37) ,Color.red, damageResult, attack.healing);
                                    targetEntityInfo.TakeDamage((int)(!attack.healing ? damageResult.x : -damageResult.x), !attack.impactEffect ? true : false);
                                }
                            }
                            break;
                        case statusEffects.RESTOREATTACK:
                            // Only on single-target calls: a player target that already attacked
                            // gets its attack back.
                            if (!isAoE)
                            {
                                if (targetEntityInfo.HasAttacked() && !targetEntityInfo.IsEnemy)
                                {
                                    targetEntityInfo.bHasAttacked = false;
                                    myGUI.AddStatusMessage(targetEntityInfo.stats.entityName, new Vector2(0, 0), statusEffects.RESTOREATTACK);
                                }
                            }
                            break;
                        case statusEffects.MOVEBOOST:
                        case statusEffects.ATTACKBOOST:
                            if (targetEntityInfo && !targetEntityInfo.IsEnemy)
                            {
                                // A new boost effect at full hit chance. minDamage is 4 for a move
                                // boost and 2 for an attack boost, maxDamage takes the item's
                                // minDamage, and the duration comes from the item.
                                StatusEffect tempStatus = new StatusEffect();
                                tempStatus.statusID = 1;
                                tempStatus.statusType = ItemInfo.statusEffect.statusType;
                                tempStatus.hitChance = 100;
                                if (ItemInfo.statusEffect.statusType == statusEffects.MOVEBOOST)
                                    tempStatus.minDamage = 4;
                                    else
                                    tempStatus.minDamage = 2;
                                tempStatus.maxDamage = ItemInfo.statusEffect.minDamage;
                                tempStatus.turnDuration = ItemInfo.statusEffect.turnDuration;
                                // An existing matching effect blocks a second copy, so the boost
                                // does not stack.
                                if (!targetEntityInfo.HasEffect(tempStatus))
                                {
                                    targetEntityInfo.AddStatusEffect(tempStatus, null);
                                    myGUI.AddStatusMessage(targetEntityInfo.stats.entityName, new Vector2(tempStatus.maxDamage, tempStatus.turnDuration), ItemInfo.statusEffect.statusType);
                                    return true;
                                }
                            }
                            break;
                        case statusEffects.STATUSIMMUNE:// Don't apply status immunity!
                            break;
                        default:
                            // Other item effects apply only when either side is an enemy, with no
                            // bonus magnitude.
                            if (sourceEntityInfo.IsEnemy || targetEntityInfo.IsEnemy)
                            {
                                statusEffect = new StatusEffect(ItemInfo.statusEffect, 0);
                                targetEntityInfo.AddStatusEffect(statusEffect, sourceEntityInfo);
                            }
                            break;
                    }

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Coroutine; acts only during a player entity's turn. When every entry in gPlayerList has
    /// attacked, it waits one second and shows MENU entry 248. An empty list counts as all
    /// attacked.
    /// </summary>
    public virtual IEnumerator CheckIfAllPlayersAttacked()
    {
        if ((bool)gEntity)
        {
            EntityInfo sourceScript = (EntityInfo)gEntity.GetComponent(typeof(EntityInfo));
            if (!sourceScript.IsEnemy)
            {
                bool allPlayersHaveAttacked = true;
                for (int  i = 0; i < gPlayerList.Count; i++)
                {
                    Transform thisPlayer = gPlayerList[i] as Transform;
                    EntityInfo entityInfo = (EntityInfo)thisPlayer.GetComponent(typeof(EntityInfo));
                    if (!entityInfo.HasAttacked())
                        allPlayersHaveAttacked = false;
                }
                if (allPlayersHaveAttacked)
                {
                    yield return new WaitForSeconds(1);
                    myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 248));
                }
            }

        }
    }

    /// <summary>
    /// Returns CheckStatus3's enumerator unstarted; the caller has to run it as a coroutine for
    /// anything to happen.
    /// </summary>
    public virtual IEnumerator FinalizeStatusAttack( EntityInfo entityInfo )
    {
        return CheckStatus3(entityInfo);
    }

    /// <summary>
    /// Hands out a move-path tile of the given type. The first pooled tile of that type that is not
    /// in use is reused; otherwise a new one is created and pooled.
    /// </summary>
    public virtual CachedMoveTile GetTileFromPool(int pathIndex)
    {
        CachedMoveTile tile = null;
        for (int  index = 0; index < gMoveTilePool.Count; index++)
        {
            tile = gMoveTilePool[index] as CachedMoveTile;
            // inUse is never set here, whether the tile is reused or new, so callers have to mark
            // it or the same tile comes back on the next call.
            if (tile.tileType == pathIndex && !tile.inUse)
                return tile;
        }
        tile = new CachedMoveTile();
        // New tiles are copied from the PathTile entry at pathIndex, parented under CacheLayer and
        // left inactive until the caller shows them.
        tile.tileObject = (GameObject)Instantiate((Object)PathTile[(int)pathIndex]);
        tile.tileObject.transform.parent = CacheLayer;
        tile.tileObject.active = false;
        tile.tileType = pathIndex;
        gMoveTilePool.Add(tile);
        return tile;
    }

}
