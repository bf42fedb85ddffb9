/*
 * Sets up the dungeon scene at load time. It wires the level's child objects into the
 * DungeonMaster component on the same GameObject, restores or creates saves through the EasySave
 * master object and PlayerPrefs, chooses controller and device settings, and drives background
 * music. Awake runs these steps in order: InitItems first, because it assigns gDM and most later
 * steps use it; then save loading; then layer linking and the wall and door arrays; then input and
 * platform setup. Grid lookups flatten 2D tile coordinates into 1D arrays of width*height entries,
 * sized by AllocateArrays. SaveBetweenLevelData runs before a level change, and
 * LoadBetweenLevelData runs in the next level when the load type is Transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class Dungeon : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it; Awake sets it to screen width divided by height.
	/// </summary>
	[System.NonSerialized] public static float aspectRatio;
	public bool bHdVersion;
	public bool bChallenge;
	
	public GameObject[] tileObjects;
	public GameObject[] wallObjects;
	public GameObject[] playerObjects;
	public GameObject[] enemyObjects;
	public GameObject[] staticObjects;
	public GameObject[] staticWallObjects;
	public GameObject[] doorObjects;
	public GameObject[] destructableObjects;
	public GameObject[] chestObjects;
	public GameObject[] trapObjects;
	public GameObject[] ambientObjects;
	public GameObject[] trophyObjects;
	
	public GameObject triggerObject;
	public GameObject blockerObject;
	public GameObject rewardObject;
	public GameObject waterObject;
	public GameObject borderObject;
	
	/// <summary>
	/// Grid size; totalTiles is recomputed as width*height by both AllocateArrays and InitItems.
	/// </summary>
	[HideInInspector] public int gDungeonWidth = 0;
	[HideInInspector] public int gDungeonHeight = 0;
	[HideInInspector] public int totalTiles = 0;
	
	/// <summary>
	/// One slot per tile, filled by RegisterTile at index y*width+x; slots with no floor stay null.
	/// </summary>
	public TileInfo[] floorScripts;
	public WallInfo[] wallScripts;
	/// <summary>
	/// Per-tile integers; positionViewable treats a gWallData value above zero as a wall even when
	/// wallScripts has no entry there.
	/// </summary>
	[HideInInspector] public int[] gFloorData;
	[HideInInspector] public int[] gWallData;
	
	/// <summary>
	/// Filled in Awake by child name: 0 Floor, 1 Static, 2 Dynamic, 3 Walls, 4 Chests, 5 Traps, 6
	/// Triggers. linkObjects compares against entries 2 and 4 to decide how to register children.
	/// </summary>
	protected Transform[] levelLayer = new Transform[7];
	protected DungeonMaster gDM;
	
	public AudioClip[] levelMusic;
	protected AudioSource gMusic;
	/// <summary>
	/// Starts at 0. PlayMusic returns early when asked for this same index, and Update forces track
	/// 0 whenever it is nonzero.
	/// </summary>
	private int gMusicIndex;
	
	public bool LoadData = true;
	
	/// <summary>
	/// Guards InitItems so the DungeonMaster lookup and the per-tile save arrays are set up only
	/// once per instance.
	/// </summary>
	public bool bInitialized;
	
	[HideInInspector] public PlayerPrefsScript playerPrefsScript;
	
	/// <summary>
	/// Holds names of tile GameObjects; SpawnGoldRewardsFromSave looks each one up with
	/// GameObject.Find.
	/// </summary>
	private UnityScript.Lang.Array sSpawnedRewards = new UnityScript.Lang.Array();
	
	protected SaveMessage saveMessage;
	protected ACDungeon acDungeon;
	
	private int androidCloudSaveState;
	
	private UnityAnalyticsLogger analyticsLogger;

	public virtual void Awake()
	{
		Debug.Log("Dungeon - width = " + gDungeonWidth + ", height = " + gDungeonHeight + " floorScripts.length = " + floorScripts.Length);
		Resources.UnloadUnusedAssets();
		PlayerPrefsScript.LoadPlayerPrefs();
		PlayerPrefsScript.bQuitToMain = false;
		PlayerPrefs.SetInt("QuitToMain", 0);
		
		// Must come before the next gDM access, because InitItems is what assigns gDM.
		InitItems();
		Application.targetFrameRate = 60;
		gDM.bUseAltPathing = true;
		var platform = Application.platform;
		
		if(platform == RuntimePlatform.Android)
		{
		}
		else if(platform == RuntimePlatform.BlackBerryPlayer)
		{
			// On this platform the first ten path tiles are lifted to y = 0.1, so gDM.PathTile
			// needs at least ten entries.
			for(var i = 0; i < 10; ++i)
			{
				var pathTile = gDM.PathTile[i];
				Vector3 pathTilePosition = pathTile.transform.position;
				pathTilePosition.y = .1f;
				pathTile.transform.position = pathTilePosition;
			}
		}
		
		levelLayer[0] = transform.Find("Floor");
		levelLayer[1] = transform.Find("Static");
		levelLayer[2] = transform.Find("Dynamic");
		levelLayer[3] = transform.Find("Walls");
		levelLayer[4] = transform.Find("Chests");
		levelLayer[5] = transform.Find("Traps");
		levelLayer[6] = transform.Find("Triggers");
		
		var camera = transform.Find("Camera").camera;
		
		Debug.Log("MainCamera: " + Camera.main);

		if(levelMusic.Length > 0)
		{
			GameObject bgMusicGO = GameObject.Find("BG Music");
			if (bgMusicGO)
			{
				gMusic = bgMusicGO.GetComponent(typeof(AudioSource)) as AudioSource;
				if (gMusic)
				{
					// The first track starts at zero volume. Update restarts music only when
					// gMusic has stopped, so this source has to be playing for the level to keep
					// its first track.
					gMusic.clip = levelMusic[0];
					gMusic.Play();
					gMusic.audio.volume = 0f;
				}
			}
		}
		
		// Save data is loaded before the layers are linked, so objects are registered with the
		// DungeonMaster only after any load has happened.
		LoadEasySaveGame();
		
		PlayerPrefsScript.SetBool("bBlobShadows", true);
		// Layers are linked in this order: Static, Chests, Traps, Triggers, then Dynamic. The wall
		// and door arrays are built after all objects have their DungeonMaster reference.
		linkObjects(levelLayer[1]);
		linkObjects(levelLayer[4]);
		linkObjects(levelLayer[5]);
		linkObjects(levelLayer[6]);
		linkObjects(levelLayer[2]);
		CreateWallArray(levelLayer[3]);
		CreateDoorArray(levelLayer[2]);
		
		var bParticlesOn = true;
		var bFoundJoystick = true;
		PlayerPrefsScript.SetBool("PCControls", false);
		
		Debug.LogWarning("platform: " + Application.platform);
		Debug.LogWarning("System Device: " + SystemInfo.deviceModel);
		Debug.LogWarning("System Device Name: " + SystemInfo.deviceName);
		Debug.LogWarning("Graphics Device ID: " + SystemInfo.graphicsDeviceID);
		Debug.LogWarning("Graphics Device Name: " + SystemInfo.graphicsDeviceName);
		
		GameObject uiGui = GameObject.Find("uGUI");
		uGUIComponents uiGuiComponents = null;
		if(uiGui != null)
			uiGuiComponents = uiGui.GetComponent(typeof(uGUIComponents)) as uGUIComponents;
		
		for(var i=0; i<Input.GetJoystickNames().Length; ++i)
			Debug.LogWarning("Joystick Found: " + Input.GetJoystickNames()[i] + ", bFoundJoystick: " + bFoundJoystick);
		
		// A single joystick entry with no name counts as no controller, so the else branch below
		// picks the default event system.
		if(Input.GetJoystickNames().Length == 1 && Input.GetJoystickNames()[0] == string.Empty)
		{
			Debug.Log("Joystick found, but name is empty");
			bFoundJoystick = false;
		}
		else if(Input.GetJoystickNames().Length >= 1 && Application.platform == RuntimePlatform.Android)
		{
			bFoundJoystick = true;
		}
		
		// The first joystick's name is matched by substring, in the order shown. A name that
		// matches nothing gets the same controller type as the third branch. This block and the
		// else branch both dereference uiGuiComponents, which is null when no "uGUI" object
		// exists.
		if(Input.GetJoystickNames().Length > 0 && bFoundJoystick != false)
		{
			var joyStickName = Input.GetJoystickNames()[0];
			if(joyStickName.Contains("Sony"))
			{
				Debug.LogWarning("Setting Joystick to SONY");
				gDM.controllerType = ControllerTypes.Sony;
			}
			else if(joyStickName.Contains("OUYA"))
			{
				Debug.LogWarning("Setting Joystick to OUYA");
				gDM.controllerType = ControllerTypes.OUYA;
			}
			else if(joyStickName.Contains("NVIDIA"))
			{
				Debug.LogWarning("Setting Joystick to DEFAULT (Nvidia Mappings)");
				gDM.controllerType = ControllerTypes.NVIDIA;
			}
			else if(joyStickName.Contains("Microsoft"))
			{
				Debug.LogWarning("Setting Joystick to XBOX");
				gDM.controllerType = ControllerTypes.XBOX;
			}
			else
			{
				Debug.LogWarning("Setting Joystick to DEFAULT (Nvidia Mappings)");
				gDM.controllerType = ControllerTypes.NVIDIA;
			}
			
			gDM.bConsoleControls = true;
			
			// Only one EventSystem is active at a time; the joystick one becomes
			// EventSystem.current so UI navigation follows the controller.
			uiGuiComponents.defaultEventSystem.SetActive(false);
			uiGuiComponents.joystickEventSystem.SetActive(true);
			EventSystem.current = uiGuiComponents.joystickEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
			
			var ui = GameObject.Find("uGUI");
			
			if(ui)
				ui.SendMessage("SetConsoleControls", true);
		}
		else
		{
			uiGuiComponents.defaultEventSystem.SetActive(true);
			uiGuiComponents.joystickEventSystem.SetActive(false);
			EventSystem.current = uiGuiComponents.defaultEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
		}
		
		// Sets deviceType and the PCControls flag, both in the static field and in stored prefs.
		// Platforms not listed here leave deviceType unchanged and keep the PCControls value of
		// false set earlier.
		switch(Application.platform)
		{
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.MetroPlayerX86:
				gDM.deviceType = DeviceTypes.PC;
				PlayerPrefsScript.PCControls = true;
				PlayerPrefsScript.SetBool("PCControls", true);
				break;
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.OSXWebPlayer:
				gDM.deviceType = DeviceTypes.Web;
				PlayerPrefsScript.PCControls = true;
				PlayerPrefsScript.SetBool("PCControls", true);
				break;
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
				Debug.Log("Setting deviceType to Mac");
				gDM.deviceType = DeviceTypes.Mac;
				PlayerPrefsScript.PCControls = true;
				PlayerPrefsScript.SetBool("PCControls", true);
				break;
			case RuntimePlatform.IPhonePlayer:
				Debug.Log("Setting deviceType to iOS");
				gDM.deviceType = DeviceTypes.iOS;
				PlayerPrefsScript.PCControls = false;
				PlayerPrefsScript.SetBool("PCControls", false);
				break;
			case RuntimePlatform.Android:
				Debug.Log("Setting deviceType to Android");
				gDM.deviceType = DeviceTypes.Android;
				PlayerPrefsScript.PCControls = false;
				PlayerPrefsScript.SetBool("PCControls", false);
				
				// Make Xperia consoles default to using console mode
				if((SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800")) || SystemInfo.deviceModel.Contains("Z1i"))	
				{
					var ui = GameObject.Find("uGUI");
					if(ui)
						ui.SendMessage("SetConsoleControls", true);
					gDM.bConsoleControls = true;
				}
				
				break;
			case RuntimePlatform.BlackBerryPlayer:
				Debug.Log("Setting deviceType to Blackberry");
				gDM.deviceType = DeviceTypes.BlackBerry;
				PlayerPrefsScript.PCControls = false;
				PlayerPrefsScript.SetBool("PCControls", false);
				break;
		}
		
		// A device model containing this substring gets quality level 6; every other device,
		// whatever its platform, gets level 0.
		if(SystemInfo.deviceModel.Contains("SHIELD"))
		{
			Debug.Log("Setting Quality Level - SHIELD");
			QualitySettings.SetQualityLevel(6, true);	// 6 for NVIDIA Shield then GTX 660m
		}
		else
		{
			Debug.Log("Setting Quality Level - Android");
			QualitySettings.SetQualityLevel(0, true);	// 0 for fastest
		}
		
		// The height is taken as a float so the division is not integer division: 1920 by 1080
		// gives about 1.78, not 1.
		float screenResHeight = Screen.height;
		
		aspectRatio = Screen.width / screenResHeight;

		if(!bParticlesOn)
		{
			var goWalls = GameObject.Find("Dungeon/Walls");
			var gosParticles = goWalls.transform.GetComponentsInChildren(typeof(ParticleEmitter), true);
			foreach(ParticleEmitter obj in gosParticles)
				obj.emit = false;
		}
		
		// Runs last, once gDM and the tiles are in place, because each reward is spawned through
		// gDM on a TileInfo.
		SpawnGoldRewardsFromSave();
	}
	
	public virtual void Start()
	{
		// Start runs after every Awake, so the analytics object is expected to exist by now; if it
		// is missing, GetComponent is called on null.
		var analyticsLogGo = GameObject.Find("Analytics Object") as GameObject;
		analyticsLogger = analyticsLogGo.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		
		if(bChallenge)
			analyticsLogger.TrackChallengeMap();
	}
	
	/// <summary>
	/// Decides how the level loads from PlayerPrefsScript.gLoadType and which save files exist. It
	/// can load slot 0 (reload), 1 (auto save), 2 (user save) or 4 (challenge), or it can create an
	/// initial save for a fresh or transitioned level. It records the result in gDM.gameWasLoaded
	/// and gDM.iGameWasLoaded.
	/// </summary>
	public virtual void LoadEasySaveGame()
	{
		var easySaveMasterObject = GameObject.Find("EasySave Master Object");
		var dungeonBuilder = GetComponent(typeof(DungeonBuilder)) as DungeonBuilder;
		var inventoryObject = GameObject.Find("Inventory") as GameObject;
		DungeonInventory dungeonInventory = null;
		
		var iCurrentLevel = Application.loadedLevel;
		// True only when the stored SaveLevel equals the current scene index; the challenge
		// override below can force it to true.
		var bCorrectLoadedLevel = (PlayerPrefs.GetInt("SaveLevel") == iCurrentLevel) ? true : false;
		
		int saveSlot = 0;
		int easySaveMenu = 1;
		int easySaveNextZone = 2;
		
		// Built for the current level and slot 0. It is used only when passed to
		// acDungeon.LoadGhostsnStuff.
		SaveMessage saveMessage = new SaveMessage(saveSlot, iCurrentLevel);
		// Reset here; only the branches that actually call es.LoadGame set it back to true.
		gDM.gameWasLoaded = false;
		
		if(inventoryObject)
			dungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
		
		Debug.Log("Loading Game... " + PlayerPrefsScript.gLoadType + ", " + LoadData);
		Debug.Log("iCorrectLevel: " + iCurrentLevel + " SaveLevel: " + PlayerPrefs.GetInt("SaveLevel"));
		
		var smo = GameObject.Find("EasySave Master Object");
		ESMasterObject es = null;
		if (smo)
			es = smo.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
		
		// When the requested save file is missing, the load type drops to Initial so that the
		// initial-save branch further down runs.
		if (PlayerPrefsScript.gLoadType == DungeonLoadType.LoadAutoSave && !ES2.Exists("sequentialSaveAuto.txt"))
		{
			PlayerPrefsScript.SetLoadType(DungeonLoadType.Initial);
			gDM.gameWasLoaded = false;
		}
		else if(PlayerPrefsScript.gLoadType == DungeonLoadType.LoadGame && !ES2.Exists("sequentialSaveUser.txt"))
		{
			PlayerPrefsScript.SetLoadType(DungeonLoadType.Initial);
			gDM.gameWasLoaded = false;
		}

		// Override Default Loading behavior for Challenge Dungeons
		if(bChallenge && PlayerPrefsScript.gLoadType != DungeonLoadType.Reload && ES2.Exists("sequentialSaveChallenge" + Application.loadedLevel + ".txt"))
		{
			Debug.Log("Loading Challenge Save");
			// Forces the auto-save path and skips the level check, which sends this load to the
			// challenge branch and es.LoadGame(4).
			PlayerPrefsScript.SetLoadType(DungeonLoadType.LoadAutoSave);
			bCorrectLoadedLevel = true;
		}
		
		// Transition loads skip this block; their player and inventory data come from
		// LoadBetweenLevelData below.
		if(LoadData && PlayerPrefsScript.gLoadType != DungeonLoadType.Transition)
		{
			if(bCorrectLoadedLevel)
			{
				Debug.Log("Dungeon.awake - " + PlayerPrefsScript.gLoadType);
				
				if(PlayerPrefsScript.gLoadType == DungeonLoadType.Reload)
				{
					Debug.Log("Reloading Level " + saveSlot);
					
					// A reload happens only for levels above 1 that have their own per-level save
					// file.
					if(iCurrentLevel > 1 && ES2.Exists("DTSQ_" + iCurrentLevel + ".txt"))
					{
						gDM.gameWasLoaded = true;
						// Records which source was loaded: 0 for reload, 2 for auto save, 1 for
						// user save.
						gDM.iGameWasLoaded = 0;
						if(es)
							es.LoadGame(0);
					}
				}
				// Last Stand User Save File
				else if(PlayerPrefsScript.gLoadType == DungeonLoadType.LoadAutoSave)
				{
					if(!bChallenge && ES2.Exists("sequentialSaveAuto.txt"))
					{
						// After an auto-save load the type becomes LoadGame, so the initial-save
						// branch below does not run for this level.
						PlayerPrefsScript.gLoadType = DungeonLoadType.LoadGame;
						gDM.gameWasLoaded = true;
						gDM.iGameWasLoaded = 2;
						
						Debug.Log("LOADING FROM Sequential Auto Save.TXT");
						if(es)
							es.LoadGame(1);
					}
					else if(bChallenge)
						es.LoadGame(4);
				}
				// Last Save User Save File
				else if(ES2.Exists("sequentialSaveUser.txt"))
				{
					PlayerPrefsScript.gLoadType = DungeonLoadType.LoadGame;
					gDM.gameWasLoaded = true;
					gDM.iGameWasLoaded = 1;
					
					Debug.Log("LOADING FROM Sequential User Save.TXT");
					smo = GameObject.Find("EasySave Master Object");
					if(smo)
					{
						es = smo.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
						es.LoadGame(2);
					}
				}
			}
			
			// Ghost data is loaded with the SaveMessage built above, only when acDungeon is set.
			if(acDungeon)
				acDungeon.LoadGhostsnStuff(saveMessage);
		}

		// Challenge dungeons never create an initial save or update the level progress prefs.
		if(!bChallenge)
		{
			Debug.Log("Checking if initial save... " + PlayerPrefsScript.gLoadType);
			if(PlayerPrefsScript.gLoadType == DungeonLoadType.Transition ||
				PlayerPrefsScript.gLoadType == DungeonLoadType.Initial)
		   	{
				Debug.LogWarning("Creating initial save data.");
				
				if(PlayerPrefsScript.gLoadType == DungeonLoadType.Transition)
				{
					Debug.Log("Transfer load");
					LoadBetweenLevelData();
				}
				else if(dungeonInventory)
				{
					ES2Reader reader;
			
					// Gold is read from the inventory-and-gold file when it exists; otherwise a
					// fresh start begins with 0 gold.
					if (ES2.Exists("IaG.txt"))
					{
						reader = null;
						reader = ES2Reader.Create("IaG.txt");
						dungeonInventory.gGoldAmount = reader.Read<int>("GoldAmount");
						reader.Dispose();
					}
					else
						dungeonInventory.gGoldAmount = 0;
				}
				
				// Only raises the value. With a stored 3 and current level 5 it becomes 5; with a
				// stored 7 it stays 7.
				var iLastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
				if(iLastLevelUnlocked < iCurrentLevel)
					PlayerPrefs.SetInt("LastLevelUnlocked", iCurrentLevel);
				
				Debug.LogWarning("Creating Initial Save!");
				// Storing this index makes bCorrectLoadedLevel true the next time this same level
				// loads.
				PlayerPrefs.SetInt("SaveLevel", iCurrentLevel);
				
				if(easySaveMasterObject)
				{
					ESMasterObject easySaveScript = easySaveMasterObject.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
					easySaveScript.SaveGame(saveSlot);
				}
			}
			
			// Keeps SaveLevel from going down: it is raised to the current level index but never
			// lowered here.
			if(iCurrentLevel > PlayerPrefs.GetInt("SaveLevel"))
				PlayerPrefs.SetInt("SaveLevel", iCurrentLevel);
		}
	}
	
	public virtual void Update()
	{
		// Picks a new track only when the source has stopped and its time is either within the
		// last second of the clip or still 0.
		if(gMusic && !gMusic.isPlaying)
		{
			if(gMusic.time > gMusic.clip.length -1 || gMusic.time == 0)
			{
				// Random.Range on ints excludes the upper bound, so the index falls in
				// 0..Length-1. Any nonzero gMusicIndex overrides it with track 0.
				var index = Random.Range(0, levelMusic.Length);
				
				if(gMusicIndex != 0)
					index = 0;
				
				Debug.Log("Playing new track: " + index);
				gMusic.clip = levelMusic[index];
				gMusic.time = 0;
				gMusic.Play();
			}
		}
    }
	
	/// <summary>
	/// Resizes all four per-tile arrays to width*height; width 20 and height 15 give 300 slots
	/// each. Any entries registered before the call are dropped.
	/// </summary>
	public virtual void AllocateArrays(int width, int height)
	{
		gDungeonWidth = width;
		gDungeonHeight = height;
		totalTiles = width * height;
		
		floorScripts = new TileInfo[totalTiles];
		wallScripts = new WallInfo[totalTiles];
		
		gFloorData = new int[totalTiles];
		gWallData = new int[totalTiles];
	}	
	
	/// <summary>
	/// Gets the DungeonMaster, has it gather its references, and gives it three per-tile save
	/// arrays of totalTiles entries for fog visibility, rewards and water level.
	/// </summary>
	public virtual void InitItems()
	{
		if(!bInitialized)
		{
			totalTiles = gDungeonWidth * gDungeonHeight;
			Debug.Log("TotalTiles: " + totalTiles);
			gDM = GetComponent(typeof(DungeonMaster)) as DungeonMaster;
			gDM.GetObjectReferences();
			
			gDM.gFogVisibilitySave = new bool[totalTiles];
			gDM.gRewardSave = new int[totalTiles];
			gDM.gWaterLevelSave = new bool[totalTiles];
			
			bInitialized = true;
		}
	}
	
	/// <summary>
	/// Gives every WallInfo under the layer, including inactive ones, a slot numbered in the order
	/// GetComponentsInChildren returns them. The wall is told its slot, and gHiddenWallIndexes
	/// stores its flattened tile index. Every Light under each wall is switched off.
	/// </summary>
	public virtual void CreateWallArray(Transform parentLayer)
	{
		var iIndex = 0;
		var walls = parentLayer.GetComponentsInChildren(typeof(WallInfo), true);
		
		var iLength = walls.Length;
		
		gDM.gHiddenWallsList = new bool[iLength];
		gDM.gHiddenWallIndexes = new int[iLength];
		
		foreach(WallInfo wall in walls)
		{
			Vector2 pos = wall.getPosition();
			
			// Row-major flattening: a wall at (3,2) in a 20-wide grid maps to 2*20+3 = 43.
			gDM.gHiddenWallIndexes[iIndex] = (int)(pos.y * gDungeonWidth + pos.x);
			wall.SetHiddenWallIndex(iIndex);
			
			// walls[iIndex] is the same component as wall, because iIndex advances once per loop
			// pass.
			var lights = walls[iIndex].GetComponentsInChildren(typeof(Light));
			foreach(Light light in lights)
			{
				GameObject lightGo = light.gameObject;
				lightGo.active = false;
			}
			
			++iIndex;
		}
	}

	/// <summary>
	/// Copies every DoorInfo under the layer, including inactive ones, into gDM.gHiddenDoorList in
	/// GetComponentsInChildren order.
	/// </summary>
	public virtual void CreateDoorArray(Transform parentLayer)
	{
		var iIndex = 0;
		var doors = parentLayer.GetComponentsInChildren(typeof(DoorInfo), true);
		
		var iLength = doors.Length;
		
		gDM.gHiddenDoorList = new DoorInfo[iLength];
		
		foreach(DoorInfo door in doors)
		{
			gDM.gHiddenDoorList[iIndex] = door;
			++iIndex;
		}
	}
	
	/// <summary>
	/// Makes two passes over the StaticInfo components, counting first and filling second, so
	/// gPillarList holds exactly the objects flagged bHideWhenBlocking.
	/// </summary>
	public virtual void CreatePillarArray(Transform parentLayer)
	{
		var iIndex = 0;
		var statics = parentLayer.GetComponentsInChildren(typeof(StaticInfo), true);
		var iLength = 0;
		
		foreach(StaticInfo obj in statics)
			if(obj.bHideWhenBlocking)
				++iLength;
		
		gDM.gPillarList = new StaticInfo[iLength];
		
		foreach(StaticInfo obj in statics)
			if(obj.bHideWhenBlocking)
			{
				gDM.gPillarList[iIndex] = obj;
				++iIndex;
			}
	}
		
	/// <summary>
	/// Walks only the direct children of the layer. Inactive children get their DungeonMaster
	/// reference and are then skipped, so they stay inactive, unpositioned and unregistered. Active
	/// children without ObjectInfo are logged and skipped. The rest get a position, have their
	/// slash trails hidden, and are registered by layer type.
	/// </summary>
	public virtual void linkObjects(Transform parentLayer)
    {
        foreach (Transform childTr in parentLayer)
        {
			ObjectInfo objInfo = childTr.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
			
			if(childTr.gameObject.activeSelf == false)
			{
				if(objInfo)
					objInfo.setDM(gDM, this);
				childTr.gameObject.SetActive(false);
				continue;
			}
			
			if(objInfo == null)
			{
				Debug.Log(childTr + " does not have objectInfo");
				continue;
			}
			
			objInfo.setDM(gDM, this);
			objInfo.setPosition(childTr.position);
			
			childTr.gameObject.SetActive(true);
			
			EntityInfo entInfo = childTr.GetComponent(typeof(EntityInfo)) as EntityInfo;
			if(entInfo)
			{
				foreach(TrailRenderer trail in entInfo.slashFX)
					trail.gameObject.active = false;
			}
			
			// Compares by reference, so this registration happens only when the Dynamic or Chests
			// layer transform itself is passed in. Entity takes precedence over door, and door
			// over secret door.
			if(parentLayer == levelLayer[2] && gDM)
			{
				EntityInfo entInfo2 = childTr.GetComponent(typeof(EntityInfo)) as EntityInfo;
				
				if(entInfo2)
					gDM.registerEntity(childTr);
				else
				{
					DoorInfo doorInfo = childTr.GetComponent(typeof(DoorInfo)) as DoorInfo;
					if(doorInfo)
						gDM.registerDoor(doorInfo);
					else
					{
						SecretDoorInfo secretDoorInfo = childTr.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
						if(secretDoorInfo)
							gDM.registerDoor(secretDoorInfo);
					}
				}
			}
			else if(parentLayer == levelLayer[4] && gDM)
			{
				ChestInfo chestInfo = childTr.GetComponent(typeof(ChestInfo)) as ChestInfo;
				if(chestInfo)
					gDM.registerChest(chestInfo);
				else
				{
					InteractiveStaticInfo interactInfo = childTr.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
					if(interactInfo)
						gDM.registerChest(interactInfo);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the tile at y*width+x; (4,2) in a 10-wide grid lands at 24. floorScripts must already
	/// be sized by AllocateArrays, and positions must lie inside the grid.
	/// </summary>
	public virtual void RegisterTile(TileInfo tileInfo, Vector2 tilePos)
    {
		var iNewIndex = (int)(tilePos.y * gDungeonWidth + tilePos.x);
		floorScripts[iNewIndex] = tileInfo;
	}
	
	/// <summary>
	/// Same row-major indexing as RegisterTile, applied to wallScripts.
	/// </summary>
	public virtual void RegisterWall(WallInfo wallInfo, Vector2 wallPos)
    {
		var iNewIndex = (int)(wallPos.y * gDungeonWidth + wallPos.x);
		wallScripts[iNewIndex] = wallInfo;
	}
	
	/// <summary>
	/// A tile can be selected when it holds an unlooted interactive static; interactive statics
	/// skip every other check. Otherwise it needs no blocker, no StaticInfo object and initial
	/// visibility (unless that check is ignored). Tiles without a tile object must also pass the
	/// pathing node check.
	/// </summary>
	public virtual bool positionSelectable(Transform testTile, bool bIgnoreInitiallyVisible)
    {
		if(testTile)
		{
			var tileInfo = testTile.GetComponent(typeof(TileInfo)) as TileInfo;
			if(tileInfo)
			{
				var goTile = tileInfo.gObject;
				var goBlocker = tileInfo.gBlocker;
				
				// If this is a chest, there is no blocker
				if(goTile && (goTile.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo))
				{
					// Once an interactive static has been looted, its tile can no longer be
					// selected.
					var tileStaticInfo = goTile.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
					if (tileStaticInfo.IsLooted())
						return false;

					return true;
				}
				
				// If this is a pit, or is invisible, or isn't initially visible, then it's blocked
				if(goBlocker || (goTile && (goTile.GetComponent(typeof(StaticInfo)) as StaticInfo)) || !bIgnoreInitiallyVisible && !tileInfo.gInitiallyVisible)
					return false;
				
				// Checks for a pathing node at the tile's x and z, with y set to 0 and 4 passed as
				// the second argument.
				if(!tileInfo.GetTileObject())
					if(!((gDM.CheckNodeAtPosition(new Vector3(testTile.position.x, 0, testTile.position.z), 4)) ))
						return false;
				
				return true;
			}
		}
		// else tile
		return false;
	}
	
	/// <summary>
	/// Rejects every position when the data arrays are shorter than totalTiles. Otherwise x is
	/// bounded by height and y by width, and the cell index is x*width+y; with width 10, (2,3)
	/// gives 23. The cell is viewable when it has a floor script, a wall script or a positive
	/// gWallData value.
	/// </summary>
	public virtual bool positionViewable(Vector2 testPosition)
    {
		var iRoundedX = testPosition.x;
		var iRoundedY = testPosition.y;

		if(gWallData == null || gWallData.Length < totalTiles || gFloorData == null || gFloorData.Length < totalTiles)
		{
			Debug.LogError("Data does not match dungeon size.  Please reimport data and restart.");
			return false;
		}
		else if(iRoundedX < 0 || iRoundedY < 0 || iRoundedY > gDungeonWidth - 1 || iRoundedX > gDungeonHeight - 1)
			return false;
		else if(floorScripts[(int)(iRoundedX * gDungeonWidth + iRoundedY)] == null)
		{
			if(wallScripts[(int)(iRoundedX * gDungeonWidth + iRoundedY)] == null && gWallData[(int)(iRoundedX * gDungeonWidth + iRoundedY)] <= 0)
				return false;
			else // wallInfo
				return true;
		}
		else // TileInfo
			return true;
	}
	
	public virtual void PlayMusic(int index)
	{
		// Asking for the track already recorded in gMusicIndex does nothing.
		if(gMusicIndex == index)
			return;
		
		Debug.Log("is anything even calling this?");
		var camera = transform.Find("Camera").camera;
		
		if(index >= 0 && index < levelMusic.Length && camera)
		{
			if (gMusic && gMusic.isPlaying)
		  		gMusic.Stop();
			
			// A new "BG Music" source is created and parented to the dungeon's Camera child. The
			// previous source is only stopped, and gMusic now points to the new one.
			GameObject musicGo = new GameObject("BG Music", typeof(AudioSource));
			musicGo.transform.position = camera.transform.position;
			musicGo.transform.rotation = camera.transform.rotation;
			gMusic = musicGo.GetComponent(typeof(AudioSource)) as AudioSource;
			if(gMusic)
		  	{
				gMusic.clip = levelMusic[index];
		  		gMusic.Play();
				gMusicIndex = index;
				gMusic.transform.parent = camera.transform;
				gMusic.name = "BG Music";
			}
		}
	}
	
	public virtual void OnApplicationFocus(bool focusStatus)
	{
		// Only on BlackBerry: music pauses when focus is lost and resumes on regaining focus if it
		// is not already playing.
		if(Application.platform == RuntimePlatform.BlackBerryPlayer && gMusic)
		{
			if(!focusStatus)
				gMusic.Pause();
			else if(!gMusic.isPlaying)
				gMusic.Play();
		}
	}
	
	public virtual WallInfo GetWallInfo(Vector2 wallPos)				// index by [y][x]
	{
		// Positions outside the grid return null instead of indexing; inside it the lookup is
		// row-major, y*width+x.
		if(wallPos.y < 0 || wallPos.y >= gDungeonHeight)
			return null;
		if(wallPos.x < 0 || wallPos.x >= gDungeonWidth)
			return null;
		
		return wallScripts[(int)(wallPos.y * gDungeonWidth + wallPos.x)];
	}
	
	public virtual WallInfo GetWallInfo1D(int wallPos)
	{
		// Only the upper bound is checked, so callers must pass a non-negative flat index.
		if(wallPos < totalTiles)
			return wallScripts[wallPos];
		else
			return null;
	}

	public virtual TileInfo GetTileInfo(Vector2 tilePos)
	{
		// Uses the same x-major scheme as positionViewable: x is bounded by height, y by width,
		// and the index is x*width+y.
		if(tilePos.x < 0 || tilePos.x >= gDungeonHeight)
			return null;
		if(tilePos.y < 0 || tilePos.y >= gDungeonWidth)
			return null;
		// Only logs when the index would overrun floorScripts; the lookup on the next line still
		// runs.
		if(tilePos.x * gDungeonWidth + tilePos.y >= floorScripts.Length)
			Debug.Log("HOLY POOPNICKELS, WHAT HAPPENED?!");
		
		return floorScripts[(int)(tilePos.x * gDungeonWidth + tilePos.y)];
	}
	
	// ON TRANSITION TO NEW LEVEL
	public virtual void SaveBetweenLevelData()
	{
		// Nothing is written unless the EasySave master object exists.
		var easySaveMaster = GameObject.Find("EasySave Master Object");
		ESMasterObject es = null;
		if (easySaveMaster)
			es = easySaveMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
		else
		{
			Debug.LogWarning("No Save Object!");
			return;
		}
		
		// Records the level being left and sets the Transition load type, which makes the next
		// level's LoadEasySaveGame call LoadBetweenLevelData.
		PlayerPrefs.SetInt("TransitionLevel", Application.loadedLevel);
		PlayerPrefsScript.SetLoadType(DungeonLoadType.Transition);
		
		PlayerInfo playerInfo = null;
		// Includes inactive players. Each player's weapon ID, armor ID and XP are stored, in that
		// order, as an int array under the key entityName + "_Info".
		Component[] playerInfos = gameObject.GetComponentsInChildren(typeof(PlayerInfo), true);
		var bSavedDefaultClass = false; // Hardcode in default player start in case of some bug.
		int[] playerEntInfoIArray = null;
		string playerPrefString = null;
		
		foreach(Component player in playerInfos)
		{
			playerInfo = player as PlayerInfo;
			if(playerInfo)
			{
				EntityInfo entity = playerInfo.GetComponent(typeof(EntityInfo)) as EntityInfo;
				playerPrefString = entity.stats.entityName + "_Info";
				if (playerPrefString == "Failston_Info")
					bSavedDefaultClass = true;
				
				var weaponIndex = playerInfo.gEquippedWeaponID;
				var armorIndex = playerInfo.gEquippedArmorID;
				var XP = playerInfo.gCurrentXP;
				playerEntInfoIArray = new int[] {weaponIndex,armorIndex,XP};
				PlayerPrefsX.SetIntArray(playerPrefString, playerEntInfoIArray);
			}
		}
		
		// Hardcoded Fail-safe for our bug.
		if (!bSavedDefaultClass)
		{
			// When no player with this name was found, a fixed three-value entry is written under
			// the same key pattern.
			playerEntInfoIArray = new int[] {33,38,339};
			playerPrefString = "Failston_Info";
			PlayerPrefsX.SetIntArray(playerPrefString, playerEntInfoIArray);
		}
		
		GameObject inventoryObject = GameObject.Find("Inventory") as GameObject;
		DungeonInventory dungeonInventory; 
		
		if(inventoryObject)
		{
			dungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
			if(dungeonInventory)
			{
				UnityScript.Lang.Array newIDList = new UnityScript.Lang.Array((IEnumerable)dungeonInventory.gInventoryIDList);
				UnityScript.Lang.Array newCountList = new UnityScript.Lang.Array((IEnumerable)dungeonInventory.gInventoryCountList);
				DungeonItem item;
				
				// Walks backwards so that RemoveAt does not shift entries not yet visited. With
				// key items at 1 and 3 out of 5, index 3 goes first, then 1. Both lists lose the
				// same index and stay parallel.
				for(var i = newIDList.length - 1; i >= 0; --i)
				{
					item = dungeonInventory.GetItemByID(dungeonInventory.gInventoryIDList[i]);
					
					if(item.itemType == ItemTypes.Key)
					{
						newIDList.RemoveAt(i);
						newCountList.RemoveAt(i);
					}
				}
				
				dungeonInventory.gInventoryIDList = newIDList.ToBuiltin(typeof(int)) as int[];
				dungeonInventory.gInventoryCountList = newCountList.ToBuiltin(typeof(int)) as int[];

				// The pruned lists are saved to slot 0, so key items are not carried into the next
				// level.
				es.SaveInventoryAndGold(0);
			}
		}
	}
	
	public virtual void LoadBetweenLevelData()
	{
		var easySaveMaster = GameObject.Find("EasySave Master Object");
		ESMasterObject es = null;
		if (easySaveMaster)
			es = easySaveMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;

		var transitionLevel = PlayerPrefs.GetInt("TransitionLevel");
		Debug.Log("Current: " + Application.loadedLevel + ", Loaded: " + transitionLevel);
		
		PlayerInfo playerInfo = null;
		// Without the includeInactive argument only active players are restored; a player with no
		// stored key keeps its current equipment and XP.
		Component[] playerInfos = gameObject.GetComponentsInChildren(typeof(PlayerInfo));
		
		foreach(Component player in playerInfos)
		{
			playerInfo = player as PlayerInfo;
			if(playerInfo)
			{
				EntityInfo entity = playerInfo.GetComponent(typeof(EntityInfo)) as EntityInfo;
				var playerPrefString = entity.stats.entityName + "_Info";
				
				if(PlayerPrefs.HasKey(playerPrefString))
				{
					int[] playerEntInfoIArray = PlayerPrefsX.GetIntArray(playerPrefString);
					playerInfo.gEquippedWeaponID = playerEntInfoIArray[0];
					playerInfo.gEquippedArmorID = playerEntInfoIArray[1];
					playerInfo.gCurrentXP = playerEntInfoIArray[2];
				}
			}
		}
		
		GameObject inventoryObject = GameObject.Find("Inventory") as GameObject;
		DungeonInventory dungeonInventory; 
		
		if(inventoryObject)
		{
			dungeonInventory = inventoryObject.GetComponent(typeof(DungeonInventory)) as DungeonInventory;
			if(dungeonInventory)
			{
				// Inventory and gold come back from slot 0, which SaveBetweenLevelData wrote.
				es.LoadInventoryAndGold(0);
			}
		}
	}
	
	public virtual void SpawnGoldRewardsFromSave()
	{
		// Every listed tile gets the same 10 gold.
		var goldAmount = 10;
		string rewardString = null;
		GameObject go = null;
		TileInfo tileInfo = null;
		
		for(var i=0; i<sSpawnedRewards.length; ++i)
		{
			Debug.Log("Spawning reward at: " + sSpawnedRewards[i]);
			// Each entry is used as a GameObject name. Gold is spawned through gDM only when the
			// object found has a TileInfo.
			go = GameObject.Find((string)sSpawnedRewards[i]);
			tileInfo = go.GetComponent(typeof(TileInfo)) as TileInfo;
			
			if(tileInfo)
				gDM.SpawnGoldAtTile(tileInfo, goldAmount);
		}
	}
}
