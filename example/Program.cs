// The start: registers the scenes and resources, then plays the way a player would, from the main menu through
// New Game and the loader into the level, one hero's attack, and a full turn round. Prints each step and what
// the game logs; exits 0 when every step got through, 1 when one did not.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	static int failures;

	public static int Main(string[] args)
	{
		EngineHost.Reset();
		Player.Reset();
		EngineHost.Echo = Console.WriteLine;
		UnityEngine.Random.InitState(7);	// the same rolls on every run
		string data = Path.Combine(Path.GetTempPath(), "dungeon-example-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		try
		{
			Play();
		}
		catch (Exception e)
		{
			Console.WriteLine("!! The play-through stopped: " + e);
			failures++;
		}
		finally
		{
			try { Directory.Delete(data, true); } catch (IOException) { }
		}
		Console.WriteLine();
		Console.WriteLine(failures == 0 ? "== Every step got through." : "== " + failures + " step(s) did not get through.");
		return failures == 0 ? 0 : 1;
	}

	static void Play()
	{
		Scenes.RegisterAll();
		// A stored setting: fog of war off. Fog is lifted by the tiles' trigger colliders (TileInfo.OnTriggerEnter),
		// and the engine stand-in simulates no colliders, so with fog on no tile is ever seen and no enemy sees anyone.
		PlayerPrefs.SetInt("bFogOfWar", 0);

		Step("Main menu (scene 0) starts");
		EngineHost.LoadScene(Scenes.MainMenu);
		EngineHost.Run(10);
		Check(Application.loadedLevel == Scenes.MainMenu && UnityEngine.Object.FindObjectOfType(typeof(MainMenuDriver2)) != null, "the main menu is running");

		Step("A click brings the menu in (Fire1)");
		Input.SetButton("Fire1", true);
		EngineHost.Run(1);
		Input.SetButton("Fire1", false);
		EngineHost.Run(5);

		Step("New Game: the New Game button, then a difficulty");
		DungeonInput input = GameObject.Find("uGUI/UIInputHandler").GetComponent<DungeonInput>();
		input.NewGame();
		Console.WriteLine("   difficulty panel shown: " + input.difficultyMenu.activeSelf + ", overwrite panel shown: " + input.confirmClearMenu.activeSelf);
		if (input.confirmClearMenu.activeSelf)
		{
			// the overwrite panel's "Yes" leads to the difficulty panel
			input.confirmClearMenu.SetActive(false);
			input.difficultyMenu.SetActive(true);
		}
		input.SetMediumDifficulty();
		Check(PlayerPrefsScript.difficulty == 1, "difficulty stored as Normal (1)");

		Step("The loader loads \"" + Scenes.LevelName + "\"");
		bool sawLoader = false;
		Player.RunUntil(() =>
		{
			if (Application.loadedLevel == Scenes.Loader) sawLoader = true;
			return Application.loadedLevelName == Scenes.LevelName;
		}, 300);
		Check(sawLoader, "went through the loader (build index " + Scenes.Loader + ")");
		Check(Application.loadedLevelName == Scenes.LevelName, "the level is loaded");

		Step("The level boots: chapter intro, then the first hero is selected");
		Scenes.LevelParts level = Scenes.Last;
		DungeonMaster dm = level.dm;
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.GetDMPaused() && !dm.IsEventRunning(), 1200);
		Check(Player.IntroFinished, "the chapter intro played and finished");
		Check(dm.GetEntity() == level.heroes[0].transform, "first hero selected: " + dm.GetEntity());
		Check(dm.GetPlayerList().Length == 2 && dm.GetEnemyList().Length == 1, "two heroes and one enemy registered");
		Check(ES2.Exists("DTSQ_" + Scenes.Level + ".txt") && PlayerPrefs.GetInt("SaveLevel") == Scenes.Level, "the level-start save is written (SaveLevel " + PlayerPrefs.GetInt("SaveLevel") + ")");
		Player.Watch(30);

		Step("The hero is sent at the enemy (two clicks on the enemy)");
		EntityInfo hero = level.heroes[0];
		EntityInfo enemy = level.enemy;
		int enemyHealth = enemy.getHealth();
		EnemyBehavior enemySight = enemy.GetComponent<EnemyBehavior>();
		// an enemy not yet seen is only a tile to walk to: the hero stops when it comes into sight, then is sent again
		for (int round = 0; round < 3 && !hero.HasAttacked(); round++)
		{
			Console.WriteLine("   enemy visible: " + enemySight.bEnemyVisible + "; clicking it twice");
			Transform enemyTile = enemy.GetTile();
			Check(dm.SelectTile(enemyTile, enemy.transform), "first click selects the enemy");
			Player.Watch(5);
			Check(dm.SelectTile(enemyTile, enemy.transform), "second click confirms");
			Player.RunUntil(() => !hero.IsMoving() && !hero.IsAttackAnimPlaying() && !dm.IsEventRunning() && !dm.gPauseGame, 600);
			Player.Watch(30);
			Console.WriteLine("   hero at " + hero.getPosition() + ", attacked: " + hero.HasAttacked());
		}
		Console.WriteLine("   enemy health " + enemyHealth + " -> " + enemy.getHealth());
		Check(hero.HasAttacked(), "the hero walked up and attacked");
		Player.Watch(30);

		Step("End Turn: the enemy acts, then the turn comes back");
		input = level.input;
		int heroHealth = hero.getHealth();
		input.EndTurn();
		Player.Watch(2);
		if (level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("ConfirmEndTurn") == 1)
		{
			Console.WriteLine("   the confirm-end-turn panel is up; pressing Yes");
			input.ConfirmEndTurnUGui(true);
		}
		bool enemyTurn = false;
		Player.RunUntil(() =>
		{
			if (!dm.bPlayerTurn) enemyTurn = true;
			return enemyTurn && dm.bPlayerTurn && !dm.gBlockInput;
		}, 3000);
		Check(enemyTurn, "the enemy had its turn");
		Check(dm.bPlayerTurn, "the turn came back to the party");
		Console.WriteLine("   hero health " + heroHealth + " -> " + hero.getHealth() + ", enemy health " + enemy.getHealth());
		Check(EngineHost.ErrorCount == 0, "no errors logged (" + EngineHost.ErrorCount + ")");
	}

	static void Step(string title)
	{
		Console.WriteLine();
		Console.WriteLine("== " + title);
	}

	static void Check(bool ok, string what)
	{
		Console.WriteLine((ok ? "   ok: " : "   FAILED: ") + what);
		if (!ok) failures++;
	}
}
