// The boss levels of the necromancer (his phylactery and its generators) and of the skeleton dragon, built as their
// scenes hold them and booted through the loader by name; then their turns played as the game starts them.
using System;
using UnityEngine;
using Xunit;

/// <summary>Boss scenes for the tests: the host's level with the boss's Dungeon/DungeonMaster and units.</summary>
public static class BossScenes
{
	public const int Index = 3;

	/// <summary>Registers the level under its name and boots it through the loader, as a player reaches it, until the party may act.</summary>
	public static Scenes.LevelParts Boot(string name, Func<Scenes.LevelParts> build)
	{
		EngineHost.RegisterScene(Index, name, () => build());
		Player.Reset();
		PlayerPrefs.SetInt("bFogOfWar", 0);
		PlayerPrefs.SetString("LevelName", name);
		PlayerPrefsScript.LoadPlayerPrefs();		// the settings as the main menu reads them at start
		EngineHost.LoadScene(Scenes.Loader);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == name, 300));
		Scenes.LevelParts level = Scenes.Last;
		DungeonMaster dm = level.dm;
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.IsEventRunning() && !level.gui.InputBlocked(), 1200);
		return level;
	}

	/// <summary>Ends the party's turn and watches the enemies act until the party's turn is back.</summary>
	public static bool EnemyTurn(Scenes.LevelParts level, int frames = 4000)
	{
		DungeonMaster dm = level.dm;
		EntityInfo hero = dm.GetEntity().GetComponent<EntityInfo>();	// the player looks over the hero's reach first
		Player.Watch(10);
		Player.RunUntil(() => hero.gBuildPathCacheIndex < 0 && hero.gBuildTargetCacheIndex < 0, 1000);
		level.input.EndTurn();
		Player.Watch(2);
		level.input.ConfirmEndTurnUGui(true);
		bool enemyTurn = false;
		return Player.RunUntil(() => (enemyTurn |= !dm.bPlayerTurn) && dm.bPlayerTurn && !dm.gBlockInput && !dm.IsEventRunning(), frames);
	}

	/// <summary>What the levels' event sequences find: the "Event Sequence" holder, "Event Text" and the cutscene camera.</summary>
	public static void EventScenery(Scenes.LevelParts level)
	{
		GameObject eventText = level.uGUI.GetComponent<uGUIComponents>().eventTextUgui;
		Host.Add<RectTransform>(eventText);
		Host.Get<UnityEngine.UI.Text>(eventText);
		new GameObject("Bobbing Arrow").transform.parent = new GameObject("Event Sequence").transform;
		new GameObject("Event Text");
		level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera = new GameObject("Cutscene Camera").AddComponent<Camera>();
	}

	/// <summary>An event sequence named <paramref name="name"/> whose one step ends the level.</summary>
	public static EventSequence EndLevelEvent(string name)
	{
		SequenceContainerObject step = new SequenceContainerObject();
		Host.Serialized(step);
		step.sequenceType = SEQUENCE_TYPES.MISC_ACTION;
		step.miscSequence.miscAction = MISC_ACTIONS.END_LEVEL;
		EventSequence seq = Host.Add<EventSequence>(new GameObject(name));
		seq.sequence = new[] { step };
		return seq;
	}

	public static Transform Layer(Scenes.LevelParts p, string name) => p.dungeonObject.transform.Find(name);

	// ---------------------------------------------------------------------------------------------
	// The necromancer's level: the party at the west wall, the necromancer at (8,8), the phylactery on (6,6)-(6,7),
	// two generators in the walls at (2,0) and (2,11) whose lightning runs over (2,1)-(2,3), and one pooled skeleton.
	public const string NMName = "NM Necromancer";

	public static Scenes.LevelParts BuildNM()
	{
		Scenes.Size = 12;
		return Scenes.BuildLevel(typeof(NMDungeon), typeof(NMDungeonMaster), (p, roots) =>
		{
			Transform dynamic = Layer(p, "Dynamic"), statics = Layer(p, "Static"), d = p.dungeonObject.transform;
			UnityEngine.Object.DestroyImmediate(p.enemy.gameObject);
			p.dm.gSmokeParticle = EngineHost.Asset(() => new GameObject("Smoke"));
			Host.Obj("NinjaCloud", d);
			EntityInfo necro = Scenes.Unit("Necromancer", dynamic, (8, 8), true, 30, 10, typeof(NecromancerInfo), typeof(NecromancerBehavior));

			GameObject rod = Host.Obj("Lightning Rod", d, typeof(NecroIntro));
			Host.Obj("Impact", rod.transform, typeof(ExplodeAllTheThings));
			rod.GetComponent<NecroIntro>().gIntroCam = Host.Obj("Intro Cam", rod.transform, typeof(Camera)).GetComponent<Camera>();
			Reanimator reanimator = Host.Obj("Reanimator", d, typeof(Reanimator)).GetComponent<Reanimator>();
			EntityInfo pooled = Scenes.Unit("Risen Skeleton", dynamic, (0, 0), true, 29, 10);
			Host.Add<ReanimatedInfo>(pooled.gameObject);
			pooled.gameObject.SetActive(false);
			reanimator.gReanimateList = new[] { pooled.gameObject };

			GeneratorInfo[] gens = { Generator(statics, (2, 0)), Generator(statics, (2, 11)) };
			Transform[] line = { p.tiles[2, 1].transform, p.tiles[2, 2].transform, p.tiles[2, 3].transform };
			Transform bolt = Host.Obj("Bolt", d).transform;
			for (int i = 0; i < 2; i++)
			{
				gens[i].gSpawnPartnerX = gens[i].gSpawnPartnerY = gens[1 - i].transform;
				gens[i].gSpawnTilesX = gens[i].gSpawnTilesY = line;
				gens[i].gLightningX = gens[i].gLightningY = bolt;
			}

			EntityInfo phyl = Scenes.Unit("Phylactery", statics, (6, 6), true, 31, 10, typeof(PhylacteryInfo), typeof(PhylacteryBehavior));
			Host.Anim(phyl.gameObject, Host.Clip("Glowing Phylactery White", 2f), Host.Clip("Glowing Phylactery Red", 2f));
			PhylacteryInfo pi = (PhylacteryInfo)phyl;
			pi.stats.healthMax = pi.curHealth = 200;
			pi.gTileArray = new[] { p.tiles[6, 7].transform, p.tiles[6, 6].transform };	// its grid position is its last tile's
			pi.bGeneratorUsed = new bool[2];
			pi.gGenerator = gens;
			pi.gLightning = new[] { Host.Obj("Lightning 0", d).transform, Host.Obj("Lightning 1", d).transform };
			pi.gBlastBone = Host.Obj("Blast Bone", d);
			pi.gBlastLightning = Host.Obj("Blast Lightning", d);
			pi.gBlastEffect = Host.Obj("Blast Effect", d);
			p.saves.enemyObjects = new[] { necro.gameObject };
		});
	}

	// ---------------------------------------------------------------------------------------------
	// The skeleton dragon's level: a 14 x 14 hall, the dragon's 4 x 3 body on rows 1-4, columns 6-8, facing south
	// (its breath reaches rows 5-9, columns 5-9), its landing spots facing west at (7,10), south at (2,7) and east
	// at (7,4); the party at the west wall out of its reach unless a test puts it elsewhere.
	public const string SDName = "SD Skeleton Dragon";

	public static Scenes.LevelParts BuildSD() => BuildSD((1, 1), (2, 1));

	/// <summary>The dragon's level with the two heroes at the cells given.</summary>
	public static Scenes.LevelParts BuildSD((int row, int col) heroA, (int row, int col) heroB)
	{
		EntityInfo dragon = null;
		Scenes.Size = 16;
		Scenes.LevelParts level = Scenes.BuildLevel(typeof(SDDungeon), typeof(SDDungeonMaster), (p, roots) =>
		{
			UnityEngine.Object.DestroyImmediate(p.enemy.gameObject);
			foreach (EntityInfo hero in p.heroes) hero.stats.healthMax = hero.curHealth = 300;
			p.heroes[0].transform.position = Scenes.Cell(heroA.row, heroA.col);
			p.heroes[1].transform.position = Scenes.Cell(heroB.row, heroB.col);
			// made first, it wakes before the Dungeon links it (its Awake sets up the body the link fills), as in its scene
			dragon = Scenes.Unit("Skeleton Dragon", null, (2, 7), true, 32, 10, typeof(SDEntityInfo), typeof(SDEnemyBehavior));
			dragon.transform.eulerAngles = new Vector3(0, 180, 0);
			dragon.stats.healthMax = dragon.curHealth = 400;
			Host.Anim(dragon.gameObject, Host.Loop(Host.Clip("Idle01", 2f)),
				Host.Clip("Claw", 1f, "ClawEm", 0.5f), Host.Clip("Tail Swipe", 1f, "WhipEm", 0.5f), Host.Clip("Flame Breath", 1.5f, "BreathFire", 0.5f),
				Host.Clip("Take Off", 2f, "BeginTakeOff", 0.5f, "FinalizeTakeOff", 1.5f), Host.Clip("Land", 1f),
				Host.Clip("Make It Rain", 3f, "MakeItRain", 0.5f, "FireRainFinalizeAttack", 1.5f, "FinalizeMakeItRain", 2.5f));
			dragon.attacks = new attackStats[5];		// claw, tail, breath, wind blast, fire rain
			for (int i = 0; i < 5; i++)
			{
				attackStats a = dragon.attacks[i] = new attackStats();
				Host.Serialized(a);
				a.attackName = "Dragon attack " + i;
				a.attackNameID = 10;
				a.attackRangeMin = a.attackRangeMax = 1;
				a.attackAccuracy = a.attackChance = 100;
				a.damageMin = 3;
				a.damageMax = 5;
				a.enabled = true;
				a.attackShape = AttackShapes.Single;
				a.statusEffect.statusType = statusEffects.NONE;
			}
			dragon.sounds.attackSound = new AudioClip[5];
			SDEnemyBehavior sd = dragon.GetComponent<SDEnemyBehavior>();
			sd.gLandingInfo = new[] { Land(7, 10, 270), Land(2, 7, 180), Land(7, 4, 90) };
			new GameObject("Skeleton Dragon Death").transform.parent = p.dungeonObject.transform;
			p.saves.enemyObjects = new[] { dragon.gameObject };
		});
		dragon.transform.parent = Layer(level, "Dynamic");
		return level;
	}

	static LandInfo Land(int row, int col, float facing)
	{
		LandInfo land = new LandInfo();
		land.position = Scenes.Cell(row, col);
		land.rotation = new Vector3(0, facing, 0);
		return land;
	}

	static GeneratorInfo Generator(Transform layer, (int row, int col) at)
	{
		GameObject go = Host.Obj("Generator " + at.row + "," + at.col, layer, typeof(GeneratorInfo), typeof(BoxCollider));
		go.transform.position = Scenes.Cell(at.row, at.col);
		foreach (string part in new[] { "Impact", "Sparks", "Short" }) Host.Obj(part, go.transform);
		Host.Add<ExplodeAllTheThings>(go.transform.Find("Impact").gameObject);
		return go.GetComponent<GeneratorInfo>();
	}
}

public class BossLevelTests : GameTest
{
	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	static int Distance(Transform a, Transform b) => Mathf.RoundToInt((Mathf.Abs(a.position.x - b.position.x) + Mathf.Abs(a.position.z - b.position.z)) / 10);

	[Fact]
	public void NecromancerTeleportsToAHeroAndStrikesUnharmedThenThePhylacteryBlastsAndTheTurnComesBack()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.NMName, BossScenes.BuildNM);
		Transform necro = GameObject.Find("Necromancer").transform;
		int partyHealth = level.heroes[0].getHealth() + level.heroes[1].getHealth();

		Assert.Equal(BossScenes.NMName, Application.loadedLevelName);
		Assert.True(BossScenes.EnemyTurn(level));

		Assert.Equal(1, Math.Min(Distance(necro, level.heroes[0].transform), Distance(necro, level.heroes[1].transform)));
		Assert.True(level.heroes[0].getHealth() + level.heroes[1].getHealth() < partyHealth);

		EntityInfo necroInfo = necro.GetComponent<EntityInfo>();		// and the heroes' blows do him no harm
		level.dm.GetEntity().GetComponent<EntityInfo>().getCurrentAttack().attackAccuracy = 100;
		level.dm.FinalizeAttack(necro);
		Assert.Equal(necroInfo.getHealthMax(), necroInfo.getHealth());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AHurtPhylacterySparksAGeneratorWhoseLightningShocksTheHeroOnTheLineRaisesTheDeadAndHealsIt()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.NMName, BossScenes.BuildNM);
		PhylacteryInfo phyl = Find<PhylacteryInfo>("Phylactery");
		EntityInfo onLine = level.heroes[1];		// at (2,1)
		onLine.stats.healthMax = onLine.curHealth = 100;
		phyl.curHealth = 100;
		GameObject risen = Find<Reanimator>("Reanimator").gReanimateList[0];

		Assert.True(BossScenes.EnemyTurn(level));

		Assert.True(phyl.bGeneratorUsed[0] && !phyl.bGeneratorUsed[1]);		// the outer one first
		Assert.True(phyl.gGenerator[0].bUsed);
		Assert.Equal(200, phyl.getHealth());
		Assert.True(onLine.getHealth() <= 100 - 30);
		Assert.True(risen.activeSelf);
		Assert.Contains(risen.transform, level.dm.GetEnemyList());
		Assert.Equal(2, -(int)risen.transform.position.z / 10);			// on the line
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ThePhylacteryHoldsOnAtOneUntilEveryGeneratorIsSpentThenItsOutroEndsTheLevel()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.NMName, BossScenes.BuildNM);
		BossScenes.EventScenery(level);
		BossScenes.EndLevelEvent("Outro");
		PhylacteryInfo phyl = Find<PhylacteryInfo>("Phylactery");
		level.heroes[0].getCurrentAttack().attackAccuracy = 100;
		phyl.curHealth = 1;

		level.dm.FinalizeAttack(phyl.transform);		// the selected hero's blow
		Player.Watch(300);
		Assert.Equal(1, phyl.getHealth());
		Assert.False(level.dm.bGameOver);

		phyl.bGeneratorUsed[0] = phyl.bGeneratorUsed[1] = true;
		level.dm.FinalizeAttack(phyl.transform);
		Assert.True(Player.RunUntil(() => level.dm.bGameOver, 600));
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	static Transform[] Footprint(SDEntityInfo dragon) => Array.FindAll(dragon.gTileArray, t => t != null);

	[Fact]
	public void DragonWithNoOneInReachWaitsThenTakesOffWithAWindBlastRainsFireAndLandsOnALandingSpot()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.SDName, BossScenes.BuildSD);
		SDEntityInfo dragon = Find<SDEntityInfo>("Skeleton Dragon");
		SDEnemyBehavior sd = dragon.GetComponent<SDEnemyBehavior>();
		EntityInfo hero = level.heroes[0];
		Assert.Equal(12, Footprint(dragon).Length);
		Assert.All(Footprint(dragon), t => Assert.Equal(dragon.transform, t.GetComponent<TileInfo>().getEntity()));

		Assert.True(BossScenes.EnemyTurn(level));		// no one in reach: it waits a turn
		Assert.False(sd.bAirborne);
		Assert.Equal(300, hero.getHealth());

		Assert.True(BossScenes.EnemyTurn(level));		// then takes off
		Assert.True(sd.bAirborne);
		Assert.Empty(Footprint(dragon));
		int afterBlast = hero.getHealth();
		Assert.True(afterBlast < 300);

		Assert.True(BossScenes.EnemyTurn(level));		// rains fire and flies to a landing spot
		Assert.True(hero.getHealth() < afterBlast);
		Assert.Equal(sd.gLandingInfo[sd.attackPosition - 1].position, dragon.transform.position);

		Assert.True(BossScenes.EnemyTurn(level));		// and lands there
		Assert.False(sd.bAirborne);
		Assert.Equal(12, Footprint(dragon).Length);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	/// <summary>The damage each hero takes in one enemy turn of the dragon with the heroes at the cells given.</summary>
	static int[] DragonTurnOn((int, int) heroA, (int, int) heroB)
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.SDName, () => BossScenes.BuildSD(heroA, heroB));
		Assert.True(BossScenes.EnemyTurn(level));
		Assert.False(GameObject.Find("Skeleton Dragon").GetComponent<SDEnemyBehavior>().bAirborne);
		return new[] { 300 - level.heroes[0].getHealth(), 300 - level.heroes[1].getHealth() };
	}

	[Fact]
	public void OnTheGroundTheDragonStrikesTheHeroInFrontAndBreathesOnThoseInItsConeWhenNoneIsInFront()
	{
		int[] hurt = DragonTurnOn((5, 7), (8, 5));		// one before its jaws, one in the cone: claw or tail on the first
		Assert.True(hurt[0] > 0);
		Assert.Equal(0, hurt[1]);

		hurt = DragonTurnOn((7, 6), (9, 9));			// both in the cone, none before its jaws: fire on both
		Assert.True(hurt[0] > 0 && hurt[1] > 0);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EnoughDamageTakenSendsTheDragonUpEvenWithHeroesInReach()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.SDName, () => BossScenes.BuildSD((5, 7), (8, 5)));
		SDEntityInfo dragon = Find<SDEntityInfo>("Skeleton Dragon");
		dragon.TakeDamage(100, true);

		Assert.True(BossScenes.EnemyTurn(level));		// it gathers itself for a turn
		Assert.Equal(300, level.heroes[0].getHealth());
		Assert.True(BossScenes.EnemyTurn(level));
		Assert.True(dragon.GetComponent<SDEnemyBehavior>().bAirborne);
		Assert.Equal(0, dragon.gDamageTaken);			// counted afresh
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheDragonsBodyIsTargetedOnItsTilesAndItsDeathEndsTheLevel()
	{
		Scenes.LevelParts level = BossScenes.Boot(BossScenes.SDName, BossScenes.BuildSD);
		SDEntityInfo dragon = Find<SDEntityInfo>("Skeleton Dragon");

		Assert.True(dragon.OnObjectSelected(true));		// the hero picks the dragon: a tile of its body is selected
		Assert.Contains(level.dm.GetSelected(), Footprint(dragon));

		Assert.True(BossScenes.EnemyTurn(level));		// it has shown itself (and waited)
		level.heroes[0].getCurrentAttack().attackAccuracy = 100;
		dragon.curHealth = 1;
		level.dm.FinalizeAttack(dragon.transform);
		Assert.Equal(1, dragon.getHealth());
		Assert.True(Player.RunUntil(() => level.dm.bGameOver, 600));
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
