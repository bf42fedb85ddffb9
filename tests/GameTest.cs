// Shared setup for the tests: a fresh engine holding the host's scenes, with the game's data in a temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class GameTest : IDisposable
{
	readonly string data = Path.Combine(Path.GetTempPath(), "dungeon-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(data);
		Fresh();
	}

	/// <summary>An empty engine (prefs and saves stay in the data folder), the scenes registered, quiet and seeded.</summary>
	void Fresh()
	{
		EngineHost.Reset();
		Player.Reset();
		Player.Out = null;
		Application.persistentDataPath = data;
		UnityEngine.Random.InitState(7);
		Scenes.RegisterAll();
	}

	/// <summary>Quits and starts the program again: the engine writes the prefs on quit; the game's statics start anew.</summary>
	protected void Restart()
	{
		PlayerPrefs.Save();
		PlayerPrefsScript.musicVol = 1f;
		PlayerPrefsScript.soundVol = 1f;
		PlayerPrefsScript.difficulty = 1;
		Fresh();
	}

	/// <summary>The combat log's lines, oldest first, without their markup.</summary>
	protected static List<string> Messages(Scenes.LevelParts level)
	{
		List<string> all = new List<string>();
		foreach (Transform t in level.uGUI.transform.Find("HUD Canvas/Player Stats/MessageText"))
			all.Add(Regex.Replace(t.GetComponent<UnityEngine.UI.Text>().text, "<[^>]*>", ""));
		return all;
	}

	/// <summary>The combat log's last line without its markup ("" while the log is empty).</summary>
	protected static string LastMessage(Scenes.LevelParts level) => Messages(level).LastOrDefault() ?? "";

	/// <summary>Whether the A* node at <paramref name="position"/> is walkable on the grid given (the units' grid, 1, unless named).</summary>
	protected static bool Walkable(Vector3 position, int grid = 1) => AstarPath.GetNode(AstarPath.ToLocal(position, grid)).walkable;

	/// <summary>A button held for one frame, then let go for one.</summary>
	protected static void Press(string button)
	{
		Input.SetButton(button, true);
		EngineHost.Frame();
		Input.SetButton(button, false);
		EngineHost.Frame();
	}

	/// <summary>Loads a scene and runs a few frames.</summary>
	protected static void Open(int scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Run(10);
	}

	/// <summary>The scene's input handler, which the menu buttons call.</summary>
	protected static DungeonInput Buttons => GameObject.Find("uGUI/UIInputHandler").GetComponent<DungeonInput>();

	/// <summary>Runs frames until the scene named <paramref name="name"/> is loaded, then a few more to start it.</summary>
	protected static bool RunUntilLoaded(string name)
	{
		bool loaded = Player.RunUntil(() => Application.loadedLevelName == name, 300);
		EngineHost.Run(10);
		return loaded;
	}

	/// <summary>
	/// Loads the level and watches it until the chapter intro is over and the party may act. Fog of war is off, as in
	/// the example: fog is lifted by trigger colliders, which the engine stand-in does not simulate.
	/// </summary>
	protected static Scenes.LevelParts BootLevel()
	{
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Scenes.Level);
		Scenes.LevelParts level = Scenes.Last;
		DungeonMaster dm = level.dm;
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.GetDMPaused() && !dm.IsEventRunning() && !level.gui.InputBlocked(), 1200);
		return level;
	}

	public void Dispose()
	{
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
