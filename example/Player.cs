// What a player's eyes and taps do while a level runs, for the program and the tests: the combat banner (chapter
// intro, combat start/end) ends in its clip's event Finish once it has shown a while, as the animator's clip would
// send it; the "Your Turn" banner is tapped away; new lines of the HUD's message log are printed.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Player
{
	/// <summary>Where the player's notes and the message log go (null: nowhere).</summary>
	public static Action<string> Out = Console.WriteLine;

	/// <summary>Set once the chapter intro's banner has finished.</summary>
	public static bool IntroFinished;

	/// <summary>Seconds a banner shows before its clip's Finish event.</summary>
	public static float BannerTime = 2f;

	static float bannerSince = -1f;
	static int messagesShown;
	static GameObject messagesOf;

	public static void Reset()
	{
		IntroFinished = false;
		bannerSince = -1f;
		messagesShown = 0;
		messagesOf = null;
	}

	/// <summary>One look at the screen (no frame is run).</summary>
	public static void Watch()
	{
		GameObject ui = GameObject.Find("uGUI");
		if (ui == null) return;
		ShowMessages(ui);
		CombatOnOffScript banner = ui.GetComponentInChildren<CombatOnOffScript>();
		if (banner != null)
		{
			int state = banner.GetComponent<Animator>().GetInteger("State");
			if (state == 1 || state == 2)	// 2: chapter intro, 1: combat starts/ends
			{
				if (bannerSince < 0f) bannerSince = Time.time;
				else if (Time.time - bannerSince >= BannerTime)
				{
					Say("(the banner's clip ends: Finish)");
					bannerSince = -1f;
					if (state == 2) IntroFinished = true;
					banner.SendMessage("Finish");
				}
			}
			else bannerSince = -1f;
		}
		Transform hud = ui.transform.Find("HUD Canvas");
		if (hud != null && hud.GetComponent<Animator>().GetInteger("YourTurn") == 1)
		{
			Say("(\"Your Turn\" shown; tapping it away)");
			GameObject.Find("uGUI/UIInputHandler").GetComponent<DungeonInput>().CloseYourTurn();
		}
	}

	/// <summary>Runs frames, watching after each.</summary>
	public static void Watch(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			Watch();
		}
	}

	/// <summary>Runs frames (watching after each) until <paramref name="done"/> or <paramref name="maxFrames"/>; returns done().</summary>
	public static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done()) return true;
			EngineHost.Frame();
			Watch();
		}
		return done();
	}

	/// <summary>Prints the lines the game has added to the HUD's message log since the last look.</summary>
	static void ShowMessages(GameObject ui)
	{
		Transform panel = ui.transform.Find("HUD Canvas/Player Stats/MessageText");
		if (panel == null) return;
		if (messagesOf != ui)
		{
			messagesOf = ui;
			messagesShown = 0;
		}
		for (; messagesShown < panel.childCount; messagesShown++)
		{
			UnityEngine.UI.Text t = panel.GetChild(messagesShown).GetComponent<UnityEngine.UI.Text>();
			if (t != null) Say("[message log] " + Regex.Replace(t.text, "<[^>]*>", ""));
		}
	}

	static void Say(string line)
	{
		if (Out != null) Out("   " + line);
	}
}
