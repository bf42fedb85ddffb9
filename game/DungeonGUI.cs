/*
 * Wires the dungeon screen's uGUI widgets to game state and fills in the ability wheel's
 * description panel. Awake takes the DungeonMaster and EventSequenceController from the same
 * GameObject, finds the inventory, help hints, camera and uGUI root by name, and copies widget
 * references out of the uGUIComponents holder into private fields. Start then finds the save
 * object, after every Awake has run. AbilityWheelDescription reads the uGUI root and gDM that
 * Awake set, so it depends on Awake having run. It points the current entity's attack index at a
 * wheel slot, writes rich-text stats for that ability, and puts the old index back if the ability
 * is still locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public partial class DungeonGUI : UnityEngine.MonoBehaviour
{
    // Members
    [NonSerialized]
    public static float screenRatio;
    [NonSerialized]
    public static float screenMultiplier;
    [NonSerialized]
    public static float screenLSide;
    [NonSerialized]
    public static float screenRSide;
    /// <summary>
    /// Unity colors take components from 0 to 1, so each byte value is divided by 255; for example
    /// 133 / 255 gives about 0.52 for the red channel. Being static, both colors are shared by
    /// every instance.
    /// </summary>
    [NonSerialized]
    public static UnityEngine.Color ParchmentRed = new UnityEngine.Color(133.0f / 255f, 12f / 255f, 12f / 255f);
    [NonSerialized]
    public static UnityEngine.Color ParchmentBrown = new UnityEngine.Color(74f / 255f, 38f / 255f, 9f / 255f);

    // Privates
    private UnityEngine.Transform gTargetBox;
    /// <summary>
    /// Awake sets this to false.
    /// </summary>
    private bool bTargetBoxOnScreen;
    private bool bArrowIsAnimating;

    // Publeak
    public UnityEngine.Camera UICamera;
    public UnityEngine.GameObject dCamera;
    public DungeonCamera dCam;
    public ColorCorrectionCurves dCamColorScript;
    private UnityEngine.GameObject gAttackObject;
    private UnityEngine.Transform gControlBarTransform;
    private bool bEndTurnVisible;
    private UnityEngine.GameObject uGUI;
    private UnityEngine.GameObject guPotionConfirmPanel;
    private UnityEngine.RectTransform guMainHUD;
    private UnityEngine.RectTransform guInventoryHUD;
    private UnityEngine.Animator guMainHUDAnimator;
    private UnityEngine.Animator guPauseMenuAnimator;
    private UnityEngine.Animator guStoreMenuAnimator;
    private UnityEngine.Animator guHelpMenuAnimator;
    private UnityEngine.Animator guCharCardAnimator;

    // HUD Stuff
    private UnityEngine.UI.Image guEnemyStatsBg;
    private UnityEngine.UI.Image guAttackStatsBg;

    // Status Icons
    private UnityEngine.GameObject guFireStatus;
    private UnityEngine.GameObject guFrozenStatus;
    private UnityEngine.GameObject guPoisonedStatus;
    private UnityEngine.GameObject guStunnedStatus;
    private UnityEngine.GameObject guTargetFireStatus;
    private UnityEngine.GameObject guTargetFrozenStatus;
    private UnityEngine.GameObject guTargetPoisonedStatus;
    private UnityEngine.GameObject guTargetStunnedStatus;

    // Menu Panels
    private UnityEngine.GameObject guPauseMenuObject;
    private UnityEngine.GameObject guStoreGameObject;
    private UnityEngine.GameObject guHelpGameObject;

    private uGUIComponents uGUIComponentsObj;

    private UnityEngine.UI.Text guAbilityName;
    private UnityEngine.UI.Text guAbilityType;
    private UnityEngine.UI.Text guNameLabel;
    private UnityEngine.UI.Text guLevelLabel;
    private UnityEngine.UI.Text guHPLabel;
    private UnityEngine.UI.Text guEnemyNameLabel;
    private UnityEngine.UI.Text guEnemyHPLabel;
    private UnityEngine.UI.Text guAttackStatsLabel;
    private UnityEngine.UI.Text guPotionPanelBodyLabel;

    // Portrait
    private UnityEngine.RectTransform guPlayerPortrait;
    private PortraitListUgui guPlayerPortraitList;
    private UnityEngine.RectTransform guEnemyPortrait;
    private PortraitListUgui guEnemyPortraitList;
    private UnityEngine.RectTransform guAbilityPortrait;
    private PortraitListUgui guAbilityPortraitList;
    /// <summary>
    /// These three indices start at -1, which no array position can equal.
    /// </summary>
    private int guCurPortraitIndex = -1;
    private int guCurAbilityPortraitIndex = -1;
    private int guCurEnemyPortraitIndex = -1;

    private UnityEngine.UI.Text guCardName;
    private UnityEngine.UI.Text guCardLevelLabel;
    private UnityEngine.UI.Text guCardXPLabel;
    private UnityEngine.UI.Text guCardHPLabel;
    private UnityEngine.UI.Text guCardStrengthLabel;
    private UnityEngine.UI.Text guCardDefenseLabel;
    private UnityEngine.UI.Text guCardWeaponName;
    private UnityEngine.UI.Text guCardArmorName;
    /// <summary>
    /// Exactly four slots; Awake copies elements 0 to 3 of uGUIComponents.guCardCharacters one by
    /// one, so that array must hold at least four entries or Awake throws.
    /// </summary>
    private UnityEngine.Transform[] guCardCharacters = new UnityEngine.Transform[4];
    private UnityEngine.RectTransform guCardCharacterSheet;
    private UnityEngine.RectTransform guCardInventoryView;
    private UnityEngine.UI.GridLayoutGroup guCardInventoryList;
    private UnityEngine.UI.GridLayoutGroup guCardCharToggleGroup;
    private bool bPopulatingInventory = false;

    private UnityEngine.GameObject guLootPopup;
    private UnityEngine.UI.GridLayoutGroup guLootList;
    private UnityEngine.GameObject guSkipButton;

    private UnityEngine.Transform gHelpingHandRotate;
    private UnityEngine.Transform gHelpingMouseRotate;

    //parchment
    private float gCombatTime = 3;
    /// <summary>
    /// Eight fade times, which matches gNumCombatStrings and the length of gCombatStringTime, so
    /// the three must be changed together.
    /// </summary>
    private float[] gCombatFadeTime = new float[] { 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f };
    private int gNumCombatStrings = 8;

    private float[] gCombatStringTime = new float[8];
    /// <summary>
    /// A const, because a field initializer cannot read another instance field; this lets it size
    /// the three tab arrays below.
    /// </summary>
    private const int gNumTabs = 5;
    private UnityEngine.Transform gPortraitParent;
    private UnityEngine.Transform[] gFullPortraits = new UnityEngine.Transform[4];
    private EntityInfo gCardEntity;
    private UnityEngine.Transform[] gCardWeapon = new UnityEngine.Transform[gNumTabs];
    private UnityEngine.Transform[] gCardArmor = new UnityEngine.Transform[gNumTabs];
    private UnityEngine.Transform[] gTabs = new UnityEngine.Transform[gNumTabs];
    private int gCurrentTab = 0;
    /// <summary>
    /// Label prefixes, each ending in a space.
    /// </summary>
    private string gHPFormat = "HP: ";
    private string gMoveFormat = "Move: ";
    private string gStrengthFormat = "Strength: ";
    private string gMagicFormat = "Magic: ";
    private string gDefenseFormat = "Defense: ";
    private bool bBlockInput;
    private bool bBlockScreen;
    private bool bGameOver;
    private bool bTurnSkipButtonBackOn = false;
    private bool bYourTurnActive;
    protected DungeonMaster gDM;
    protected Dungeon gDungeon;
    protected EventSequenceController gEvtController;
    private UnityEngine.Touch gPossibleSelect;
    private bool bCanSelect;
    private bool bTrackHoldTime;
    public float iTrackHoldTime;
    public float iTrackMoveTime;
    private UnityEngine.Transform gMainHUD;
    private bool gMainHUDVisible;
    private bool gAbilityVisible;
    private int gInitAttackIndex;
    private UnityEngine.Transform gLootPopup;
    private UnityEngine.Transform gEventPanelTransform;
    private EventSequence gEventSequence;
    private int gEventSequenceIndex;
    private UnityEngine.Transform gConvoPanelTransform;
    private UnityEngine.UI.Text gTutorialMessageUgui;
    private UnityEngine.Transform gCombatMessages;
    private UnityEngine.Transform gYourTurnTransform;
    private UnityEngine.GameObject gSavingGameSprite;
    private UnityEngine.Transform gPotionPanelTransform;
    public DungeonItem potionToDrink;
    private UnityEngine.Transform gNotificationTransform;
    /// <summary>
    /// Set only by AbilityWheelDescription, and only when the ability it shows is enabled; locked
    /// abilities never change it.
    /// </summary>
    private int gLastGoodAbilityIndex = 0;
    private UnityEngine.Transform gParchmentBG;
    private UnityEngine.Transform gParchmentLeft;
    private UnityEngine.Transform gParchmentRight;
    private string[] gParchmentString;
    private int gParchmentIndex;
    private UnityEngine.GameObject guParchmentGameObject;
    private UnityEngine.UI.Text guParchmentText;
    private UnityEngine.Transform guParchmentLeft;
    private UnityEngine.Transform guParchmentRight;
    private string gGoldString = " Gold Pieces";
    [UnityEngine.HideInInspector]
    public DungeonInventory gInventory;
    private UnityEngine.GameObject ezGUI;
    private bool bCellPhoneScreen;
    private bool bLookingAtPurchasedPotions;
    public float fTimeAtPause;
    private bool prevNvidia12Axis;
    private bool prevNvidia13Axis;
    private bool bZoomingIn;
    private bool bZoomingOut;
    public int iScrollViewCount;
    private ESMasterObject ESMOscript;
    private bool bVisitingStore;

    /// <summary>
    /// Looks up components and scene objects once. gDM has no null check, so a DungeonMaster
    /// component on this same GameObject is required: the camera lookup below dereferences it.
    /// </summary>
    public virtual void Awake()
    {
        gDM = (DungeonMaster)GetComponent(typeof(DungeonMaster));
        gEvtController = (EventSequenceController)GetComponent(typeof(EventSequenceController));
        gMainHUDVisible = false;
        bTargetBoxOnScreen = false;

        // GameObject.Find matches by name and only finds active objects. If nothing is found,
        // gInventory stays null.
        UnityEngine.GameObject inv = UnityEngine.GameObject.Find("Inventory");
        if (inv)
            gInventory = (DungeonInventory)inv.GetComponent(typeof(DungeonInventory));

        // The help hints are optional. When "Help GUI" is not found, both rotate transforms stay
        // null.
        UnityEngine.GameObject helpGUI = UnityEngine.GameObject.Find("Help GUI");
        if (helpGUI)
        {
            gHelpingHandRotate = helpGUI.transform.Find("Help Rotate Touch");
            gHelpingMouseRotate = helpGUI.transform.Find("Help Rotate Mouse");
        }

        // The dungeon camera comes from DungeonMaster rather than from a scene search, so it
        // follows whatever gCamera refers to at Awake time.
        dCamera = gDM.gCamera;
        dCam = (DungeonCamera)dCamera.GetComponent(typeof(DungeonCamera));

        // When no "uGUI" object exists, this whole block is skipped and every widget field below
        // keeps its default of null.
        uGUI = UnityEngine.GameObject.Find("uGUI");
        if (uGUI)
        {
            UnityEngine.Debug.Log("Found uGUI");

            uGUIComponentsObj = (uGUIComponents)uGUI.GetComponent(typeof(uGUIComponents));

            // Transform.Find accepts slash-separated child paths. The "as" cast gives null if the
            // child is not a RectTransform.
            guMainHUD = uGUI.transform.Find("HUD Canvas") as UnityEngine.RectTransform;
            guInventoryHUD = uGUI.transform.Find("Inventory Canvas") as UnityEngine.RectTransform;
            // Calling .gameObject on the result throws if this path is missing, so the panel must
            // exist under "HUD Canvas".
            guPotionConfirmPanel = uGUI.transform.Find("HUD Canvas/Confirm Drink Potion Panel").gameObject;

            guMainHUDAnimator = (UnityEngine.Animator)guMainHUD.GetComponent(typeof(UnityEngine.Animator));
            // Each menu animator is read from a fixed path under "GUI Canvas". If any path is
            // absent, Awake stops here with an exception.
            guPauseMenuAnimator = (UnityEngine.Animator)uGUI.transform.Find("GUI Canvas/Pause Menu").GetComponent(typeof(UnityEngine.Animator));
            guStoreMenuAnimator = (UnityEngine.Animator)uGUI.transform.Find("GUI Canvas/Store").GetComponent(typeof(UnityEngine.Animator));
            guHelpMenuAnimator = (UnityEngine.Animator)uGUI.transform.Find("GUI Canvas/Help Menu").GetComponent(typeof(UnityEngine.Animator));

            guCharCardAnimator = (UnityEngine.Animator)uGUI.transform.Find("Inventory Canvas/Inventory Bg").GetComponent(typeof(UnityEngine.Animator));

            // The HUD widget references are copied only when the HUD canvas was found. The
            // character-card references further down are copied whatever the result of this check.
            if (guMainHUD)
            {
                // HUD Stuff
                guAbilityName = uGUIComponentsObj.guAbilityName;
                guAbilityType = uGUIComponentsObj.guAbilityType;
                guNameLabel = uGUIComponentsObj.guNameLabel;
                guHPLabel = uGUIComponentsObj.guHPLabel;
                guAttackStatsLabel = uGUIComponentsObj.guAttackStatsLabel;
                guEnemyNameLabel = uGUIComponentsObj.guEnemyNameLabel;
                guEnemyHPLabel = uGUIComponentsObj.guEnemyHPLabel;
                guPotionPanelBodyLabel = uGUIComponentsObj.guPotionPanelBodyLabel;
                guEnemyStatsBg = uGUIComponentsObj.guEnemyStatsBg;
                guAttackStatsBg = uGUIComponentsObj.guAttackStatsBg;

                // Portraits
                guPlayerPortrait = uGUIComponentsObj.guPlayerPortrait;
                guEnemyPortrait = uGUIComponentsObj.guEnemyPortrait;
                guAbilityPortrait = uGUIComponentsObj.guAbilityPortrait;

                // Portrait List
                guPlayerPortraitList = uGUIComponentsObj.guPlayerPortraitList;
                guAbilityPortraitList = uGUIComponentsObj.guAbilityPortraitList;
                guEnemyPortraitList = uGUIComponentsObj.guEnemyPortraitList;

                // Status Icons
                guFireStatus = uGUIComponentsObj.guFireStatus;
                guFrozenStatus = uGUIComponentsObj.guFrozenStatus;
                guPoisonedStatus = uGUIComponentsObj.guPoisonedStatus;
                guStunnedStatus = uGUIComponentsObj.guStunnedStatus;
                guTargetFireStatus = uGUIComponentsObj.guTargetFireStatus;
                guTargetFrozenStatus = uGUIComponentsObj.guTargetFrozenStatus;
                guTargetPoisonedStatus = uGUIComponentsObj.guTargetPoisonedStatus;
                guTargetStunnedStatus = uGUIComponentsObj.guTargetStunnedStatus;

                // Parchment
                guParchmentGameObject = uGUIComponentsObj.guParchmentGameObject;
                guParchmentText = uGUIComponentsObj.guParchmentText;
                guParchmentLeft = uGUIComponentsObj.guParchmentLeft;
                guParchmentRight = uGUIComponentsObj.guParchmentRight;

                // Tutorial Message
                gTutorialMessageUgui = uGUIComponentsObj.gTutorialMessageUgui;

                // Top Menu Buttons
                guPauseMenuObject = uGUIComponentsObj.guPauseMenuObject;
                guStoreGameObject = uGUIComponentsObj.guStoreGameObject;
                guHelpGameObject = uGUIComponentsObj.guHelpGameObject;

                // Item/Gold Loot Popup Panel
                guLootPopup = uGUIComponentsObj.guLootPopup;
                guLootList = uGUIComponentsObj.guLootList;
                guSkipButton = uGUIComponentsObj.guSkipButton;
            }

            // Char Card
            guInventoryHUD = uGUIComponentsObj.guInventoryHUD;
            guCardName = uGUIComponentsObj.guCardName;
            guCardLevelLabel = uGUIComponentsObj.guCardLevelLabel;
            guCardXPLabel = uGUIComponentsObj.guCardXPLabel;
            guCardHPLabel = uGUIComponentsObj.guCardHPLabel;
            guCardStrengthLabel = uGUIComponentsObj.guCardStrengthLabel;
            guCardDefenseLabel = uGUIComponentsObj.guCardDefenseLabel;
            guCardWeaponName = uGUIComponentsObj.guCardWeaponName;
            guCardArmorName = uGUIComponentsObj.guCardArmorName;
            // The four card character slots are copied element by element into this class's own
            // array instead of sharing the holder's array.
            guCardCharacters[0] = uGUIComponentsObj.guCardCharacters[0];
            guCardCharacters[1] = uGUIComponentsObj.guCardCharacters[1];
            guCardCharacters[2] = uGUIComponentsObj.guCardCharacters[2];
            guCardCharacters[3] = uGUIComponentsObj.guCardCharacters[3];
            guCardCharacterSheet = uGUIComponentsObj.guCardCharacterSheet;
            guCardInventoryView = uGUIComponentsObj.guCardInventoryView;
            guCardInventoryList = uGUIComponentsObj.guCardInventoryList;
            guCardCharToggleGroup = uGUIComponentsObj.guCardCharToggleGroup;
        }
    }

    /// <summary>
    /// Runs after every object's Awake, so the save object can be found even if it sets itself up
    /// in its own Awake. If it is absent, ESMOscript stays null.
    /// </summary>
    public virtual void Start()
    {
        UnityEngine.GameObject esmo = UnityEngine.GameObject.Find("EasySave Master Object");
        if (esmo)
            ESMOscript = (ESMasterObject)esmo.GetComponent(typeof(ESMasterObject));
    }


    //-------------------//
    // The Ability Wheel //
    //-------------------//

    public virtual void AbilityWheelDescription(int index)
    {
        // playerInfo is only read in the locked-ability branch. There the entity must have a
        // PlayerInfo component, or that branch throws.
        UnityEngine.Transform current = gDM.GetEntity();
        EntityInfo curEntity = (EntityInfo)current.GetComponent(typeof(EntityInfo));
        PlayerInfo playerInfo = current.GetComponent(typeof(PlayerInfo)) as PlayerInfo;

        // The previous attack index is saved before switching. It is restored only when the
        // ability turns out to be locked. An enabled ability stays selected on the entity.
        int tempIndex = curEntity.getCurrentAttackIndex();
        curEntity.setCurrentAttackIndex(index);
        attackStats stats = curEntity.getCurrentAttack();

        UnityEngine.UI.Text ab_titleLabel = null;
        UnityEngine.UI.Text ab_descrLabel = null;
        // The labels are found by path on every call rather than cached, so renaming these
        // children under "Ability Wheel" breaks this method.
        var uab_titleLabel = uGUI.transform.Find("HUD Canvas/Ability Wheel/Active Ability Text/Active Ability Title");
        var uab_descrLabel = uGUI.transform.Find("HUD Canvas/Ability Wheel/Active Ability Text");
        ab_titleLabel = (UnityEngine.UI.Text)uab_titleLabel.GetComponent(typeof(UnityEngine.UI.Text));
        ab_descrLabel = (UnityEngine.UI.Text)uab_descrLabel.GetComponent(typeof(UnityEngine.UI.Text));

        UnityEngine.GameObject gLayoutabilities = null;
        UnityEngine.Component[] cLayoutabilities = null;
        var ulayabis = uGUI.transform.Find("HUD Canvas/Ability Wheel/Abilities Toggle Group");
        gLayoutabilities = ulayabis.gameObject;
        // Passing true also returns layout groups on inactive children, so the container is moved
        // even while hidden.
        cLayoutabilities = gLayoutabilities.GetComponentsInChildren(typeof(UnityEngine.UI.GridLayoutGroup), true);
        foreach (UnityEngine.UI.GridLayoutGroup obj in cLayoutabilities)
        {
            UnityEngine.RectTransform trans = (UnityEngine.RectTransform)obj.GetComponent(typeof(UnityEngine.RectTransform));
            // Only layout groups whose GameObject is named "Container" are moved. Others are left
            // alone.
            if (trans.name != "Container")
                continue;

            // Each named character gets a fixed horizontal offset for the container, in steps of
            // 60: Payter 0, Aegon -60, Roy -120, Failston -180. Any other name leaves the position
            // as it was.
            if (curEntity.stats.entityName == "Payter")
            {
                float PayText = 0;
                UnityEngine.Vector2 newPosPay = trans.anchoredPosition;
                newPosPay.x = PayText;
                trans.anchoredPosition = newPosPay;
            }
            else if (curEntity.stats.entityName == "Aegon")
            {
                float AegText = -60;
                UnityEngine.Vector2 newPosAeg = trans.anchoredPosition;
                newPosAeg.x = AegText;
                trans.anchoredPosition = newPosAeg;
            }
            else if (curEntity.stats.entityName == "Roy")
            {
                float RoyText = -120;
                UnityEngine.Vector2 newPosRoy = trans.anchoredPosition;
                newPosRoy.x = RoyText;
                trans.anchoredPosition = newPosRoy;
            }
            else if (curEntity.stats.entityName == "Failston")
            {
                float FalText = -180;
                UnityEngine.Vector2 newPosFal = trans.anchoredPosition;
                newPosFal.x = FalText;
                trans.anchoredPosition = newPosFal;
            }
        }

        // Only enabled abilities get stats. Disabled ones fall through to the locked text.
        if (curEntity.getCurrentAttack().enabled)
        {
            ab_titleLabel.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, curEntity.getCurrentAttack().attackNameID);

            // The minimum adds half the bonus, rounded down by integer division, and the maximum
            // adds the whole bonus. For example, damageMin 4, damageMax 8 and bonus 5 give 4 + 2 =
            // 6 and 8 + 5 = 13, shown as "6 - 13".
            int damMin = stats.damageMin + curEntity.GetBonusDamage() / 2;
            int damMax = stats.damageMax + curEntity.GetBonusDamage();

            // Each inner else binds to the nearest inner if, so there are three outer cases. The
            // first is ranged non-healing abilities (max range above 1). The second is healing
            // abilities. The third is everything else, which prints no range line. In the first
            // case, attackNameID 7 prints the range and description but no damage line. Text
            // inside <color> tags is Unity rich text: grey for labels, red for harmful values and
            // green for healing. In the healing case, a DEFEND status prints a fixed "2" instead
            // of range and damage.
            if (stats.attackRangeMax > 1 && !stats.healing)
                if (curEntity.getCurrentAttack().attackNameID == 7)
                    ab_descrLabel.text = "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 0) + "</color>" +
                        "<color=#C81414>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackTypeDescriptionID) + "</color>" + "\n" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 1) + "</color>" + "<color=#C81414>" + stats.attackRangeMin + " - " + stats.attackRangeMax + "</color>" + "<color=#FFFFFF>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 8) + "</color>" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 3) + "</color>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackDescriptionID);
                else
                    ab_descrLabel.text = "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 0) + "</color>" +
                        "<color=#C81414>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackTypeDescriptionID) + "</color>" + "\n" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 1) + "</color>" + "<color=#C81414>" + stats.attackRangeMin + " - " + stats.attackRangeMax + "</color>" + "<color=#FFFFFF>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 8) + "</color>" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 2) + "</color>" + "<color=#C81414>" + damMin + " - " + damMax + "</color>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 9)
                        + "\n" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackDescriptionID);
            else if (stats.healing)
                if (stats.statusEffect.statusType == statusEffects.DEFEND)
                    ab_descrLabel.text = "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 0) + "</color>"
                                            + "<color=#14C814>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 4) + "</color>" + "\n"
                                            + "<color=#FFFFFF>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 5) + "</color>" + "<color=#14C814>" + "2" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 9) + "</color>"
                                            + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 6);
                else
                    ab_descrLabel.text = "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 0) + "</color>" +
                        "<color=#14C814>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackTypeDescriptionID) + "</color>" + "\n" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 1) + "</color>" + "<color=#14C814>" + stats.attackRangeMin + " - " + stats.attackRangeMax + "</color>" + "<color=#FFFFFF>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 8) + "</color>" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 7) + "</color>" + "<color=#14C814>" + damMin + " - " + damMax + "</color>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 9)
                        + "\n"
                        + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackDescriptionID);
            else
                ab_descrLabel.text = "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 0) + "</color>" +
                        "<color=#C81414>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackTypeDescriptionID) + "</color>" + "\n" +
                        "<color=#A0A0A0>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 2) + "</color>" + "<color=#C81414>" + damMin + " - " + damMax + "</color>" + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LABEL, 9)
                        + "\n"
                        + DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, stats.attackDescriptionID);

            // Records the last enabled slot shown. The entity keeps this index as its current
            // attack.
            gLastGoodAbilityIndex = index;
        }
        else
        {
            // A locked ability shows "?" as its title, and its description gives the level that
            // unlocks it.
            ab_titleLabel.text = "?";
            int a;
            // Stops at the first LevelTable entry that unlocks this slot. The level shown is
            // one-based, so a match at a = 2 reads "Unlocked at Level 3". With no match, a ends at
            // LevelTable.Length and the text shows Length + 1.
            for (a = 0; a < playerInfo.LevelTable.Length; a++)
                if (playerInfo.LevelTable[a].unlocksAbility && playerInfo.LevelTable[a].abilityIndex == index)
                    break;

            ab_descrLabel.text = "Unlocked at Level " + (a + 1);

            // Restores the attack index saved earlier, so looking at a locked ability does not
            // change the entity's selected attack.
            curEntity.setCurrentAttackIndex(tempIndex);
        }
    }
}
