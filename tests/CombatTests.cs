// Combat and turns: moving, the attack shapes, status effects, the enemy's AI, free move, death and levelling, the
// camera jobs and the HUD, each started as a player or the engine starts it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>Boots the level as BootLevel does, with <paramref name="setup"/> run on the built scene before its first frame.</summary>
	static Scenes.LevelParts Boot(Action<Scenes.LevelParts> setup)
	{
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Scenes.Level);
		Scenes.LevelParts level = Scenes.Last;
		setup(level);
		DungeonMaster dm = level.dm;
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.GetDMPaused() && !dm.IsEventRunning() && !level.gui.InputBlocked(), 1200);
		return level;
	}

	/// <summary>Stands a unit on grid cell (row, col) before the level starts.</summary>
	static void Place(EntityInfo unit, int row, int col)
	{
		unit.transform.position = Scenes.Cell(row, col);
		unit.setPosition(unit.transform.position);
	}

	/// <summary>The enemy has seen the party already (the sight check each step makes), so a move is not cut short.</summary>
	static void Spotted(Scenes.LevelParts level) { level.dm.CheckEnemySight(true); }

	static List<Transform> Shown(Scenes.LevelParts level, string layer)
	{
		return level.dungeonObject.transform.Find(layer).Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}

	static List<string> Messages(Scenes.LevelParts level)
	{
		List<string> all = new List<string>();
		foreach (Transform t in level.uGUI.transform.Find("HUD Canvas/Player Stats/MessageText"))
			all.Add(Regex.Replace(t.GetComponent<UnityEngine.UI.Text>().text, "<[^>]*>", ""));
		return all;
	}

	static bool Idle(Scenes.LevelParts level, EntityInfo unit)
	{
		DungeonMaster dm = level.dm;
		return !unit.IsMoving() && !unit.IsAttackAnimPlaying() && !dm.IsEventRunning() && !dm.gPauseGame;
	}

	static void Dbg(string s) { System.IO.File.AppendAllText("/tmp/ct/log", s + "\n"); }

	//==================================================================================================
	// 1. Move
	[Fact]
	public void ATileSelectedShowsItsPathAndSelectedAgainWalksItTileByTile()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		Spotted(level);
		Transform tile = level.tiles[3, 2].transform;

		Assert.True(dm.SelectTile(tile, null));
		Player.Watch(5);
		List<Transform> crumbs = Shown(level, "Path");
		Assert.Equal(4, crumbs.Count);		// start, two steps and the end: three tiles away
		Assert.Contains(crumbs, c => c.position == tile.position);

		Assert.True(dm.SelectTile(tile, null));
		HashSet<Vector3> stood = new HashSet<Vector3>();
		Player.RunUntil(() => { stood.Add(hero.transform.position); return stood.Count > 1 && Idle(level, hero); }, 600);
		Assert.Equal(tile.position, hero.transform.position);
		Assert.Equal(tile, hero.GetTile());
		Assert.Equal(5 - 3, hero.getMovement());
		Assert.Contains(Scenes.Cell(2, 2), stood);	// along the path: round hero B, who stands at (2, 1)
	}

	[Fact]
	public void TilesPastTheRangeOrWalledInByUnitsCannotBeReached()
	{
		// the corner (4, 1) is shut in by hero B at (3, 1) and the enemy at (4, 2)
		Scenes.LevelParts level = Boot(l => { Place(l.heroes[1], 3, 1); Place(l.enemy, 4, 2); });
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		Spotted(level);
		hero.setMovement(2);
		dm.cycleEntity(true);
		dm.cycleEntity(true);		// back to hero A: its reach is worked out again
		Player.Watch(10);

		Assert.False(dm.SelectTile(level.tiles[4, 1].transform, null));
		Assert.False(dm.SelectTile(level.walls[0].transform, null));
		Assert.False(dm.SelectTile(level.tiles[3, 3].transform, null));	// four tiles away, two left
		Assert.True(dm.SelectTile(level.tiles[2, 2].transform, null));

		// an enemy past the reach: its path is drawn, but going there is refused with the game's message
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Player.Watch(5);
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Assert.Equal("Current selection is unreachable.", Messages(level).Last());
		Player.Watch(20);
		Assert.Equal(Scenes.Cell(1, 1), hero.transform.position);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ATileOffThePathGridIsUnreachableAndNoError()
	{
		// the path grids stop a column short of the door's tile (2, 5), which the hero's reach takes in
		Scenes.LevelParts level = Boot(l =>
		{
			Place(l.heroes[0], 2, 3);
			foreach (AstarClasses.Grid g in l.dungeonObject.GetComponent<AstarPath>().grids) g.width = Scenes.Size - 1;
		});
		Player.Watch(10);
		Transform doorTile = level.tiles[Scenes.Door.row, Scenes.Door.col].transform;
		Assert.Equal(0, EngineHost.ErrorCount);
		CachedPath door = level.heroes[0].gTargetCache.Cast<CachedPath>().First(c => c.pathTransform == doorTile);
		Assert.True(door.pathBlocked);
	}
}
