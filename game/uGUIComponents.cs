/*
 * Holds inspector references to the HUD, menus, conversation, store, character card and loot
 * widgets, so other scripts can reach them through one component. BringInTest drives the pause
 * menu animator. A value of 0 activates the pause menu object and sets PauseState to 1. A value of
 * 1 sets PauseState to 0 without deactivating the object. Any other value does nothing.
 * SetConsoleControls switches between the default and the joystick event system.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[Serializable]
public class uGUIComponents : MonoBehaviour
{
    public StoreHandler guStoreHandler;
    public RectTransform guMainHUD;
    public Animator guMainHUDAnimator;
    public Animator guPauseMenuAnimator, guStoreMenuAnimator, guHelpMenuAnimator, guCharCardAnimator;
    public Image guAttackStatsBg;
    public Text guAttackStatsLabel, guNameLabel, guLevelLabel, guHPLabel;
    /// <summary>
    /// Status icons for the player. The guTarget set below mirrors them for the selected enemy.
    /// </summary>
    public GameObject guFireStatus, guFrozenStatus, guPoisonedStatus, guStunnedStatus;
    public Image guEnemyStatsBg;
    public RectTransform guEnemyPortrait;
    public PortraitListUgui guEnemyPortraitList;
    public Text guEnemyNameLabel, guEnemyHPLabel;
    public GameObject  guTargetFireStatus, guTargetFrozenStatus, guTargetPoisonedStatus, guTargetStunnedStatus;
    public RectTransform guAbilityPortrait;
    public Text guAbilityName, guAbilityType;
    public RectTransform guPlayerPortrait;
    public PortraitListUgui guPlayerPortraitList, guAbilityPortraitList;
    public GameObject guPotionConfirmPanel;
    public Text guPotionPanelBodyLabel;
    public GameObject guCantDrinkPanel;
    public Text guCantDrinkText;
    public GameObject guParchmentGameObject;
    public Text guParchmentText;
    public Transform guParchmentLeft, guParchmentRight;
    public GameObject guConversation;
    public Text convoTextUgui, convoNameUgui, tapToContinueUgui;
    public Image convoPortraitUgui;
    public Button nextEventButtonUgui;
    public Image nextEventBImageUgui;
    public GameObject eventTextUgui;
    public Animator eventTextAnimator;
    public GameObject guNotification;
    public Text guNotificationText;
    public Text gTutorialMessageUgui;
    public GameObject guCombatOnOff;
    public GameObject guPauseMenuObject, guStoreGameObject;
    public ScrollRect guStoreScrollRect;
    public GameObject guHelpGameObject;
    public RectTransform guInventoryHUD;
    public Text guCardName, guCardLevelLabel, guInvLevelLabel, guCardXPLabel, guCardHPLabel, guCardStrengthLabel, guCardDefenseLabel, guCardWeaponName, guCardArmorName;
    /// <summary>
    /// Has four slots by default, one for each of the four character toggles below. Serialized
    /// inspector data overrides this size.
    /// </summary>
    public Transform[] guCardCharacters = new Transform[4];
    public RectTransform guCardCharacterSheet, guCardInventoryView;
    public GridLayoutGroup guCardInventoryList, guCardCharToggleGroup;
    public ScrollRect guCardInventoryScrollRect;
    public GameObject guCardPurchasedFoundGroup;
    /// <summary>
    /// These toggles switch the card between characters and between the stats, weapon, armor,
    /// potions and misc views.
    /// </summary>
    public Toggle guCardPurchasedToggle, guCardFoundToggle, guCardCharTogglePayter, guCardCharToggleAegon, guCardCharToggleRoy, guCardCharToggleWinston, guCardCharToggleStats, guCardCharToggleWeapon, guCardCharToggleArmor, guCardCharTogglePotions, guCardCharToggleMisc;
    public Button guCardCharCloseButton, guCardCharNextCharButton , guCardCharPrevCharButton;
    public GameObject guLootPopup;
    public GridLayoutGroup guLootList;
    public GameObject guSkipButton;
    public GameObject levelClearedPanel;
    public Text levelClearedText;
    public GameObject restartLevelPanel;
    /// <summary>
    /// Sliders for music and sound-effect volume.
    /// </summary>
    public Slider musicSlider, sfxSlider;
    public Button difficultyToggle;
    /// <summary>
    /// Has a default length of 15. Serialized inspector data overrides this size.
    /// </summary>
    public Sprite[] levelImages = new Sprite[15];
    public Text goldAmountText;
    public GameObject visitStorePanel;
    /// <summary>
    /// Two event systems are kept, a default one and one for joystick input.
    /// </summary>
    public GameObject defaultEventSystem, joystickEventSystem;

    public virtual void BringInTest(int testNum)
    {
        int test = testNum;
        if (test == 0)
        {
            Debug.Log((object)"Bringing Pause Menu In");
            // The menu object is activated before the animator value is set, because an animator
            // on an inactive object does not update.
            guPauseMenuObject.SetActive(true);
            guPauseMenuAnimator.SetInteger("PauseState", 1);
        }
        else if (test == 1) guPauseMenuAnimator.SetInteger("PauseState", 0);
    }

    /// <summary>
    /// Switches the uGUI input to the joystick event system (true) or back to the default one.
    /// </summary>
    public virtual void SetConsoleControls(bool bConsole)
    {
        defaultEventSystem.SetActive(!bConsole);
        joystickEventSystem.SetActive(bConsole);
        GameObject eventSystemObject = bConsole ? joystickEventSystem : defaultEventSystem;
        EventSystem.current = eventSystemObject.GetComponent(typeof(EventSystem)) as EventSystem;
    }
}
