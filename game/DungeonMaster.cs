 using System;
using System.Collections.Generic;
 using UnityEngine;
 

[Serializable]
public partial class DungeonMaster : MonoBehaviour {
    public bool bGodMode;                         //temp var used for testing
	public GameSoundEffects gameSoundEffects;
	
	//PC add
	public DeviceTypes deviceType;
	public ControllerTypes controllerType;
	
	public Material gMainDoorMaterial;
	public Material gAltDoorMaterial;
	
	public Material gMainWallMaterial;
	public Material gAltWallMaterial;

	public GameObject gSmokeParticle;  //added 4.0 for walking anims
	
	public GameObject timerObject;

	//Store highlighted characters and subjects//
	protected Transform gSelection;                  //tracks primary target thru clicks
	protected Transform gEntity; 					//tracks # of currently selected player thru FocusNextPlayer()
	protected Transform gOther;                  //tracks primary cursor targets thru MouseEnter SetCursorTarget()
	protected Transform gCursorTarget;                 //tracks primary cursor targets entering zero size TileNode tiles thru Update SetCursorTarget()
	protected UnityScript.Lang.Array gPlayerList = new UnityScript.Lang.Array();           //list to store players
	protected UnityScript.Lang.Array gEnemyList  = new UnityScript.Lang.Array();           //list to store enemies
	protected UnityScript.Lang.Array gDoorList  = new UnityScript.Lang.Array();           //list to store doors
	protected UnityScript.Lang.Array gChestList  = new UnityScript.Lang.Array();           //list to store chests
	protected Transform gEscort;									//points to current escort
	protected Transform gEscortTile;	

	public EntityInfo[] gPlayerInfoList = new EntityInfo[4]; //set to 4 on purpose for levels < 4 players

	public Transform[] gPlayerTileList = new Transform[4]; //list for saving start tiles of current level

	//for API use only
	protected Transform lastSelectedPlayer;

	//5.14 surrounding walls
	[System.NonSerialized]
	public UnityScript.Lang.Array gTriggeredWallsList = new UnityScript.Lang.Array();		

	//5.1 surrounding doors
	[System.NonSerialized]
	public UnityScript.Lang.Array gTriggeredDoorList = new UnityScript.Lang.Array();

	//5.61 surrounding secrets, these must fire immediately
	[System.NonSerialized]
	public UnityScript.Lang.Array gTriggeredSecretList = new UnityScript.Lang.Array();
	/*
	This is a list of triggeredsecrets either confirm or out here, destroy before next turn. quick and dirty
	*/
	
	[System.NonSerialized]
	public bool[] gHiddenWallsList;
	private bool[] gHiddenWallsListDuplicate;

	public int[] gHiddenWallIndexes;
	//5.21
	public DoorInfo[] gHiddenDoorList;

	public StaticInfo[] gPillarList;
	
	/* Hidden Secrets List - newest iteration Dragon*/
	/* holds all possible tiles that affect a secret, and determines if already fired for that secret */
	[System.NonSerialized]
	public UnityScript.Lang.Array gHiddenSecretList = new UnityScript.Lang.Array();
	
	//5.131 special trigger beyond the scope of walls, used surround walls
	public bool bSettingTransparencies;

	//5.8 fade walls flag for surraound wall fading
	public bool bFadeWallsInOut;
	
	//stores the fog visibility list when we visit a new level - for travelling back and forth between levels
	public bool[] gFogVisibilitySave;  

	[HideInInspector]
	public int[] gRewardSave;
	
	[HideInInspector]
	public bool[] gWaterLevelSave;  //save water levels throughout the playthrough through travels (but not saves or deaths)

	int currentRotation = -1;
	int oldRotation;

	//5.21
	[HideInInspector]
	public bool targetXYChanged;  //use to skip hud changes if map target hasn't changed location but both pass through the same function
	[HideInInspector]
	public bool selectionChanged;  //use to skip positional hud changes if map target hasn't changed location but both pass through the same function
	
	public DungeonCamera cameraScript;

	
	protected UnityScript.Lang.Array gAoEArray = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array gAoETargetArray = new UnityScript.Lang.Array();
	
	///BEGIN 3.4 addition for move indicator gameobjects ///
	private Vector3[] gPath;
	protected Vector3[] gPlayerPath;
	
	public bool gBlockInput = false;
	
	//added 4.0 so walk completes before next
	public bool bWaitForDeath;  //by default, walk to dead bodies until death effect done - but this can reset the flag to something else.


	private int gPathIndexNone = -1;
	private int gPathIndexStandalone = 0;
	private int gPathIndexStart = 1;
	private int gPathIndexStraight = 2;
	private int gPathIndexCorner = 3;
	private int gPathIndexCornerFlip = 4;
	private int gPathIndexEnd = 5;
	protected int gPathIndexMove = 6;
	protected int gPathIndexEnemy = 7;
	protected int gPathIndexFriendly = 8;
	protected int gPathIndexTrap = 9;
	private int gPathIndexStandaloneAttacked = 10;

	protected bool bPathBlocked;
	protected bool bPathOutOfRange;
	///END 3.4 addition for move indicator gameobjects///		

	protected Dungeon gDungeon;

	public DungeonGUI myGUI;
	
	//5.15 add
	private OverheadTextManager gTextManager;
	
	//_______MAJOR VARIABLES TRACKING TURNS AND GAMEPLAY_________
	public bool bPlayerTurn = true; 										//track if it is player turn (true) or AI turn (false)
	public bool bEscortTurn;											   //track if it is escort turn (true)
	public int nSelectedPlayer;											  //id of current player character, used in tandem with gEntity selection tracker in FocusNextPlayer()

	private Transform gCameraTarget;
	public GameObject gCamera;	
	public GameObject[] PathTile;		// added 3.4 gameobject to insantiate for move indicators
	private Transform PathLayer; 										// header location to store movement indicator gameobjects, pulled from Scene Hierarchy

	private Transform CacheLayer;										// added 3.4 for preloading move indictors into an empty layer each load
	//moved from privates to protected 5.00 due to DungeonGUI no longer inherting from DungeonMaster, need encapsulation
	protected Transform IndicatorLayer;									// this crosshair prefab is instantiated at the current cursor target
	private Transform AoELayer;										// placeholder for effect parent object
	private Transform gTileLayer;										//placeholder for floor header
	private Transform gWallLayer;									//placeholder for walls header
	
	public Transform gCursor;											//added 3.4 faux cursor diamond used for indicating cell tile just as
	public CursorInfo gCursorInfo;										//keeps track of the cursor's current grid location
	
	[HideInInspector]
	public bool bGameOver;
	//_______END MAJOR VARIABLES_________
	
	//PlayerPrefs Script for loading
	[HideInInspector]
	public  PlayerPrefsScript playerPrefsScript;			 // grab save and load variables from the prefabs via DungeonMaster
	[HideInInspector]
	public TrapInfo gActiveTrap; //following the trap to its destination
	[HideInInspector]
	public bool gStopMove;
	protected bool bYieldForStatus; //skip movement when hitting a trap so as not to overwrite the monster death animation
	
	// 5.77 user pausing
	public bool gPauseGame;
	private bool gDMPaused;

	public bool bFreeMove;  //free move enactivated through other turn with player and enemy behind, etc.

	// 5.88 - Lootable gold and loot
	public bool bNormalGoldDrop;  		//normal drop, otherwise override golddrop per chest

	protected bool bFirstLoop = true;										  //first time governing engine intro dialog begins
	[HideInInspector]
	public bool bInitialSetup = true;  //don't let first loop run until Start() fully initializes
	[HideInInspector]
	public bool gameWasLoaded;  //GameOverMenu doing a load (as opposed to just leaving a level) needs to trigger to start event. so has to be set here and cleared in DM FirstLoop()
	public int iGameWasLoaded;  //GameOverMenu doing a load (as opposed to just leaving a level) needs to trigger to start event. so has to be set here and cleared in DM FirstLoop()

	
	//Trigger System Level Start Event
	public bool eventAtStart;
	public bool bDoChapterIntro = true;  //don't do event at start of chapter - do inro text
	//5.61
	public GameObject eventToTrigger;
	
	public bool bEventRunning;
	public EventSequence eventRunningGO;
	
	//5.15 udpate - game cursor toggle
	public bool bConsoleControls;

	//5.191 sight
	[HideInInspector]
	public bool bSightDirty;

	private bool bDoubleTime; //debug use only for testing animations, projectiles faster speed

	//6.00 Updates
	[HideInInspector]
	public CombatOnOffScript combatOnOffText;  //cloned and changed 5.16

	protected bool bStartOver;
	
	//5.52 reset to level start on loss
	public bool bResetOnDeath;
	
	//5.53 end of quest statistics passed to persistent variables in DM Items
	[HideInInspector]
	public int statDamageDealt;
	[HideInInspector]
	public int statDamageTaken;
	[HideInInspector]
	public int statDamageHealed;
	[HideInInspector]
	public int statXPEarned;
	[HideInInspector]
	public int statGoldAccrued;
	[HideInInspector]
	public int statSecretsFound;
	
	[HideInInspector]
	public int gAoECounter;

	bool bTutorialAttack;  //temp solution to bypassing through YieldAI
	
	//1.0 added for controlling when intro text.  Before tutorialization
	public string chapterIntroMain;  //chapter intro main text ie "Level 3 - The Fields Of Calmness"
	public int chapterIntroMainID;  
	public string chapterIntroSubText;  //chapter intro sub text ie "Ooooh, pretty!"
	public int chapterIntroSubTextID;
	
	private UnityScript.Lang.Array totalSecrets = new UnityScript.Lang.Array(new object[] { 0, 1, 1, 0, 1, 1, 0, 1, 1, 0, 1, 1, 0, 1, 0, 0 });

	//2.22 start
	public int saveIndex;

	private Transform waitForSelectionTarget;
	private Transform waitForSelectionTarget2;

	//3.50 for adventure mode
	public GameObject cameraTexture;
	
	[System.NonSerialized]
	public static Transform cachedTile;  //store tile in dungeon cache. won't be found if this was moved into sleep state with SetActiveToggle
	[System.NonSerialized]
	public static Transform cachedTargetObj; //store last target. only reset on target selection confirm
	
	//3.52 - spawning objects from other scripts requires this temporary handler for spawn tracking
	private  UnityScript.Lang.Array gMoveTilePool = new UnityScript.Lang.Array();
	
	//5.00 turn monitor for simplifying
	public TurnMonitorScript turnMonitor;

	//5.14 - dev/debug menu
	public LevelMonitorScript levelMonitor;
	
	//5.4 turn off shapechange
	public bool allowGroupMove = true;   //set true for default operation, will shapechange or no. set false for turn off
	
	//5.89 turn on or off dust emit
	public bool bEmitWalkDust = true;
	
	public bool bEscortMission; //hacking escort missions into a prototype mission type

	
	public bool bUseAltPathing; //streamlined movement tiles using a white gameobject prefab (DungeonMaster:PathTile) that shows movement range cell by cell for any player class
	
	//debug set false
	public bool bDebugHideWallObjects;

	public UnityScript.Lang.Array sDeactivatedThisTurnList = new UnityScript.Lang.Array();				//store deactivating walls
	
	public UnityScript.Lang.Array sTriggeredThisTurnList = new UnityScript.Lang.Array();

	public UnityScript.Lang.Array sSpawnedRewards = new UnityScript.Lang.Array();

	//very temp, when I'm disabled items don't find me, only active objects can locate via perception etc
	public GameObject[] disabledObjsToCheckAtStartup; 

	// analytics
	private UnityAnalyticsLogger analyticsLogger;

	//PC Add play games android
	public bool bIsOUYA;
	
	private GameObject steamManagerGO;
	private GameObject googlePGSHandler;

	private UnityScript.Lang.Array eventQueueManager = new UnityScript.Lang.Array();
	private bool eventQueueRunning = false;
	
	public virtual void Awake (){
		gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;
		
		//faux cursor
		gCursor = this.transform.Find("Cursor");
		gCursorInfo = gCursor.GetComponent(typeof(CursorInfo)) as CursorInfo;
		
		ScanPath();  //gathers aoe and control target tile gameobjects from the map
        
        // PC Mods
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (SystemInfo.deviceModel.Contains("OUYA"))
        {
            Debug.Log("Found OUYA!");
            bIsOUYA = true;
            bConsoleControls = true;
        }
		
		if (Application.platform == RuntimePlatform.Android)
		{
			googlePGSHandler = GameObject.Find("GooglePGSHandler");
		}
	
		steamManagerGO = GameObject.Find("Steam Manager");
	}
	
	public virtual void Start()
	{ 
		GameObject PathObject = Instantiate(Resources.Load("PathTiles")) as GameObject;
		PathTiles PathObjectTile = PathObject.GetComponent(typeof(PathTiles)) as PathTiles;
        
		PathTile = PathObjectTile.PathTile;
		
		if (!bConsoleControls && gCursor)
		{
			gCursor.gameObject.SetActive(false);
		}
		
		bStartOver = false;
		
		
		
		//stub here to set doors per level. the map doors will change so far as typings and serialized doors are concerned, so adding this patch
		int count;
		Vector3 currentPosition;
		EntityInfo targetStats = null;
		
		for(count=0; count<gDoorList.length; count++){
			DynamicInfo doorObj = gDoorList[count] as DynamicInfo;
			currentPosition = doorObj.GetTile().transform.position;
			
			DoorInfo doorInfo = doorObj.gameObject.GetComponent(typeof(DoorInfo)) as DoorInfo;
			if (doorInfo)
			{
				if (doorInfo.bOpen)
					doorInfo.OpenDoor(false);
				else
					EnableNodeAtPosition(currentPosition, false, 4, null);
			}
			
			SecretDoorInfo secretDoorInfo = doorObj.gameObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			if (secretDoorInfo)
			{
				if (secretDoorInfo.bOpen)
					secretDoorInfo.OpenDoor();
				else
					EnableNodeAtPosition(currentPosition, false, 4, null);
			}
		}

		///fix any player starting node targets that have bad data, ie if they are on a door or other trigger node, that flag will stop the clicking action from taking place
		for(count=0; count<gPlayerList.length; count++){ //count from 0 through the 4 character sets
				Transform playerObj = gPlayerList[count] as Transform; //cast current object as a Transform
				targetStats = playerObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
				
				Debug.Log("Getting Player: " + count + ", " + targetStats + " health: " + targetStats.curHealth);
				Debug.Log("Player tile = " + targetStats.GetTile());
				
				currentPosition = targetStats.GetTile().transform.position;
				
				//set tile Available to false (treemap)
				EnableNodeAtPosition(currentPosition, false, 4, targetStats); //4 for TILE_TYPE_WALK (not random)
				
		}
		
		if (gEscort)
		{
			currentPosition = gEscort.position;
			EnableNodeAtPosition(currentPosition, false, 4, targetStats);
		}
		
		for(count=0; count<gEnemyList.length; count++){
			Transform enemyObj = gEnemyList[count] as Transform;
			targetStats = enemyObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
			
			Debug.Log("entityInfo for enemy = " + targetStats + " active: " + enemyObj.gameObject.activeInHierarchy);
			
			if (targetStats.GetTile() == null)
			{
				targetStats.setPosition(getTileAtPosition(targetStats.getPosition()).position);
				if (targetStats.GetTile() == null)
				{
					continue;
				}
			}
			
			currentPosition = targetStats.GetTile().transform.position;
			EnableNodeAtPosition(currentPosition, false, 4, targetStats);
			
			EnemyBehavior enemyBehavior = enemyObj.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			if (enemyBehavior)
			{
				enemyBehavior.CheckEnemyTargets((Transform[])gPlayerList.ToBuiltin(typeof(Transform)), false);
			}
		}
		
		for(count=0; count<gChestList.length; count++){
			DynamicInfo chestObj = gChestList[count] as DynamicInfo;
			currentPosition = chestObj.GetTile().transform.position;
			EnableNodeAtPosition(currentPosition, false, 4, null);
		}
		
		if (eventAtStart && !gameWasLoaded && !bDoChapterIntro)
		{
			Debug.Log("Startup Event!");
			myGUI.BeginEvent(eventToTrigger);
		}
		
		bStartOver = true;
		bFirstLoop = true;
		
		CheckForFreeMove(false); //catch free move if enabled in level design
		
		RefreshPlayerInfoList();
		
		Transform firstPlayer = null;
		for(count=0; count<gPlayerInfoList.Length; count++){
			firstPlayer = gPlayerInfoList[count] ? gPlayerInfoList[count].transform : null;
			if (firstPlayer)
			{
				break;
			}
		}
		
		if (firstPlayer)
		{
			Debug.Log("DM Start() - Initial transform set entity " + firstPlayer);
			StartCoroutine(setEntity(firstPlayer, true));
			ClearSelection();
		}
		
		bInitialSetup = false;
		Resources.UnloadUnusedAssets();
	}

	public virtual void SetTextManager(OverheadTextManager textManager){gTextManager = textManager;}
	public virtual OverheadTextManager GetTextManager(){if(gTextManager == null){gTextManager = GameObject.Find("/uGUI/Overhead Canvas").GetComponent(typeof(OverheadTextManager)) as OverheadTextManager;} return gTextManager;}

	//5.30 HUD changes - updates the current player stat selection/target, run every frame but if there is nothing updated then it is transparent
	public virtual void ForceDisplayStats()
	{
		EntityInfo targetStats = null;
		EnemyBehavior enemyStats = null;
		if (gEntity) //if player reference is there
		{
			targetStats = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
			enemyStats = gEntity.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			PlayerInfo playerStats = gEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			
			
			if (!enemyStats || enemyStats.bEnemyVisible)
			{
				myGUI.displayCurrentStats(targetStats, playerStats);
			}
		}
	}	
	
	public virtual void PauseGame(bool pauseGame){gPauseGame = pauseGame;}
	public virtual void PauseDM(bool pauseDM){gDMPaused = pauseDM;}
	public virtual bool GetDMPaused(){return gDMPaused;}
	
	public virtual void FinishIntro()
	{
		gPauseGame = false;
		gDMPaused = false;
		bFirstLoop = false;
		SetBlockInput(false);
	}	
	
	public virtual void Update()
	{
		//5.77 restructured to update layout of intro dialog.
		if(bFirstLoop && !bEventRunning && bDoChapterIntro)
		{
			gPauseGame = true; //block everything until intro over
			gDMPaused = true;
			SetBlockInput(true);

			//5.19 this was messing with the custism port, this was called for some reason causes input failure in custism editor
			if(myGUI.UICamera){ myGUI.UICamera.enabled = true;} //turn on the UI camera to debug intro
			myGUI.BlockInput(true);
			
			DungeonBuilder myBuild = GetComponent(typeof(DungeonBuilder)) as DungeonBuilder;
			if (myBuild)
			{
				saveIndex = myBuild.gSaveIndex;
				
				combatOnOffText.gameObject.SetActive(true);
				
				AddEventToQueue(combatOnOffText.gameObject, "QueuedIntro", null); //hot fix for new intro

				bFirstLoop = false;
				ClearSelection(); //allow turn changes to function when get off the=is bFirstLoop check
			}
		}
		
		//event queue
		if (bQueueTimer && gQueueTimer > 0)
		{
			gQueueTimer -= Time.deltaTime;
			if (gQueueTimer < 0)
			{
				NextEventFromQueue();
			}
		}
		
		//5.47 turbo tracking
		if (bConsoleControls)
		{
			if (myGUI.HandleInputCheck("Fire1", true))
			{
				Time.timeScale = 2.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
		}
		else //PC
		{
			if((Input.GetButton("Fire1") || Input.GetKeyDown(KeyCode.JoystickButton0)))
			{
				if(!bEventRunning && !IsEventRunning())
				{
					Time.timeScale = 2.0f;
				}
				else
				{
					Time.timeScale = 1.0f;
				}
			}
			else
			{
				Time.timeScale = 1.0f;
			}
		}
		
		if(gPauseGame || gDMPaused){return;} //blocks execution, 5.79 pauses here too

		//5.191 check for new enemy targets after every turn
		if (bSightDirty)
		{
			bSightDirty = false;
			CheckEnemySight(true);
		}
		
		EntityInfo targetStats = null;
		if (gEntity) //if player reference is there
		{
			targetStats = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
			PlayerInfo playerStats = gEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			
			myGUI.BlockInput( targetStats.IsMoving() || gBlockInput ); //block during movement and turn change begin - end
			//5.16 button disable while this is true.
			
			//track the selected player as it moves
			if(targetStats.IsMoving() || gActiveTrap)
			{
				// First model the target after the selected entity
				
				Vector3 newTargetPosition = new Vector3(gEntity.position.x,gCameraTarget.position.y,gEntity.position.z);
				
				//5.44 account for projectiles
				Transform myProj = targetStats.GetProjectile();
				if (myProj){newTargetPosition = new Vector3(myProj.position.x, gCameraTarget.position.y, myProj.position.z);}
				
				gCameraTarget.position = newTargetPosition;
			}
		}
		
		//5.32 give credit to target RayCast, HUD will update mouse target playe information
		if (gOther || gCursorTarget) //if selection is not a player, and a cursor target exists
		{
			DoorInfo doorInfo = null;
			TrapInfo trapInfo = null;
			InteractiveStaticInfo staticInfo = null;
			DestructableInfo desInfo = null;
			
				targetStats = (gOther ? gOther.GetComponent(typeof(EntityInfo)) : gCursorTarget.GetComponent(typeof(EntityInfo))) as EntityInfo;
				doorInfo = (gOther ? gOther.GetComponent(typeof(DoorInfo)) : gCursorTarget.GetComponent(typeof(DoorInfo))) as DoorInfo;
				trapInfo = (gOther ? gOther.GetComponent(typeof(TrapInfo)) : gCursorTarget.GetComponent(typeof(TrapInfo))) as TrapInfo;
				staticInfo = (gOther ? gOther.GetComponent(typeof(InteractiveStaticInfo)) : gCursorTarget.GetComponent(typeof(InteractiveStaticInfo))) as InteractiveStaticInfo;
				desInfo = (gOther ? gOther.GetComponent(typeof(DestructableInfo)) : gCursorTarget.GetComponent(typeof(DestructableInfo))) as DestructableInfo;
			
			
			if (targetStats)
			{
				if (targetStats.getHealth() > 0)
				{

					//3.21 direct identification from EntityInfo name/portrait
					if (targetStats.stats.entityNameID > -1){ //localized get
						myGUI.displayTargetStats(targetStats.stats, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, targetStats.stats.entityNameID), targetStats.getHealth(), targetStats.getHealthMax(), targetStats.GetCurrentShieldAmount(), targetStats.GetCurrentStatus());
					}
					else{ //non-localized
						myGUI.displayTargetStats(targetStats.stats, targetStats.stats.entityName, targetStats.getHealth(), targetStats.getHealthMax(), targetStats.GetCurrentShieldAmount(), targetStats.GetCurrentStatus());
					}

					myGUI.setTargetEnabled(true);
				}
				else //he's dead
				{
					gOther = null;
					gCursorTarget = null;
					myGUI.setTargetEnabled(false);
				}	
			}
			
			else if (doorInfo){  //5.61 added "locked"
			
				if(doorInfo && doorInfo.keyID!=0 && myGUI.gInventory.HasDoorKey(doorInfo.keyID)==null){
					if (doorInfo.objectNameID > -1){ //localized get
						myGUI.displayStaticTarget(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, doorInfo.objectNameID), doorInfo.portraitIndex, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 240) );
					}
					else{ //non-localized
						myGUI.displayStaticTarget(doorInfo.objectName, doorInfo.portraitIndex, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 240) );
					}
				}
				else
				{
					if (doorInfo.objectNameID > -1){ //localized get
						myGUI.displayStaticTarget(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, doorInfo.objectNameID), doorInfo.portraitIndex, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 241));
					}
					else{ //non-localized
						myGUI.displayStaticTarget(doorInfo.objectName, doorInfo.portraitIndex, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 241) );
					}
				}
				myGUI.setTargetEnabled(true);
				
			}
			
			else if (trapInfo){ 
				if (trapInfo.objectNameID > -1){ //localized get
					myGUI.displayStaticTarget(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, trapInfo.objectNameID), trapInfo.portraitIndex, "");
				}
				else{ //non-localized
					myGUI.displayStaticTarget(trapInfo.objectName, trapInfo.portraitIndex, "");
				}
				myGUI.setTargetEnabled(true); 

			}
			
			else if (staticInfo){ 
				if (staticInfo.objectNameID > -1){ //localized get
					myGUI.displayStaticTarget(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, staticInfo.objectNameID), staticInfo.portraitIndex, (gOther ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 242) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 243)));
				}
				else{ //non-localized
					myGUI.displayStaticTarget(staticInfo.objectName, staticInfo.portraitIndex, (gOther ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 242) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 243)));
				}
				
				myGUI.setTargetEnabled(true); 
				
			}
			
			else if (desInfo)
			{
				if (desInfo.objectNameID > -1){ //localized get
					myGUI.displayStaticTarget(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENTITY, desInfo.objectNameID), desInfo.portraitIndex, (gOther ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 244) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 243)));
				}
				else{ //non-localized
					myGUI.displayStaticTarget(desInfo.objectName, desInfo.portraitIndex, (gOther ? DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 244) : DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 243)));
				}
				
				myGUI.setTargetEnabled(true); 
			}
			
			else { //he's dead or doors or chests
				myGUI.setTargetEnabled(false);}
			
			
		}
		
		else {
			myGUI.setTargetEnabled(false);}
		
	}
	
	public virtual void LateUpdate()
	{
	}
	
	//check for movement
	public virtual bool IsPlayerMoving()
	{
		if (gEntity)
		{
			var targetStats = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
			var playerStats = gEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
			
			return targetStats.IsMoving();
		}
		
		return false;
	}

	public virtual void GetObjectReferences()
	{
		//fetch only primary dungeon containers
		PathLayer = transform.Find("Path"); 
		CacheLayer = transform.Find("TileCache"); //added 3.4 but not currently implmented
		IndicatorLayer = transform.Find("Indicator");
		AoELayer = transform.Find("AreaOfEffect");
		
		gCameraTarget = transform.Find("CameraTarget");
		
		//5.7 - multiuse
		myGUI = GetComponent(typeof(DungeonGUI)) as DungeonGUI;
		
		//2.22  - convert gCamera into optional input
		if(gCamera==null)
			gCamera = GameObject.Find("/Dungeon/Camera");
		cameraScript = gCamera.GetComponent(typeof(DungeonCamera)) as DungeonCamera;  //this script controls movement of the in-level camera
		
		Debug.Log("Grabbing uGUI CombatOnOff");
		
		GameObject uGUI = GameObject.Find("uGUI");
		uGUIComponents uGUIscripts = uGUI.GetComponent(typeof(uGUIComponents)) as uGUIComponents;
		
		combatOnOffText = uGUIscripts.guCombatOnOff.GetComponent(typeof(CombatOnOffScript)) as CombatOnOffScript;  
		combatOnOffText.gameObject.SetActive(false); //turn off for release copy
		
		
		gTileLayer = transform.Find("Floor");
		gWallLayer = transform.Find("Walls");
	}
	
	public virtual void RefreshPlayerInfoList(){
	
		int count;
		for(count=0; count<gPlayerInfoList.Length; count++) gPlayerInfoList[count] = null; //clear list
		EntityInfo playerInfo = null;
		Transform currentObj = null;
		
		
		for(count=0; count<gPlayerList.length; count++) {//gPlayerList replaces gPlayerMaster for now. dynamic populating vars 5.771
			if(gPlayerList[count] != null){
				currentObj = gPlayerList[count] as Transform; //cast current object as a Transform

				playerInfo = currentObj ? currentObj.GetComponent(typeof(EntityInfo)) as EntityInfo : null; //if there are players in the gPlayerMaster list
				if (playerInfo)
				{  //store PlayerInfo components in the list by the proper portraitIndex
					if (playerInfo.stats.portraitIndex == 0) { //cleric
						gPlayerInfoList[3] = playerInfo; //blue cleric
					}
					else if (playerInfo.stats.portraitIndex == 1) { //mage
						gPlayerInfoList[2] = playerInfo; //red mage
					}
					else if (playerInfo.stats.portraitIndex == 2) { //warrior
						gPlayerInfoList[0] = playerInfo; //orange warrior
					}
					else if (playerInfo.stats.portraitIndex == 3) { //ranger
						gPlayerInfoList[1] = playerInfo; //green ranger
					}
				} //end if playerInfo
			} //end if gPlayerMaster[index]
		} //end if for
	}

	float gQueueTimer;
	bool bQueueTimer;
}
