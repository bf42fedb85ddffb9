/*
 * Builds the pre-attack preview and the coloured combat log. The preview updates the HUD animator,
 * tints two stat panels and fills one label with hit chance, damage range and side effects.
 * SetAttackEnabled forwards to SetAttackEnabledUGui, which resets the label and both tints on
 * every call before deciding what to show, so each call fully replaces the previous preview. Each
 * log method creates a Message with a fixed number of MessageComponent slots, fills every slot
 * with a colour and localized or computed text, then passes it to AddMessage(Message).
 * displayWinLoseText and GameEnded share the bGameOver flag, and RGBToHex relies on GetHex to turn
 * a colour into six hex digits.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

public partial class DungeonGUI : MonoBehaviour
{
    /// <summary>
    /// Resets the preview, then has three outcomes. With no target it keeps an empty label and the
    /// red tint. With an invalid position it greys both panels and shows one reason text with no
    /// numbers. Only a valid position goes on to hit chance, the damage range, the attack's status
    /// effect and, when the attack has none, the equipped weapon's effect.
    /// </summary>
    public virtual void SetAttackEnabledUGui(bool enable, attackStats attack, EntityInfo srcEntityInfo, EntityInfo targetEntityInfo, bool validPosition)
    {

        // Both bounds stay 0 unless the valid-position path below fills them.
        int damageMin = 0;
        int damageMax = 0;


        // Moves the animator to state 2 only when enabling with a target. It moves to state 3 only
        // when disabling from state 2, so any other state is left as it is.
        if (enable && targetEntityInfo)
            guMainHUDAnimator.SetInteger("State", 2);
        else if (!enable && guMainHUDAnimator.GetInteger("State") == 2)
            guMainHUDAnimator.SetInteger("State", 3);


        // The reset runs before the missing-target return, so an old preview never stays on screen
        // once the target is gone.
        guAttackStatsLabel.text = string.Empty;
        guEnemyStatsBg.color = new Color(0.992156862745098f, 0.0784313725490196f, 0.0784313725490196f, 1F);
        guAttackStatsBg.color = new Color(0.992156862745098f, 0.0784313725490196f, 0.0784313725490196f, 1F);

        // No target: the label stays empty with the red tint set just above.
        if (!targetEntityInfo)
        {
            return;
        }

        if (validPosition)
        {
            // Red when the target is an enemy, or whenever it is not the player's turn. Green only
            // for a non-enemy target during the player's turn.
            if (targetEntityInfo.IsEnemy || !gDM.bPlayerTurn)
            {
                guEnemyStatsBg.color = new Color(0.992156862745098f, 0.0784313725490196f, 0.0784313725490196f, 1F);
                guAttackStatsBg.color = new Color(0.992156862745098f, 0.0784313725490196f, 0.0784313725490196f, 1F);
            }
            else
            {
                guEnemyStatsBg.color = new Color(0.0784313725490196f, 0.992156862745098f, 0.0784313725490196f, 1F);
                guAttackStatsBg.color = new Color(0.0784313725490196f, 0.992156862745098f, 0.0784313725490196f, 1F);
            }
        }
        else
        {
            // Grey marks an unavailable target. The first matching reason wins: a healing attack
            // aimed at an enemy (shown with the attack name), then stun, then having already
            // attacked, then text 60. For example, a stunned source that has also attacked shows
            // the stun text.
            guEnemyStatsBg.color = Color.grey;
            guAttackStatsBg.color = Color.grey;

            if (targetEntityInfo.IsEnemy && srcEntityInfo.getCurrentAttack().healing)
                guAttackStatsLabel.text = srcEntityInfo.getCurrentAttack().attackName + "\n" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 57);
            else if (srcEntityInfo.IsStunned())
                guAttackStatsLabel.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 58);
            else if (srcEntityInfo.HasAttacked())
                guAttackStatsLabel.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 59);
            else
                guAttackStatsLabel.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 60);
            return;
        }

        // The bonus adds half, with integer division, to the minimum and all of it to the maximum.
        // Then the target adjusts each bound. Example: bonus 5, attack range 3-6 gives 5/2 + 3 = 5
        // and 5 + 6 = 11, so 5-11 before PreModifyDamage.
        damageMin = srcEntityInfo.GetBonusDamage() / 2 + attack.damageMin;
        damageMin = targetEntityInfo.PreModifyDamage(damageMin, attack.healing, false);
        damageMax = srcEntityInfo.GetBonusDamage() + attack.damageMax;
        damageMax = targetEntityInfo.PreModifyDamage(damageMax, attack.healing, false);

        // The label was reset to empty above, so the hit chance is always the first line and the
        // damage range the second.
        guAttackStatsLabel.text += string.Empty + attack.attackAccuracy + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 61);
        guAttackStatsLabel.text += "\n" + damageMin + "-" + damageMax + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 62);

        // An attack whose attackNameID equals 7 gets text 63 appended directly to the damage line.
        if (srcEntityInfo.getCurrentAttack().attackNameID == 7)
            guAttackStatsLabel.text += DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 63);

        Debug.Log("attack.statusEffect.statusType: " + attack.statusEffect.statusType);

        // FIRE, ICE, POISON, STUN and KNOCKBACK each add a line with their own chance. SHIELD,
        // CURE and TAUNT add nothing. DEFEND adds text with no chance. Any type not listed,
        // including NONE, adds nothing here.
        switch (attack.statusEffect.statusType)
        {
            case statusEffects.FIRE:
                guAttackStatsLabel.text += "\n" + attack.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 41);
                break;

            case statusEffects.ICE:
                guAttackStatsLabel.text += "\n" + attack.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 42);
                break;

            case statusEffects.POISON:
                guAttackStatsLabel.text += "\n" + attack.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 40);
                break;

            case statusEffects.STUN:
                guAttackStatsLabel.text += "\n" + attack.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 43);
                break;

            case statusEffects.KNOCKBACK:
                guAttackStatsLabel.text += "\n" + attack.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 64);
                break;

            case statusEffects.SHIELD:
            case statusEffects.CURE:
            case statusEffects.TAUNT:
                break;

            case statusEffects.DEFEND:
                guAttackStatsLabel.text += "\n" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 65);
                break;
        }

        // Weapon effects are previewed only when the attack has no status effect of its own, so an
        // attack effect hides the weapon's. The source is read through its PlayerInfo component to
        // reach the equipped weapon.
        if (attack.statusEffect.statusType == statusEffects.NONE)
        {

            PlayerInfo player = srcEntityInfo.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
            DungeonItem equippedWeapon = player.GetEquippedWeapon();

            Debug.Log("eqID: " + player.gEquippedWeaponID);
            Debug.Log("equippedWeapon: " + equippedWeapon + ", " + equippedWeapon.itemID + ", " + equippedWeapon.itemName);
            // Only the five steal and boost types add a line. Other weapon effect types leave the
            // label unchanged.
            switch (equippedWeapon.statusEffect.statusType)
            {

                case statusEffects.GOLDSTEAL:
                    guAttackStatsLabel.text += "\n" + equippedWeapon.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 66);
                    break;

                case statusEffects.LIFESTEAL:
                    guAttackStatsLabel.text += "\n" + equippedWeapon.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 67);
                    break;


                case statusEffects.RESTOREATTACK:
                    guAttackStatsLabel.text += "\n" + equippedWeapon.statusEffect.hitChance + "% " + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 68);
                    break;

                // Boost lines also show the weapon's minDamage as a plus amount. Example:
                // hitChance 25 and minDamage 2 give "25% +2" followed by text 69.
                case statusEffects.MOVEBOOST:
                    guAttackStatsLabel.text += "\n" + equippedWeapon.statusEffect.hitChance + "% +" + equippedWeapon.statusEffect.minDamage + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 69);
                    break;

                case statusEffects.ATTACKBOOST:
                    guAttackStatsLabel.text += "\n" + equippedWeapon.statusEffect.hitChance + "% +" + equippedWeapon.statusEffect.minDamage + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 70);
                    break;
            }
        }
    }

    /// <summary>
    /// Forwards every argument unchanged, so both entry points behave the same.
    /// </summary>
    public virtual void SetAttackEnabled(bool enable, attackStats attack, EntityInfo srcEntityInfo, EntityInfo targetEntityInfo, bool validPosition)
    {
        SetAttackEnabledUGui(enable, attack, srcEntityInfo, targetEntityInfo, validPosition);
    }

    /// <summary>
    /// Only raises bGameOver, which GameEnded reports. The playerWin value does not change what
    /// happens here.
    /// </summary>
    public virtual void displayWinLoseText(bool playerWin)
    {
        bGameOver = true;

    }

    public virtual bool GameEnded()
    {
        return bGameOver;
    }

    /// <summary>
    /// Wraps the text in one white component so it follows the same Message path as the combat
    /// lines.
    /// </summary>
    public virtual void AddMessage(string messageString)
    {
        Message message = new Message(1);

        message.component[0] = new MessageComponent(Color.white, messageString);

        AddMessage(message);
    }

    /// <summary>
    /// Same as the one-argument overload, but uses the caller's colour.
    /// </summary>
    public virtual void AddMessage(string messageString, Color messageColor)
    {
        Message message = new Message(1);

        message.component[0] = new MessageComponent(messageColor, messageString);

        AddMessage(message);
    }

    /// <summary>
    /// damage.x is the main amount. damage.y is a secondary amount shown in parentheses only when
    /// it is positive. The slot count must match the filled slots. Example: (12, 4) builds 10
    /// components ending in "(4" and text 7, while (12, 0) builds 7.
    /// </summary>
    public virtual void AddHitMessage(string sourceName, string targetName, string abilityName, Color abilityColor, Vector2 damage, bool isHealing)
    {
        // Healing picks text 34 and green. Otherwise text 35 and red are used. The same colour
        // choice is applied to the amount in slot 5.
        string cActionString = isHealing ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 34) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 35);

        Message message = new Message(damage.y <= 0 ? 7 : 10);

        message.component[0] = new MessageComponent(Color.white, sourceName);
        message.component[1] = new MessageComponent(isHealing ? Color.green : Color.red, cActionString);
        // When the target is the source, text 0 replaces the target name. Text 1 follows in both
        // cases.
        message.component[2] = new MessageComponent(Color.white, (targetName == sourceName ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0) : targetName) + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 1));
        message.component[3] = new MessageComponent(abilityColor, abilityName);
        message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2));
        message.component[5] = new MessageComponent(isHealing ? Color.green : Color.red, damage.x.ToString());
        message.component[6] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 11));

        if (damage.y > 0)
        {
            message.component[7] = new MessageComponent(Color.white, " (");
            // The secondary amount uses the same purple-red colour as shield messages.
            message.component[8] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), damage.y.ToString());
            message.component[9] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 7) + ")");
        }

        AddMessage(message);
    }

    /// <summary>
    /// The source, text 17, the target and text 1 are merged into one white component. Only the
    /// ability name gets its own colour.
    /// </summary>
    public virtual void AddMissMessage(string sourceName, string targetName, string abilityName, Color abilityColor)
    {
        Message message = new Message(3);

        message.component[0] = new MessageComponent(Color.white,sourceName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE,17) + targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 1));
        message.component[1] = new MessageComponent(abilityColor, abilityName);
        message.component[2] = new MessageComponent(Color.white, "!");

        AddMessage(message);
    }

    /// <summary>
    /// Cures are always green. The target name is swapped for text 0 on self-targeting, just as in
    /// hit messages.
    /// </summary>
    public virtual void AddCureMessage(string sourceName, string targetName, int numEffects)
    {
        Message message = new Message(5);

        message.component[0] = new MessageComponent(Color.white, sourceName);
        message.component[1] = new MessageComponent(Color.green, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 18));
        message.component[2] = new MessageComponent(Color.white, (targetName == sourceName ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0) : targetName) + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 4));
        message.component[3] = new MessageComponent(Color.green, numEffects.ToString());
        // Counts of zero or one use text 10 and larger counts use text 9, so the closing words can
        // follow the count.
        message.component[4] = new MessageComponent(Color.white, numEffects <= 1 ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 10) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 9));

        AddMessage(message);
    }

    /// <summary>
    /// The shield verb and amount share one purple-red colour. The target's name is replaced by
    /// text 0 when it is the source.
    /// </summary>
    public virtual void AddShieldMessage(string sourceName, string targetName, int shieldAmount)
    {
        Message message = new Message(5);

        message.component[0] = new MessageComponent(Color.white, sourceName);
        message.component[1] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 19));
        message.component[2] = new MessageComponent(Color.white, (targetName == sourceName ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0) : targetName) + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2));
        message.component[3] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), shieldAmount.ToString());
        message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 11));

        AddMessage(message);
    }

    /// <summary>
    /// Logs the moment an effect lands. FIRE, ICE, POISON and STUN each build three components:
    /// name with text 6, the coloured effect name, and "!". DEFEND builds one. Any other type
    /// leaves message null, so nothing is logged.
    /// </summary>
    public virtual void AddApplyStatusMessage(string targetName, statusEffects statusType)
    {
        Message message = null;

        switch (statusType)
        {
            case statusEffects.FIRE:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 6));
                message.component[1] = new MessageComponent(new Color(255 / 255f, 177 / 255f, 0f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 20));
                message.component[2] = new MessageComponent(Color.white, "!");

                break;
            case statusEffects.ICE:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 6));
                message.component[1] = new MessageComponent(Color.blue, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 21));
                message.component[2] = new MessageComponent(Color.white, "!");

                break;
            case statusEffects.POISON:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 6));
                message.component[1] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 22));
                message.component[2] = new MessageComponent(Color.white, "!");

                break;

            case statusEffects.STUN:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 6));
                message.component[1] = new MessageComponent(new Color(255 / 255f, 184 / 255f, 101 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 23));
                message.component[2] = new MessageComponent(Color.white, "!");

                break;

            case statusEffects.DEFEND:

                message = new Message(1);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 13));

                break;
        }

        if (message != null)
            AddMessage(message);
    }

    /// <summary>
    /// Logs effects as they act. FIRE, ICE and POISON reuse the hit layout with 5 slots, or 8 when
    /// damage.y is positive. STUN uses 3. The steal, restore and boost types use 3 or 5 slots.
    /// Types not listed log nothing.
    /// </summary>
    public virtual void AddStatusMessage(string targetName, Vector2 damage, statusEffects statusType)
    {
        Message message = null;

        switch (statusType)
        {
            case statusEffects.FIRE:

                // Example: damage (6, 0) builds 5 components, while (6, 2) builds 8 and adds "(2"
                // and text 7 in the shield colour.
                message = new Message(damage.y <= 0 ? 5 : 8);

                message.component[0] = new MessageComponent(Color.white, targetName);
                message.component[1] = new MessageComponent(new Color(255 / 255f, 177 / 255f, 0f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 24));
                message.component[2] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2));
                message.component[3] = new MessageComponent(Color.red, damage.x.ToString());
                message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 11));

                if (damage.y > 0)
                {
                    message.component[5] = new MessageComponent(Color.white, " (");
                    message.component[6] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), damage.y.ToString());
                    message.component[7] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 7) + ")");
                }

                break;
            case statusEffects.ICE:

                message = new Message(damage.y <= 0 ? 5 : 8);

                message.component[0] = new MessageComponent(Color.white, targetName);
                message.component[1] = new MessageComponent(Color.blue, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 25));
                message.component[2] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2));
                message.component[3] = new MessageComponent(Color.red, damage.x.ToString());
                message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 11));

                if (damage.y > 0)
                {
                    message.component[5] = new MessageComponent(Color.white, " (");
                    message.component[6] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), damage.y.ToString());
                    message.component[7] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 7) + ")");
                }

                break;

            case statusEffects.POISON:

                message = new Message(damage.y <= 0 ? 5 : 8);

                // Poison and stun attach text 5 to the target name, where fire and ice keep the
                // name as its own component.
                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 5));
                message.component[1] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 26));
                message.component[2] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2));
                message.component[3] = new MessageComponent(Color.red, damage.x.ToString());
                message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 11));

                if (damage.y > 0)
                {
                    message.component[5] = new MessageComponent(Color.white, " (");
                    message.component[6] = new MessageComponent(new Color(195 / 255f, 0f, 168 / 255f), damage.y.ToString());
                    message.component[7] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 7) + ")");
                }

                break;


            // Stun carries no amount, so it always builds three components closed by text 12.
            case statusEffects.STUN:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 5));
                message.component[1] = new MessageComponent(new Color(255 / 255f, 184 / 255f, 101 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 23));
                message.component[2] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 12));

                break;

            case statusEffects.GOLDSTEAL:

                message = new Message(3);

                message.component[0] = new MessageComponent(Color.white, targetName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 8));
                // damage.x is concatenated directly after the amount, so the number is printed as
                // the float's default string.
                message.component[1] = new MessageComponent(new Color(224 / 255f, 169 / 255f, 34 / 255f), damage.x + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 27));
                message.component[2] = new MessageComponent(Color.white, "!");

                break;

            case statusEffects.LIFESTEAL:

                message = new Message(5);

                message.component[0] = new MessageComponent(Color.white, targetName);
                // Lifesteal reports damage.x in red between text 3 and text 29, and takes no
                // secondary amount.
                message.component[1] = new MessageComponent(new Color(34 / 255f, 169 / 255f, 34 / 255f), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 28));
                message.component[2] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 3));
                message.component[3] = new MessageComponent(Color.red, damage.x.ToString());
                message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 29));

                break;

            case statusEffects.RESTOREATTACK:

                message = new Message(5);

                // Restore and the two boosts open with a fixed literal name rather than a
                // parameter, and add "'s" to targetName.
                message.component[0] = new MessageComponent(Color.white, "Roy");
                message.component[1] = new MessageComponent(Color.green, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 30));
                message.component[2] = new MessageComponent(Color.white, targetName + "'s");
                message.component[3] = new MessageComponent(Color.red, damage.x.ToString());
                message.component[4] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 16));

                break;

            case statusEffects.MOVEBOOST:

                message = new Message(5);

                message.component[0] = new MessageComponent(Color.white, "Roy");
                message.component[1] = new MessageComponent(Color.green, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 31));
                message.component[2] = new MessageComponent(Color.white, targetName + "'s");
                message.component[3] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 32));
                // Both damage values share this component. Example: (2, 3) gives "+2", text 2, "3"
                // and then text 14, all in green.
                message.component[4] = new MessageComponent(Color.green, "+" + damage.x + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2) + damage.y + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 14));

                break;

            case statusEffects.ATTACKBOOST:

                message = new Message(5);

                message.component[0] = new MessageComponent(Color.white, "Roy");
                message.component[1] = new MessageComponent(Color.green, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 31));
                message.component[2] = new MessageComponent(Color.white, targetName + "'s");
                message.component[3] = new MessageComponent(Color.white, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 33));
                message.component[4] = new MessageComponent(Color.green, "+" + damage.x + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 2) + damage.y + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 14));

                break;
        }

        if (message != null)
            AddMessage(message);
    }

    /// <summary>
    /// The victim line is red. The gain is shown as "+xp" with text 36 in the same orange used for
    /// fire, wrapped in white parentheses.
    /// </summary>
    public virtual void AddXPMessage(string victimName, int xp)
    {
        Message message = new Message(4);

        message.component[0] = new MessageComponent(Color.red, victimName + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 15));
        message.component[1] = new MessageComponent(Color.white, " (");
        message.component[2] = new MessageComponent(new Color(255 / 255f, 177 / 255f, 0f), "+" + xp + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 36));
        message.component[3] = new MessageComponent(Color.white, ")");

        AddMessage(message);
    }

    /// <summary>
    /// Builds the same single white component as AddMessage(string).
    /// </summary>
    public virtual void AddStringMessage(string theMessage)
    {
        Message message = new Message(1);

        message.component[0] = new MessageComponent(Color.white, theMessage);

        AddMessage(message);
    }

    public virtual string GetHex(int @decimal)
    {

        string hex = "0123456789ABCDEF";
        return string.Empty + hex[@decimal];

    }

    /// <summary>
    /// Produces six uppercase hex digits without alpha. Example: Color(1, 0.2, 0) rounds to 255, 51
    /// and 0, which gives "FF", "33" and "00", so the result is "FF3300".
    /// </summary>
    public virtual string RGBToHex(Color color)
    {
        float r = Mathf.Round(color.r * 255);
        float g = Mathf.Round(color.g * 255);
        float b = Mathf.Round(color.b * 255);
        // The high digit needs Floor because the channel divided by 16 is fractional. The channel
        // was rounded to a whole number first, so the remainder by 16 is a whole value from 0 to
        // 15 for in-range colours.
        string hex1 = GetHex((int)Mathf.Floor(r / 16));
        string hex2 = GetHex((int)Mathf.Round(r % 16));
        string hex3 = GetHex((int)Mathf.Floor(g / 16));
        string hex4 = GetHex((int)Mathf.Round(g % 16));
        string hex5 = GetHex((int)Mathf.Floor(b / 16));
        string hex6 = GetHex((int)Mathf.Round(b % 16));

        return hex1 + hex2 + hex3 + hex4 + hex5 + hex6;
    }
}
