// The arena: its scene built as it holds its rooms, spawners and wave intro, booted through the loader by name; a
// wave's spawn, its end when every monster is dead, and the wave kept for the next visit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : GameTest
{
	const string Name = "Arena";

	/// <summary>
	/// The arena: four rooms in two pairs, each closed by a secret wall and holding a spawner of ten tiles (rooms on rows
	/// 5-6 and 10-11, columns 1-5 and 8-12); a goblin (20 points) and an orc (40) to spawn; the wave intro; the party
	/// levelling by a table of four levels (0, 10, 20 and 100 XP).
	/// </summary>
	static Scenes.LevelParts BuildArena()
	{
		Scenes.Size = 16;
		return Scenes.BuildLevel(typeof(Dungeon), typeof(ArenaMaster), (p, roots) =>
		{
			UnityEngine.Object.DestroyImmediate(p.enemy.gameObject);
			p.saves.enemyObjects = new GameObject[0];
			GameObject banner = p.uGUI.GetComponent<uGUIComponents>().guCombatOnOff;	// the arena's banner script
			UnityEngine.Object.DestroyImmediate(banner.GetComponent<CombatOnOffScript>());
			Host.Add<ArenaOnOffScript>(banner);
			p.uGUI.GetComponent<uGUIComponents>().guParchmentGameObject.SetActive(false);	// the level-up popup starts closed
			foreach (EntityInfo hero in p.heroes)
			{
				hero.GetComponent<PlayerInfo>().LevelTable = new[] { 0, 10, 20, 100 }.Select(xp => { DungeonLevel l = new DungeonLevel(); l.xpRequired = xp; return l; }).ToArray();
				hero.GetComponent<PlayerInfo>().levelUpParticle = EngineHost.Asset(() => new GameObject("Level Up"));
			}

			ArenaMaster am = (ArenaMaster)p.dm;
			am.arenaIntro = new GameObject("Arena Intro", typeof(ArenaIntro));
			GameObject spawners = new GameObject("Spawners", typeof(SpawnManager), typeof(ArenaSpawnMaster));
			new GameObject("Monsters").transform.parent = spawners.transform;
			ArenaSpawnMaster master = spawners.GetComponent<ArenaSpawnMaster>();
			master.monsterList = new[] { Monster("Goblin", 20), Monster("Orc", 40) };
			master.spawnerList = new ArenaSpawner[4];
			am.roomWalls = new ArenaWalls[4];
			for (int room = 0; room < 4; room++)
			{
				int row = room < 2 ? 5 : 10, col = room % 2 == 0 ? 1 : 8;
				ArenaSpawner spawner = master.spawnerList[room] = new GameObject("Spawner " + room, typeof(ArenaSpawner)).GetComponent<ArenaSpawner>();
				spawner.tileList = Enumerable.Range(0, 10).Select(i => p.tiles[row + i / 5, col + i % 5].transform).ToArray();
				GameObject wall = Host.Obj("Room Wall " + room, p.dungeonObject.transform.Find("Dynamic"), typeof(SecretDoorInfo));
				wall.transform.position = Scenes.Cell(row - 1, col + 2);
				Host.Obj("Door", wall.transform, typeof(MeshRenderer));
				am.roomWalls[room] = new ArenaWalls();
				am.roomWalls[room].walls = new[] { wall.GetComponent<SecretDoorInfo>() };
			}
		});
	}

	static ArenaMonster Monster(string name, int points)
	{
		ArenaMonster m = new ArenaMonster();
		m.monster = EngineHost.Asset(() =>
		{
			EntityInfo unit = Scenes.Unit(name, null, (0, 0), true, 29, 10);
			Host.Add<SpawnHelper>(unit.gameObject);
			return unit.transform;
		});
		m.pointValue = points;
		return m;
	}

	static Scenes.LevelParts Boot() => BossScenes.Boot(Name, BuildArena);

	static List<Transform> Monsters() => GameObject.Find("Spawners/Monsters").transform.Cast<Transform>().ToList();

	[Fact]
	public void AWaveOpensItsRoomsSpawnsItsMonstersOnTheirSpawnersLevelsThePartyAndShowsItsIntro()
	{
		PlayerPrefs.SetInt("ArenaWave", 3);
		Scenes.LevelParts level = Boot();
		ArenaMaster am = (ArenaMaster)level.dm;

		Assert.Equal(3, am.GetWave());
		Assert.Contains(am.roomWalls, r => r.walls[0].bOpen);
		List<Transform> monsters = Monsters();
		Assert.InRange(monsters.Count, 6, 8);					// two groups of a leader or two, and minions
		Assert.Equal(monsters.Count, am.gMonsterCount);
		Assert.Equal(monsters.OrderBy(m => m.name), level.dm.GetEnemyList().OrderBy(m => m.name));
		Transform[] spawnTiles = am.roomWalls.Select((r, i) => GameObject.Find("Spawners").GetComponent<ArenaSpawnMaster>().spawnerList[i])
			.SelectMany(s => s.tileList).ToArray();
		Assert.All(monsters, m => Assert.Contains(m.GetComponent<EntityInfo>().GetTile(), spawnTiles));
		Assert.Contains(monsters, m => m.GetComponent<EntityInfo>().getHealthMax() > 12);	// raised to the wave's points
		Assert.All(level.heroes, h => Assert.Equal(3, h.GetComponent<PlayerInfo>().gCurrentLevel));	// 24 XP at wave 3
		Assert.EndsWith("3", level.uGUI.transform.Find("Combat OnOff/SubText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(am.arenaIntro.GetComponent<ArenaIntro>().bIntroDone);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	/// <summary>A deadly blow on the unit; the player taps away what a death shows (a note, a level-up), until the body is gone.</summary>
	static void Kill(Scenes.LevelParts level, Transform unit)
	{
		GameObject levelUp = level.uGUI.GetComponent<uGUIComponents>().guParchmentGameObject;
		unit.GetComponent<EntityInfo>().TakeDamage(1000, true);
		Player.RunUntil(() =>
		{
			if (level.dm.gPauseGame && levelUp.activeSelf) level.input.ToggleLorePopup();
			else if (level.dm.gPauseGame) level.input.CloseNotification();
			return !unit || !unit.gameObject.activeSelf;
		}, 600);
		Player.Watch(30);
	}

	[Fact]
	public void TheWaveEndsWhenItsLastMonsterDiesNotAHeroAndTheNextVisitPlaysTheNextWave()
	{
		Scenes.LevelParts level = Boot();
		ArenaMaster am = (ArenaMaster)level.dm;
		List<Transform> monsters = Monsters();

		Kill(level, level.heroes[1].transform);
		foreach (Transform m in monsters.Take(monsters.Count - 1)) Kill(level, m);
		Assert.False(am.bGameOver);
		Assert.Equal(1, am.gMonsterCount);

		Kill(level, monsters.Last());
		Assert.True(Player.RunUntil(() => am.bGameOver, 300));
		Assert.Equal(2, PlayerPrefs.GetInt("ArenaWave"));

		level.input.LoadNextLevel();			// the arena's "next level" is the arena again, one wave on
		Assert.True(Player.RunUntil(() => Scenes.Last != level, 300));
		Player.Watch(30);
		Assert.Equal(2, ((ArenaMaster)Scenes.Last.dm).GetWave());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void SavingInTheArenaWritesTheArenaSlotNotTheUserSlot()
	{
		Scenes.LevelParts level = Boot();
		level.input.SaveGame();

		Assert.True(ES2.Exists("sequentialSaveArena.txt"));
		Assert.False(ES2.Exists("sequentialSaveUser.txt"));
		Assert.Equal(BossScenes.Index, PlayerPrefs.GetInt("ArenaSaveLevel"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
