/*
 * Fills the "Status Effects" label of item tooltips for potions, weapons and armor, and turns each
 * frame's input into at most one game action. The three tooltip setters find that child, move its
 * x anchor to 173 and write text chosen by the item's type. HandleInput tests actions in a fixed
 * else-if order, so an earlier action wins when several are pressed at once. Most branches first
 * ask CheckValidInput, which lets gEventSequence filter keys while an event is running.
 * CheckForCurrentAction and ConfirmEndTurn serve HandleInput, and bCanSelect carries a pending
 * touch between frames until a select path clears it.
 */
using UnityEngine;


using System;

using System.IO;


using UnityEngine.UI;

using UnityScript.Lang;

using Boo.Lang;

using Boo.Lang.Runtime;

public partial class DungeonGUI : MonoBehaviour
{
    /// <summary>
    /// Does nothing when the object has no child named "Status Effects". The text depends only on
    /// potionType, and a type outside the listed ones leaves the label with whatever text it
    /// already had. Example: Strength with bonus 3 and duration 5 gives "+3 Str / 5 Turns".
    /// </summary>
    public virtual void SetPotionBonusUGui(Transform @object, int itemBonus, int itemDuration, PotionTypes potionType)
    {
        Transform statusEffects =  @object.Find("Status Effects");
        if (statusEffects)
        {
            RectTransform statusRectTransform =  (statusEffects.GetComponent(typeof(RectTransform))) as RectTransform;
            float xValue = 173f;
            // anchoredPosition returns a Vector2 struct, so the copy is edited and written back.
            // Only x changes, and y keeps its value.
            Vector2 statusPos = statusRectTransform.anchoredPosition;
            statusPos.x = xValue;
            statusRectTransform.anchoredPosition = statusPos;
            Text statusText =  (statusEffects.GetComponent(typeof(Text))) as Text;
            if (statusText)
            {
                // The switchMatched flag makes this if-chain behave like a switch: the first
                // matching type sets the text and every later test is skipped.
                var switchVariable = potionType;
                bool switchMatched = false;
                if (!switchMatched && (switchVariable == PotionTypes.Healing)) {
                    switchMatched = true;
                    // Healing shows only the amount, for example "+20 HP". Cure below uses a minus
                    // sign with itemBonus as the number of effects removed.
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", itemBonus.ToString()), " HP");
                }
                if (!switchMatched && (switchVariable == PotionTypes.Cure)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("-", itemBonus.ToString()), " Status Effects");
                }
                if (!switchMatched && (switchVariable == PotionTypes.Strength)) {
                    switchMatched = true;
                    // Timed potions append the duration. RuntimeServices.op_Addition joins the int
                    // through its string form. Example: Defense with bonus 2 and duration 4 gives
                    // "+2 Def / 4 Turns".
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", itemBonus.ToString()), " Str / "), itemDuration), " Turns");
                }
                if (!switchMatched && (switchVariable == PotionTypes.Defense)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", itemBonus.ToString()), " Def / "), itemDuration), " Turns");
                }
                if (!switchMatched && (switchVariable == PotionTypes.Speed)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", itemBonus.ToString()), " MP / "), itemDuration), " Turns");
                }
                if (!switchMatched && (switchVariable == PotionTypes.Fortify)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", itemBonus.ToString()), " Max HP / "), itemDuration), " Turns");
                }
                // The four removal potions ignore itemBonus and itemDuration and show fixed text.
                if (!switchMatched && (switchVariable == PotionTypes.UnStun)) {
                    switchMatched = true;
                    statusText.text = "Unstuns";
                }
                if (!switchMatched && (switchVariable == PotionTypes.Thaw)) {
                    switchMatched = true;
                    statusText.text = "Removes Freeze";
                }
                if (!switchMatched && (switchVariable == PotionTypes.Douse)) {
                    switchMatched = true;
                    statusText.text = "Removes Fire";
                }
                if (!switchMatched && (switchVariable == PotionTypes.Antidote)) {
                    switchMatched = true;
                    statusText.text = "Removes Poison";
                }
            }
        }
    }

    /// <summary>
    /// Works like the potion setter, but it always writes "+bonus" first and then appends at most
    /// one effect suffix. Example: bonus 4 with FIRE, hitChance 20 and minDamage 3 gives "+4, 20%
    /// Ign +3".
    /// </summary>
    public virtual void SetWeaponBonusUGui(Transform @object, int itemBonus, StatusEffect statusEffect)
    {
        Transform statusTransform =  @object.Find("Status Effects");
        if (statusTransform)
        {
            RectTransform statusRectTransform =  (statusTransform.GetComponent(typeof(RectTransform))) as RectTransform;
            float xValue = 173f;
            Vector2 statusPos = statusRectTransform.anchoredPosition;
            statusPos.x = xValue;
            statusRectTransform.anchoredPosition = statusPos;
            Text statusText =  (statusTransform.GetComponent(typeof(Text))) as Text;
            if (statusText)
            {
                // The base text is written before the type test. Every suffix appends to it, and a
                // type outside the list leaves just "+bonus".
                statusText.text = RuntimeServices.op_Addition("+", itemBonus.ToString());
                var switchVariable = statusEffect.statusType;
                bool switchMatched = false;
                if (!switchMatched && (switchVariable == statusEffects.FIRE)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Ign +"), statusEffect.minDamage));
                }
                if (!switchMatched && (switchVariable == statusEffects.ICE)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Frz +"), statusEffect.minDamage));
                }
                if (!switchMatched && (switchVariable == statusEffects.POISON)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Psn +"), statusEffect.minDamage));
                }
                if (!switchMatched && (switchVariable == statusEffects.STUN)) {
                    switchMatched = true;
                    // Stun shows turnDuration instead of a damage amount. Example: hitChance 15
                    // and turnDuration 2 give ", 15% Stun, 2 Trn".
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Stun, "), statusEffect.turnDuration), " Trn"));
                }
                if (!switchMatched && (switchVariable == statusEffects.GOLDSTEAL)) {
                    switchMatched = true;
                    // Gold steal shows the min-max range. Example: hitChance 10, minDamage 5 and
                    // maxDamage 15 give ", 10% Gold, 5-15".
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Gold, "), statusEffect.minDamage), "-"), statusEffect.maxDamage));
                }
                if (!switchMatched && (switchVariable == statusEffects.LIFESTEAL)) {
                    switchMatched = true;
                    // Life steal, restore attack and double attack show only the chance.
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Life Steal"));
                }
                if (!switchMatched && (switchVariable == statusEffects.RESTOREATTACK)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Restore Atk"));
                }
                if (!switchMatched && (switchVariable == statusEffects.KNOCKBACK)) {
                    switchMatched = true;
                    // Knockback shows turnDuration after "+", not minDamage.
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Push, +"), statusEffect.turnDuration));
                }
                if (!switchMatched && (switchVariable == statusEffects.DOUBLEATTACK)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Double Atk"));
                }
                if (!switchMatched && (switchVariable == statusEffects.MOVEBOOST)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% +"), statusEffect.minDamage), " Buff Mov"));
                }
                if (!switchMatched && (switchVariable == statusEffects.ATTACKBOOST)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% +"), statusEffect.minDamage), " Buff Atk"));
                }
                // The EQUIP_ types show no chance, only minDamage as a flat amount. Example:
                // minDamage 2 on EQUIP_DEFENSEBOOST appends ", +2 Def".
                if (!switchMatched && (switchVariable == statusEffects.EQUIP_FORTIFYHEALTH)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", +", statusEffect.minDamage), " Fortify HP"));
                }
                if (!switchMatched && (switchVariable == statusEffects.EQUIP_MOVEBOOST)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", +", statusEffect.minDamage), " Move"));
                }
                if (!switchMatched && (switchVariable == statusEffects.EQUIP_DEFENSEBOOST)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", +", statusEffect.minDamage), " Def"));
                }
            }
        }
    }

    /// <summary>
    /// Uses the same placement and "+bonus" base as the weapon setter. The suffix is a resistance
    /// percentage taken from hitChance, and other types leave only the base. Example: bonus 6 with
    /// POISON at 50 gives "+6, 50% Resist Psn".
    /// </summary>
    public virtual void SetArmorBonusUGui(Transform @object, int itemBonus, StatusEffect statusEffect)
    {
        Transform statusTransform =  @object.Find("Status Effects");
        if (statusTransform)
        {
            RectTransform statusRectTransform =  (statusTransform.GetComponent(typeof(RectTransform))) as RectTransform;
            float xValue = 173f;
            Vector2 statusPos = statusRectTransform.anchoredPosition;
            statusPos.x = xValue;
            statusRectTransform.anchoredPosition = statusPos;
            Text statusText =  (statusTransform.GetComponent(typeof(Text))) as Text;
            if (statusText)
            {
                statusText.text = RuntimeServices.op_Addition("+", itemBonus.ToString());
                var switchVariable = statusEffect.statusType;
                bool switchMatched = false;
                if (!switchMatched && (switchVariable == statusEffects.FIRE)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist Ign"));
                }
                if (!switchMatched && (switchVariable == statusEffects.ICE)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist Frz"));
                }
                if (!switchMatched && (switchVariable == statusEffects.POISON)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist Psn"));
                }
                if (!switchMatched && (switchVariable == statusEffects.STUN)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist Stun"));
                }
                if (!switchMatched && (switchVariable == statusEffects.KNOCKBACK)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist Knockback"));
                }
                if (!switchMatched && (switchVariable == statusEffects.STATUSIMMUNE)) {
                    switchMatched = true;
                    statusText.text = RuntimeServices.op_Addition(statusText.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(", ", statusEffect.hitChance), "% Resist All"));
                }
            }
        }
    }

    public virtual bool CheckForCurrentAction(TUTORIAL_ACTIONS action)
    {
        // A null sequence gives false, and the && chain stops at the first false, so later calls
        // are not made. The result is true only while an event runs, waits for input and has
        // action as its current step.
        return (gEventSequence != null) && gEventSequence.EventRunning() && gEventSequence.WaitingForInput() && gEventSequence.CheckForCurrentAction(action);
    }

    /// <summary>
    /// There are three outcomes. With no sequence, or no running event, every key is allowed. While
    /// an event waits for input during the player's turn, or during a WAIT_FOR_PLAYER_TURN step,
    /// ProcessInput decides using the key's int value. In any other running-event state only SELECT
    /// passes.
    /// </summary>
    public virtual bool CheckValidInput(EVENT_KEYS eventKeys)
    {
        if ((gEventSequence != null) && gEventSequence.EventRunning())
        {
            if (gEventSequence.WaitingForInput() && (gDM.bPlayerTurn || gEventSequence.CheckForCurrentAction(TUTORIAL_ACTIONS.WAIT_FOR_PLAYER_TURN)))
            {
                return gEventSequence.ProcessInput((int) eventKeys);
            }
            return eventKeys == EVENT_KEYS.SELECT;
        }
        else
        {
            return  true;
        }
    }

    /// <summary>
    /// true pauses the game and sets the animator's ConfirmEndTurn parameter to 1. false unpauses
    /// it and sets the parameter to 0.
    /// </summary>
    public virtual void ConfirmEndTurn(bool bActive)
    {
        GameObject GUITemp =  GameObject.Find("uGUI/UIInputHandler");
        DungeonInput dungeonInput =  (GUITemp.GetComponent(typeof(DungeonInput))) as DungeonInput;
        if (bActive)
        {
            gDM.PauseGame(true);
            guMainHUDAnimator.SetInteger("ConfirmEndTurn", 1);
        }
        else
        {
            gDM.PauseGame(false);
            guMainHUDAnimator.SetInteger("ConfirmEndTurn", 0);
        }
    }

    public virtual void HandleInput()
    {
        // && binds tighter than ||. This branch runs for Fire1 without the right mouse button
        // held, or for a pending touch (bCanSelect) whose phase has ended.
        if (HandleInputCheck("Fire1", false) && !Input.GetMouseButton(1) || (bCanSelect && gPossibleSelect.phase == TouchPhase.Ended)) {
            // With mouse controls, a pointer over a UI element stops world selection. Console
            // controls skip this check.
            if (IsPointerOverUIObject() && !gDM.bConsoleControls) {
                Debug.Log("Over a UI element!");
                return;
            }
            if (HandleInputCheck("Fire1", false)) {
                Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Fire1: ", gDM.bConsoleControls), ", "), PlayerPrefsScript.PCControls), ", "), Input.GetKeyDown(KeyCode.JoystickButton0)), ", "), bCanSelect), ", "), gPossibleSelect.phase));
                // Fire1 is dropped when neither console nor PC controls are set. It is also
                // dropped in console-only mode when joystick button 0 was not pressed this frame
                // and no ended touch is pending. Example: a mouse click in console-only mode with
                // no touch is ignored.
                if ((!gDM.bConsoleControls && !PlayerPrefsScript.PCControls) || (((gDM.bConsoleControls && !PlayerPrefsScript.PCControls) && !Input.GetKeyDown(KeyCode.JoystickButton0)) && (!bCanSelect || gPossibleSelect.phase != TouchPhase.Ended))) {
                    Debug.Log("Not Processing Fire1 input");
                    return;
                }
            }
            // bCanSelect is cleared here so the same touch is not retried next frame.
            if (!CheckValidInput(EVENT_KEYS.SELECT)) {
                Debug.Log("Select not valid, return HandleInput()");
                bCanSelect =  false;
                return;
            }
            // While the next-event button is interactable and the left mouse is not held, select
            // advances the event. Tutorial steps that wait for selection or confirmation instead
            // fall through to world selection below.
            if (uGUIComponentsObj.nextEventButtonUgui.interactable && !Input.GetMouseButton(0)) {
                if (CheckForCurrentAction(TUTORIAL_ACTIONS.WAIT_FOR_SELECTION) || CheckForCurrentAction(TUTORIAL_ACTIONS.WAIT_FOR_CONFIRMATION)) {
                    Debug.Log("Waiting For Selection");
                }
                else {
                    bCanSelect =  false;
                    NextEvent();
                    return;
                }
            }
            // Console controls use cursor selection unless an ended touch is pending, which goes
            // to mouse selection. Without console controls, mouse selection is always used.
            if (gDM.bConsoleControls) {
                if (!bCanSelect || gPossibleSelect.phase != TouchPhase.Ended) {
                    HandleCursorSelect();
                }
                else {
                    HandleMouseSelect();
                }
            }
            else {
                HandleMouseSelect();
            }
            // Clearing bCanSelect after selecting means one touch produces one selection.
            bCanSelect =  false;
        }
        else if (HandleInputCheck("End Turn", false)) {
            if (!CheckValidInput(EVENT_KEYS.END_TURN)) {
                return;
            }
            // End turn is only handled outside free move, on the player's turn, while no player is
            // moving.
            if (!gDM.bFreeMove && gDM.bPlayerTurn && !gDM.IsPlayerMoving()) {
                // The key defaults to 1, so confirmation is on unless 0 is stored.
                int bConfirmEndTurn =  PlayerPrefs.GetInt("bConfirmEndTurn", 1);
                bool hasAllPlayersAttacked =  true;
                Transform[] playerList =  gDM.GetPlayerList();
                EntityInfo[] entInfoComponentPlayer =  new EntityInfo[playerList.Length];
                EntityInfo entInfoPlayer =  null;
                // Any player that has not attacked sets hasAllPlayersAttacked to false. An empty
                // list leaves it true, so the turn ends directly.
                for (int indPlayer = 0; indPlayer < playerList.Length; indPlayer++) {
                    entInfoPlayer =  (playerList[indPlayer].GetComponent(typeof(EntityInfo))) as EntityInfo;
                    if (!entInfoPlayer.HasAttacked()) {
                        hasAllPlayersAttacked =  false;
                    }
                }
                // Example: one of three players has not attacked and the setting is 1, so the
                // confirmation dialog opens. With the setting at 0, or with all players having
                // attacked, the EndTurn coroutine starts.
                if (!hasAllPlayersAttacked && bConfirmEndTurn == 1) {
                    ConfirmEndTurn(true);
                }
                else {
                    StartCoroutine_Auto(gDM.EndTurn());
                }
                return;
            }
        }
        else if (HandleInputCheck("Inventory", false)) {
            if (!CheckValidInput(EVENT_KEYS.INVENTORY)) {
                return;
            }
            // Inventory, player cycling and ability cycling also need the player's turn and
            // bBlockInput to be false.
            if (gDM.bPlayerTurn && !bBlockInput) {
                ToggleCharacterCard();
            }
        }
        else if (HandleInputCheck("Change Players", false)) {
            if (!CheckValidInput(EVENT_KEYS.CHANGE_PLAYERS)) {
                return;
            }
            if (gDM.bPlayerTurn && !bBlockInput) {
                gDM.cycleEntity(true);
            }
        }
        else if (HandleInputCheck("Change Ability Forward", false)) {
            if (!CheckValidInput(EVENT_KEYS.CHANGE_ABILITY)) {
                return;
            }
            if (gDM.bPlayerTurn && !bBlockInput) {
                gDM.cycleAbility(true);
            }
        }
        else if (HandleInputCheck("Change Ability Backward", false)) {
            if (!CheckValidInput(EVENT_KEYS.CHANGE_ABILITY)) {
                return;
            }
            if (gDM.bPlayerTurn && !bBlockInput) {
                gDM.cycleAbility(false);
            }
        }
        else if (HandleInputCheck("Pause", false)) {
            // Pause skips CheckValidInput. It does nothing while gDM reports a running event, but
            // it still returns.
            Debug.Log("Pausing...");
            if (!gDM.bEventRunning) {
                gDM.PauseGame(true);
                PauseGame();
            }
            return;
        }
        else if (HandleInputCheck("Rotate Left", false)) {
            if (!CheckValidInput(EVENT_KEYS.ROTATE)) {
                return;
            }
            // Both rotations pause the game before turning the camera. Left turns by +90 and right
            // by -90.
            gDM.PauseGame(true);
            dCam.RotateAround(90f);
        }
        else if (HandleInputCheck("Rotate Right", false)) {
            if (!CheckValidInput(EVENT_KEYS.ROTATE)) {
                return;
            }
            gDM.PauseGame(true);
            dCam.RotateAround(-90f);
        }
        else if (HandleInputCheck("Reset Camera", false)) {
            // Camera reset is gated by the ROTATE key, the same as rotation.
            if (!CheckValidInput(EVENT_KEYS.ROTATE)) {
                return;
            }
            gDM.ResetCamera();
        }
        else if (HandleInputCheck("Ability Wheel", false)) {
            if (!CheckValidInput(EVENT_KEYS.CHANGE_ABILITY)) {
                return;
            }
            // The ability wheel is gated by the CHANGE_ABILITY key, the same as cycling.
            AbilityWheelUGui(true);
        }
        else if (HandleInputCheck("Zoom In", false)) {
            if (!CheckValidInput(EVENT_KEYS.ZOOM)) {
                return;
            }
            Debug.Log("HandleInputCheck - Zooming In");
            // Zoom in passes 1 and zoom out passes -1 to the same camera method.
            dCam.ZoomCamera(1f);
        }
        else if (HandleInputCheck("Zoom Out", false)) {
            if (!CheckValidInput(EVENT_KEYS.ZOOM)) {
                return;
            }
            Debug.Log("HandleInputCheck - Zooming Out");
            dCam.ZoomCamera(-1f);
        }
        else if (Debug.isDebugBuild && Input.GetKeyDown("1")) {
            Debug.Log("Setting to 5,000 Gold");
            gInventory.gGoldAmount = 5000;
            ES2Writer gSaveStatsWriter = null;
            gSaveStatsWriter = ES2Writer.Create("IaG.txt");
            Debug.Log(RuntimeServices.op_Addition("updating gold amount to: ", gInventory.gGoldAmount));
            gSaveStatsWriter.Write<int>(gInventory.gGoldAmount, "GoldAmount");
            gSaveStatsWriter.Save(false);
            gSaveStatsWriter.Dispose();
        }
        else if (Debug.isDebugBuild && Input.GetKeyDown("2")) {
            // Key 2 sends UnlockAchievement with argument 0 to the object named "Steam Manager".
            GameObject steamManager =  GameObject.Find("Steam Manager");
            steamManager.SendMessage("UnlockAchievement", 0);
        }
        else if (Debug.isDebugBuild && Input.GetKeyDown("3")) {
            Debug.Log("Deleting PlayerPrefs");
            // Key 3 clears all PlayerPrefs, including bConfirmEndTurn, which then reads as its
            // default of 1.
            PlayerPrefs.DeleteAll();
        }
        if (Input.GetButtonDown("Navigate Back")) {
            return;
        }
    }
}
