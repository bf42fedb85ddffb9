// The scenes and resources the game loads, built as the scene files would hold them: the main menu (build index 0),
// a small dungeon level "01 Level 1-1" (1) and the loader (the last index). Tests reuse these builders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	public const int MainMenu = 0;
	public const int Level = 1;
	public const int Loader = 2;
	public const string MainMenuName = "00 Main Menu";
	public const string LevelName = "01 Level 1-1";

	/// <summary>Registers the three scenes and the resources; call after EngineHost.Reset().</summary>
	public static void RegisterAll()
	{
		EngineHost.RegisterScene(MainMenu, MainMenuName, () => BuildMainMenu());
		EngineHost.RegisterScene(Level, LevelName, () => BuildLevel());
		EngineHost.RegisterScene(Loader, "Loading", () => BuildLoader());
		RegisterResources();
	}

	//==================================================================================================
	// Resources
	/// <summary>The prefabs the code loads with Resources.Load.</summary>
	public static void RegisterResources()
	{
		EngineHost.RegisterResource("PathTiles", () => MakePathTiles());
		EngineHost.RegisterResource("uGUI Text Message", () =>
		{
			GameObject go = new GameObject("uGUI Text Message");
			Host.Add<RectTransform>(go);
			Host.Add<Text>(go);
			return go;
		});
		EngineHost.RegisterResource("Steam Manager", () => new GameObject("Steam Manager", typeof(SteamManager)));
		EngineHost.RegisterResource("Prime31", () => new GameObject("Prime31"));
		EngineHost.RegisterResource("EZ GUI uGui Dummy", () => new GameObject("EZ GUI uGui Dummy"));
	}

	/// <summary>The "PathTiles" prefab: a PathTiles with its eleven breadcrumb and range tiles (start, straight, corner, ...).</summary>
	public static GameObject MakePathTiles()
	{
		string[] names = { "Standalone", "Start", "Straight", "Corner", "CornerFlip", "End", "Move", "Enemy", "Friendly", "Trap", "StandaloneAttacked" };
		GameObject go = new GameObject("PathTiles");
		PathTiles pt = Host.Add<PathTiles>(go);
		pt.PathTile = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			pt.PathTile[i] = EngineHost.Asset(() => new GameObject("PathTile " + names[i], typeof(MeshRenderer)));
		return go;
	}

	//==================================================================================================
	// Objects every scene has
	/// <summary>Roots shared by the scenes: localization, prefs, music, analytics, saves, steam/EZ GUI initializer.</summary>
	public static List<GameObject> BuildCommon()
	{
		List<GameObject> roots = new List<GameObject>();
		roots.Add(Host.Root("Localization", typeof(DMLocalization)));
		roots.Add(Host.Root("Initialize", typeof(InitializeDungeonScript)));
		roots.Add(Host.Root("PlayerPrefs", typeof(PlayerPrefsScript)));
		roots.Add(Host.Root("BG Music", typeof(AudioSource)));
		roots.Add(Host.Root("Analytics Object", typeof(UnityAnalyticsLogger)));
		roots.Add(Host.Root("EasySave Master Object", typeof(ESMasterObject)));
		return roots;
	}

	/// <summary>
	/// The "uGUI" root: uGUIComponents and the canvases the scripts find by path, every other widget it references
	/// made by reflection; the "UIInputHandler" with DungeonInput and its menus, and the "UIStoreHandler" with StoreHandler
	/// under it. <paramref name="level"/> adds what only a level's uGUI holds: the overhead canvas and the combat banner.
	/// </summary>
	public static GameObject BuildUGui(bool level)
	{
		GameObject ui = Host.Root("uGUI", typeof(uGUIComponents), typeof(Animation));
		uGUIComponents c = ui.GetComponent<uGUIComponents>();
		Host.Anim(ui, Host.Clip("MainMenu GUI BringIn", 1f));

		// canvases found by path
		GameObject hud = Host.Path(ui, "HUD Canvas");
		Host.Add<RectTransform>(hud);
		Animator hudAnimator = Host.Get<Animator>(hud);
		Host.Path(ui, "HUD Canvas/Confirm Drink Potion Panel");
		Host.Add<RectTransform>(Host.Path(ui, "HUD Canvas/Player Stats/MessageText"));
		Host.At<Text>(ui, "HUD Canvas/Ability Wheel/Active Ability Text");
		Host.At<Text>(ui, "HUD Canvas/Ability Wheel/Active Ability Text/Active Ability Title");
		Host.At<GridLayoutGroup>(ui, "HUD Canvas/Ability Wheel/Abilities Toggle Group/Container");
		GameObject inv = Host.Path(ui, "Inventory Canvas");
		Host.Add<RectTransform>(inv);
		Animator invAnimator = Host.At<Animator>(ui, "Inventory Canvas/Inventory Bg");
		GameObject guiCanvas = Host.Path(ui, "GUI Canvas");
		Host.Get<Animator>(guiCanvas);
		Animator pause = Host.At<Animator>(ui, "GUI Canvas/Pause Menu");
		pause.gameObject.SetActive(false);
		Animator store = Host.At<Animator>(ui, "GUI Canvas/Store");
		Animator help = Host.At<Animator>(ui, "GUI Canvas/Help Menu");
		Slider music = Host.At<Slider>(ui, "GUI Canvas/Menu/Options Menu/Music Slider");
		Slider sfx = Host.At<Slider>(ui, "GUI Canvas/Menu/Options Menu/SFX Slider");
		c.guMainHUD = hud.GetComponent<RectTransform>();
		c.guMainHUDAnimator = hudAnimator;
		c.guPauseMenuObject = pause.gameObject;
		c.guPauseMenuAnimator = pause;
		c.guStoreGameObject = store.gameObject;
		c.guStoreMenuAnimator = store;
		c.guHelpGameObject = help.gameObject;
		c.guHelpMenuAnimator = help;
		c.guCharCardAnimator = invAnimator;
		c.guInventoryHUD = inv.GetComponent<RectTransform>();
		c.musicSlider = music;
		c.sfxSlider = sfx;

		if (level)
		{
			GameObject overhead = Host.Path(ui, "Overhead Canvas");
			OverheadTextManager otm = Host.Get<OverheadTextManager>(overhead);
			otm.textPrefabUgui = EngineHost.Asset(() => MakeOverheadText());
			UguiHealthBarManager hbm = Host.Get<UguiHealthBarManager>(overhead);
			hbm.uGuiHealthBar = EngineHost.Asset(() => new GameObject("uGUI Health Bar", typeof(RectTransform), typeof(Slider)));
			hbm.uGuiOverheadText = otm.textPrefabUgui;

			// the chapter-intro / combat banner
			GameObject banner = Host.Path(ui, "Combat OnOff");
			Host.Add<Animator>(banner);
			Host.Add<AudioSource>(banner);
			Host.At<Text>(banner, "MainText");
			Host.At<Text>(banner, "SubText");
			Host.Path(banner, "Full Screen Fade");
			Host.Add<CombatOnOffScript>(banner);
			c.guCombatOnOff = banner;
		}

		// the store: its list and the store view's gold and scrollbar
		GameObject storeGo = Host.Path(ui, "UIStoreHandler");
		StoreHandler storeHandler = Host.Add<StoreHandler>(storeGo);
		storeHandler.uGC = c;
		c.guStoreHandler = storeHandler;
		Host.At<Text>(store.gameObject, "Store View/Background 2nd Layer/Gold Amount");
		Host.At<Scrollbar>(store.gameObject, "Store View/Scrollbar");
		storeHandler.uGuiStoreList = Host.At<GridLayoutGroup>(store.gameObject, "Store View/List");
		Host.FillWidgets(storeHandler, Host.Path(store.gameObject, "Store Widgets").transform);

		// the two event systems
		c.defaultEventSystem = Host.Path(ui, "EventSystem");
		Host.Add<EventSystem>(c.defaultEventSystem);
		c.joystickEventSystem = Host.Path(ui, "EventSystem Joystick");
		Host.Add<EventSystem>(c.joystickEventSystem);
		c.joystickEventSystem.SetActive(false);

		// every other widget
		Host.FillWidgets(c, Host.Path(ui, "Widgets").transform);

		// the input handler and its menus
		GameObject handler = Host.Path(ui, "UIInputHandler");
		DungeonInput input = Host.Add<DungeonInput>(handler);
		GameObject menus = Host.Path(guiCanvas, "Menu");
		GameObject load = Host.Path(menus, "Confirm Which To Load");
		Host.At<Text>(load, "Auto Save/Text");
		Host.At<Text>(load, "User Save/Text");
		input.confirmWhichToLoadMenu = load;
		input.confirmClearMenu = Host.Path(menus, "Confirm Clear");
		input.newGameLoadGameMenu = Host.Path(menus, "New Game Load Game");
		input.difficultyMenu = Host.Path(menus, "Difficulty");
		foreach (GameObject m in new[] { load, input.confirmClearMenu, input.difficultyMenu }) m.SetActive(false);
		// bgMusic is looked up by the script; the prefs script is the "PlayerPrefs" object's
		Host.FillWidgets(input, Host.Path(menus, "Input Widgets").transform, "bgMusic", "playerPrefsScript");
		return ui;
	}

	/// <summary>The overhead text prefab: OverheadTextUgui, a Text, and its clips (each ends by DestroyText).</summary>
	public static GameObject MakeOverheadText()
	{
		GameObject go = new GameObject("uGUI Overhead Text");
		Host.Add<RectTransform>(go);
		Host.Add<Text>(go);
		Host.Anim(go, Host.Clip("OverheadTextNumber", 1f, "DestroyText", 1f), Host.Clip("OverheadTextBlock", 1.5f, "DestroyText", 1.5f));
		Host.Add<OverheadTextUgui>(go);
		return go;
	}

	//==================================================================================================
	// Scene 0: the main menu
	/// <summary>The main menu: MainMenuDriver2 with the camera, uGUI menus, store handler and the save-dependent buttons.</summary>
	public static void BuildMainMenu()
	{
		List<GameObject> roots = BuildCommon();
		GameObject cam = Host.Root("Main Camera", typeof(Camera), typeof(Vignetting));
		cam.tag = "MainCamera";
		Host.Anim(cam, Host.Clip("MainMenu Initial Flyby B", 4f), Host.Clip("MainMenu Float B", 4f), Host.Clip("MainMenu Float C", 4f));
		roots.Add(cam);

		GameObject ui = BuildUGui(false);
		uGUIComponents c = ui.GetComponent<uGUIComponents>();
		GameObject menus = ui.transform.Find("GUI Canvas/Menu").gameObject;
		// the main menu buttons whose visibility depends on the save
		GameObject cont = Host.Path(menus, "Main/Continue Button");
		Host.Add<Button>(cont);
		Host.Add<LoadLevelCheck>(cont);
		GameObject select = Host.Path(menus, "Main/Select Level Button");
		Host.Add<Button>(select);
		Host.Add<SelectLevelCheck>(select);
		GameObject levelImage = Host.Path(menus, "Confirm Which To Load/Level Panel");
		Host.At<Image>(levelImage, "Level Image");
		Host.Add<MMPlaceLevelImage>(levelImage);
		roots.Add(ui);

		GameObject driverGo = Host.Root("Main Menu", typeof(MainMenuDriver2));
		MainMenuDriver2 driver = driverGo.GetComponent<MainMenuDriver2>();
		driver.camAnim = cam.GetComponent<Animation>();
		driver.guiCanvasAnimator = ui.transform.Find("GUI Canvas").GetComponent<Animator>();
		driver.continueButton = cont;
		driver.storeHandler = c.guStoreHandler;
		roots.Add(driverGo);

		Host.Activate(roots.ToArray());
	}

	//==================================================================================================
	// The loader (last build index)
	/// <summary>The loader scene: LoadNextLevelScript with the input handler and prefs it looks up.</summary>
	public static void BuildLoader()
	{
		List<GameObject> roots = BuildCommon();
		GameObject handler = Host.Root("UIInputHandler", typeof(DungeonInput));
		roots.Add(handler);
		GameObject loaderGo = Host.Root("Loader", typeof(LoadNextLevelScript));
		LoadNextLevelScript loader = loaderGo.GetComponent<LoadNextLevelScript>();
		loader.loadingSlider = Host.At<Slider>(loaderGo, "Loading Slider");
		loader.loadingPercentageText = Host.At<Text>(loaderGo, "Loading Percentage");
		roots.Add(loaderGo);
		Host.Activate(roots.ToArray());
	}

	//==================================================================================================
	// Scene 1: the dungeon level
	/// <summary>What the last built level holds, for the program and the tests.</summary>
	public class LevelParts
	{
		public GameObject dungeonObject;
		public Dungeon dungeon;
		public DungeonMaster dm;
		public DungeonGUI gui;
		public GameObject uGUI;
		public DungeonInput input;
		public DungeonInventory inventory;
		public ESMasterObject saves;
		public TileInfo[,] tiles;
		public List<WallInfo> walls = new List<WallInfo>();
		public EntityInfo[] heroes;
		public EntityInfo enemy;
		public ChestInfo chest;
		public DoorInfo door;
	}

	public static LevelParts Last;

	// the room: rows 1..4, columns 1..5 of a 6 x 6 grid, walled around; the door sits in the east wall (row 2, column 5)
	public static int Size = 6;	// the last built level's; a test's level may be larger
	public static readonly (int row, int col) HeroA = (1, 1), HeroB = (2, 1), Enemy = (1, 3), Chest = (4, 4), Door = (2, 5);

	/// <summary>World position of grid cell (row, col): x = 10·col, z = −10·row.</summary>
	public static Vector3 Cell(int row, int col) { return new Vector3(10 * col, 0, -10 * row); }

	/// <summary>
	/// The level "01 Level 1-1": a "Dungeon" (Dungeon, DungeonMaster, DungeonGUI, EventSequenceController, ESDungeonSaver,
	/// DungeonBuilder, AstarPath, FPSCounter) with its layers, a walled room, two heroes, one enemy, a chest and a door;
	/// "uGUI", "Inventory" and the common objects. A boss level gives its Dungeon and DungeonMaster subclasses, its size
	/// and the objects it adds before the scene wakes.
	/// </summary>
	public static LevelParts BuildLevel(Type dungeonType = null, Type masterType = null, int size = 6, Action<LevelParts> extra = null)
	{
		Size = size;
		LevelParts p = new LevelParts();
		Last = p;
		List<GameObject> roots = BuildCommon();
		GameObject ui = BuildUGui(true);
		p.uGUI = ui;
		p.input = ui.GetComponentInChildren<DungeonInput>(true);
		roots.Add(ui);

		GameObject invGo = Host.Root("Inventory", typeof(DungeonInventory));
		p.inventory = invGo.GetComponent<DungeonInventory>();
		// the heroes' starting gear (no bonus, so the store lists none of it)
		p.inventory.gLootTable = new[] {
			Item(1, "Short Sword", ItemTypes.Weapon, ItemUsers.Pater), Item(2, "Leather Vest", ItemTypes.Armor, ItemUsers.Pater),
			Item(3, "Hand Axe", ItemTypes.Weapon, ItemUsers.Winfred), Item(4, "Hide Vest", ItemTypes.Armor, ItemUsers.Winfred) };
		roots.Add(invGo);

		GameObject d = Host.Root("Dungeon", dungeonType ?? typeof(Dungeon), masterType ?? typeof(DungeonMaster), typeof(DungeonGUI), typeof(EventSequenceController),
			typeof(ESDungeonSaver), typeof(DungeonBuilder), typeof(AstarPath), typeof(FPSCounter), typeof(AudioSource));
		p.dungeonObject = d;
		p.dungeon = d.GetComponent<Dungeon>();
		p.dm = d.GetComponent<DungeonMaster>();
		p.gui = d.GetComponent<DungeonGUI>();
		p.dungeon.rewardObject = EngineHost.Asset(() => new GameObject("Gold", typeof(DungeonReward)));	// the gold a kill may drop
		d.GetComponent<FPSCounter>().enabled = false;
		DungeonBuilder builder = d.GetComponent<DungeonBuilder>();
		builder.gLevelID = LevelName;
		builder.gDungeonWidth = Size;
		builder.gDungeonHeight = Size;
		p.dm.chapterIntroMainID = -1;

		// layers
		Transform floor = Host.Path(d, "Floor").transform;
		Host.Path(d, "Static");
		Transform dynamic = Host.Path(d, "Dynamic").transform;
		Transform wallsLayer = Host.Path(d, "Walls").transform;
		Transform chests = Host.Path(d, "Chests").transform;
		Host.Path(d, "Traps");
		Host.Path(d, "Triggers");
		Host.Path(d, "Path");
		Host.Path(d, "TileCache");
		Host.Path(d, "Indicator");
		Host.Path(d, "AreaOfEffect");
		Host.Path(d, "CameraTarget").transform.position = Cell(2, 2);
		GameObject cursor = Host.Path(d, "Cursor");
		Host.Add<CursorInfo>(cursor);
		GameObject camGo = Host.Path(d, "Camera");
		camGo.tag = "MainCamera";
		Host.Add<Camera>(camGo);
		Host.Add<DungeonCamera>(camGo);
		Host.Add<Vignetting>(camGo);
		Host.Add<ColorCorrectionCurves>(camGo);
		camGo.transform.position = Cell(2, 2) + new Vector3(0, 20, -15);

		// the grid
		p.dungeon.AllocateArrays(Size, Size);
		p.tiles = new TileInfo[Size, Size];
		for (int row = 0; row < Size; row++)
			for (int col = 0; col < Size; col++)
			{
				if (!IsFloor(row, col))
				{
					GameObject w = Host.Obj("Wall " + row + "," + col, wallsLayer, typeof(WallInfo), typeof(BoxCollider));
					Host.Obj("Wall", w.transform, typeof(MeshRenderer));
					w.transform.position = Cell(row, col);
					WallInfo wi = w.GetComponent<WallInfo>();
					wi.setDM(p.dm, p.dungeon);
					wi.setPosition(new Vector2(row, col));
					p.dungeon.RegisterWall(wi, new Vector2(col, row));
					p.dungeon.gWallData[row * Size + col] = 1;
					p.walls.Add(wi);
				}
				else
				{
					GameObject t = Host.Obj("Tile " + row + "," + col, floor, typeof(TileInfo), typeof(MeshRenderer), typeof(BoxCollider));
					t.transform.position = Cell(row, col);
					TileInfo ti = t.GetComponent<TileInfo>();
					ti.setDM(p.dm, p.dungeon);
					ti.setPosition(new Vector2(row, col));
					p.dungeon.RegisterTile(ti, new Vector2(col, row));
					p.dungeon.gFloorData[row * Size + col] = 1;
					p.tiles[row, col] = ti;
				}
			}

		// path-finding grids 0 (walking enemies), 1 (party), 2 (water/other), 3 (flying), one node per tile
		AstarPath astar = d.GetComponent<AstarPath>();
		SetupGrids(astar, 4);

		// units
		EntityInfo a = Unit("Payter", dynamic, HeroA, false, 2, 5);		// the warrior: Slash
		EntityInfo b = Unit("Failston", dynamic, HeroB, false, 3, 15);	// the dwarf: Chop
		Equip(a, 1, 2);
		Equip(b, 3, 4);
		p.heroes = new[] { a, b };
		p.enemy = Unit("Skeleton", dynamic, Enemy, true, 29, 10);		// Bone Claw

		// the chest and the door
		GameObject chestGo = Host.Obj("Chest", chests, typeof(ChestInfo), typeof(AudioSource), typeof(BoxCollider));
		chestGo.transform.position = Cell(Chest.row, Chest.col);
		Host.Anim(chestGo, Host.Clip("Idle", 1f), Host.Clip("OpenE", 1f, "PlayOpenSound", 0.1f, "GDMLootChest", 0.9f));
		p.chest = chestGo.GetComponent<ChestInfo>();
		p.chest.objectName = "Chest";
		p.chest.goldAmount = 25;

		GameObject doorGo = Host.Obj("Door", dynamic, typeof(DoorInfo), typeof(AudioSource), typeof(BoxCollider));
		doorGo.transform.position = Cell(Door.row, Door.col);
		GameObject doorLeaf = Host.Obj("Door", doorGo.transform, typeof(MeshRenderer));
		Host.Anim(doorLeaf, Host.Clip("Door Open", 1f), Host.Clip("Door Close", 1f));
		p.door = doorGo.GetComponent<DoorInfo>();
		p.door.objectName = "Door";
		roots.Add(d);

		// the save master's inspector lists
		ESMasterObject es = roots.Find(r => r.name == "EasySave Master Object").GetComponent<ESMasterObject>();
		p.saves = es;
		es.playerObjects = new[] { a.gameObject, b.gameObject };
		es.enemyObjects = new[] { p.enemy.gameObject };
		es.chestObjects = new[] { chestGo };
		es.doorObjects = new[] { doorGo };
		es.dungeonObject = d;
		es.inventoryObject = invGo;
		if (extra != null) extra(p);	// what a test's level adds

		Host.Activate(roots.ToArray());
		return p;
	}

	/// <summary>An inventory item as the loot table holds it.</summary>
	public static DungeonItem Item(int id, string name, ItemTypes type, ItemUsers user)
	{
		DungeonItem item = new DungeonItem();
		Host.Serialized(item);
		item.itemID = id;
		item.itemName = name;
		item.itemType = type;
		item.itemUser = user;
		item.itemCount = 1;
		item.statusEffect.statusType = statusEffects.NONE;
		return item;
	}

	/// <summary>The gear a hero starts the level with (PlayerInfo equips it by ID in Start).</summary>
	public static void Equip(EntityInfo hero, int weaponID, int armorID)
	{
		PlayerInfo pi = hero.GetComponent<PlayerInfo>();
		pi.gEquippedWeaponID = weaponID;
		pi.gEquippedArmorID = armorID;
	}

	/// <summary>Sets up <paramref name="count"/> A* grids over the level, one node per tile (10 units), and scans them.</summary>
	public static void SetupGrids(AstarPath astar, int count)
	{
		// node (x, z) covers the tile at column x, row Size-1-z: its centre is the tile's centre
		astar.grids = new AstarClasses.Grid[count];
		for (int i = 0; i < count; i++)
		{
			AstarClasses.Grid g = new AstarClasses.Grid();
			g.width = Size;
			g.depth = Size;
			g.nodeSize = 10f;
			g.offset = new Vector3(-5, 0, -10 * Size + 5);
			g.isWalkable = pos => IsFloor(Mathf.RoundToInt(-pos.z / 10), Mathf.RoundToInt(pos.x / 10));
			astar.grids[i] = g;
		}
	}

	/// <summary>Whether (row, col) of the level is a floor tile (the room and the door's tile), not a wall.</summary>
	public static bool IsFloor(int row, int col)
	{
		bool border = row <= 0 || col <= 0 || row >= Size - 1 || col >= Size - 1;
		return !border || (row == Door.row && col == Door.col);
	}

	/// <summary>
	/// A unit on the dynamic layer at (row, col): EntityInfo (+ PlayerInfo or EnemyBehavior), Seeker, the "Collider" and
	/// health-bar children, and the clips the code plays, the attack clip carrying FinalizeAttack as the asset does.
	/// </summary>
	public static EntityInfo Unit(string name, Transform layer, (int row, int col) at, bool enemy, int portrait, int attackNameID, Type info = null, Type behavior = null)
	{
		GameObject go = Host.Obj(name, layer);
		go.transform.position = Cell(at.row, at.col);
		Host.Add<AudioSource>(go);
		Host.Anim(go,
			Host.Loop(Host.Clip("Idle01", 2f)),
			Host.Clip("Idle02", 2f),
			Host.Loop(Host.Clip("Walk", 1f, "PlayWalkSound", 0.2f)),
			Host.Clip("Attack", 1f, "PlayAttackSound", 0.3f, "FinalizeAttack", 0.5f),
			Host.Clip("Got Hit", 0.5f, "PlayGotHitSound", 0f),
			Host.Clip("Defend", 0.5f),
			Host.Clip("Die", 1.5f),
			Host.Clip("Celebrate", 1.5f));
		GameObject col = Host.Obj("Collider", go.transform, typeof(BoxCollider));
		Host.Obj("Health Bar", go.transform, typeof(HealthBarScript));
		Host.Obj("ShadowBlob", go.transform, typeof(MeshRenderer));

		EntityInfo e = (EntityInfo)Host.Add(go, info ?? typeof(EntityInfo));
		e.IsEnemy = enemy;
		e.objectName = name;
		e.stats.entityName = name;
		e.stats.entityNameID = -1;
		e.stats.portraitIndex = portrait;
		e.stats.healthMax = enemy ? 12 : 20;
		e.curHealth = e.stats.healthMax;
		e.stats.movement = enemy ? 4 : 5;
		e.stats.strength = enemy ? 2 : 3;
		e.stats.defense = 1;
		e.XPValue = 10;
		attackStats melee = new attackStats();
		Host.Serialized(melee);
		melee.attackName = name + " melee";
		melee.attackNameID = attackNameID;
		melee.attackRangeMin = 1;
		melee.attackRangeMax = 1;
		melee.attackAccuracy = 90;
		melee.damageMin = 2;
		melee.damageMax = 4;
		melee.attackChance = 100;
		melee.enabled = true;
		melee.attackShape = AttackShapes.Single;
		melee.statusEffect.statusType = statusEffects.NONE;
		melee.attackAnim = go.GetComponent<Animation>()["Attack"].clip;
		e.attacks = new[] { melee };
		e.sounds.attackSound = new AudioClip[1];

		if (enemy)
		{
			EnemyBehavior eb = (EnemyBehavior)Host.Add(go, behavior ?? typeof(EnemyBehavior));
			eb.enemyType = EnemyTypes.Basic;
		}
		else
		{
			PlayerInfo pi = Host.Add<PlayerInfo>(go);
			DungeonLevel first = new DungeonLevel();
			first.xpRequired = 0;
			first.unlocksAbility = true;
			first.abilityIndex = 0;
			pi.LevelTable = new[] { first };
		}
		Host.Add<Seeker>(go);
		return e;
	}
}
