// The small scripts: joystick tester, FPS displays, challenge maps, platform toggles, in-level menus and UI helpers.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SmallScriptTests : GameTest
{
	static int Count(string line) => EngineHost.Log.FindAll(l => l == line).Count;

	[Fact]
	public void JoystickTesterListsThePadsLogsOnlyNoneToSomeChangesAndShowsTheFirstPad()
	{
		Input.SetJoystickNames(new[] { "Pad A", "Pad B" });
		GameObject go = Host.Root("Joystick Tester", typeof(JoystickTester));
		JoystickTester tester = go.GetComponent<JoystickTester>();
		tester.joysticks = Host.At<TextMesh>(go, "Joysticks");
		Host.Activate(go);
		Input.SetKey(KeyCode.Joystick1Button0, true);
		Input.SetAxis("Joy1 Axis 1", 0.5f);
		EngineHost.Run(1);

		Assert.Equal("Joysticks\n0:Pad A\n1:Pad B\n", tester.joysticks.text);
		Assert.StartsWith("HandleCursorMovement: True0\nFalse1\n", GUI.Labels[0]);
		Assert.Contains(" Axis 1, 0.5 Axis 2, 0", GUI.Labels[0]);
		Input.SetJoystickNames(new[] { "Pad A" });
		EngineHost.Run(25);
		Input.SetJoystickNames(new string[0]);
		EngineHost.Run(25);
		Input.SetJoystickNames(new[] { "Pad C" });
		EngineHost.Run(25);
		Assert.Equal(2, Count("Log: Connected"));
		Assert.Equal(1, Count("Log: Disconnected"));
		Assert.Equal("Joysticks\n0:Pad A\n1:Pad B\n", tester.joysticks.text);	// listed once, at Start
	}

	[Fact]
	public void FpsDisplaysReportTheFramesThePlayerLoopRan()
	{
		Scenes.LevelParts level = BootLevel();
		level.input.ToggleFPSCounter();
		GameObject go = Host.Root("Fps", typeof(ShowFps));
		Host.Activate(go);
		EngineHost.Run(30);

		// the loop runs 20 frames a second (0.05 s each); both count the frame they start on too
		Assert.InRange(float.Parse(GUI.Labels.Find(l => Regex.IsMatch(l, @"^\d+\.\d\d$"))), 20f, 21.5f);
		GUIText display = Object.FindObjectOfType(typeof(GUIText)) as GUIText;
		Assert.Matches(@"^4\d\.\dms 2\d\.\d\dFPS$", display.text);
		level.input.ToggleFPSCounter();
		go.GetComponent<ShowFps>().enabled = false;
		EngineHost.Run(1);
		Assert.DoesNotContain(GUI.Labels, l => Regex.IsMatch(l, @"^\d+\.\d\d$"));
		Assert.False(display);
	}

	// the challenge map 1 comes after the 17 regular levels; the loader stays the last build index
	const int Challenge1 = 18;

	static Scenes.LevelParts PlayChallengeMap()
	{
		Open(Scenes.MainMenu);
		Player.Reset();
		Buttons.LoadChallengeMap(1);
		Assert.True(RunUntilLoaded("Challenge 1"));
		Scenes.LevelParts level = Scenes.Last;
		Player.RunUntil(() => Player.IntroFinished && !level.dm.gPauseGame && !level.dm.IsEventRunning(), 1200);
		return level;
	}

	[Fact]
	public void ChallengeMapLoadsAfterTheRegularLevelsReportsItselfAndSavesAndResumesInItsOwnSlot()
	{
		EngineHost.RegisterScene(Challenge1, "Challenge 1", () => Scenes.BuildLevel().dungeon.bChallenge = true);
		EngineHost.RegisterScene(Challenge1 + 1, "Loading", () => Scenes.BuildLoader());
		PlayerPrefs.SetInt("bFogOfWar", 0);
		Scenes.LevelParts level = PlayChallengeMap();
		Assert.Equal(Challenge1, Application.loadedLevel);
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Log: Analytics: ChallengeMap - "));

		level.heroes[0].GetComponent<PlayerInfo>().gCurrentXP = 7;
		level.input.QuitToMain();
		Assert.True(ES2.Exists("sequentialSaveChallenge" + Challenge1 + ".txt"));
		Assert.False(ES2.Exists("sequentialSaveUser.txt"));
		Assert.True(RunUntilLoaded(Scenes.MainMenuName));

		level = PlayChallengeMap();
		Assert.Equal(1, Count("Log: Loading Challenge Save"));
		Assert.Equal(7, level.heroes[0].GetComponent<PlayerInfo>().gCurrentXP);
	}

	[Fact]
	public void ChallengeMapListScrollsAndItsNameShowsWhetherTheMapIsComplete()
	{
		PlayerPrefs.SetInt("challengeCompleted2", 1);		// as PlayerPrefsX keeps a bool
		GameObject list = Host.Root("Challenge List", typeof(ChallengeMapScroll));
		ChallengeMapScroll scroll = list.GetComponent<ChallengeMapScroll>();
		scroll.scrollRect = Host.At<RectTransform>(list, "Content");
		scroll.initScrollPos = 100f;
		scroll.scrollRate = 20f;
		GameObject[] names = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			names[i] = Host.Obj("Map " + (i + 1), scroll.scrollRect, typeof(ChallengeMapAdjustNameScript));
			names[i].GetComponent<ChallengeMapAdjustNameScript>().challengeMapNum = i + 1;
			Host.At<Text>(names[i], "Challenge Map/Complete_Text");
		}
		Host.Activate(list);
		EngineHost.Run(10);

		Assert.Equal(100f - 10 * 0.05f * 20f, scroll.scrollRect.localPosition.y, 3);
		Assert.False(names[0].transform.Find("Challenge Map/Complete_Text").gameObject.activeSelf);
		Assert.True(names[1].transform.Find("Challenge Map/Complete_Text").gameObject.activeSelf);
	}

	[Fact]
	public void PauseHelpStoreAndTheVisitStorePromptOpenAndCloseTheirMenus()
	{
		Scenes.LevelParts level = BootLevel();
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Animator hud = ui.guMainHUDAnimator;
		level.input.PauseGame();
		Assert.True(level.dm.gPauseGame);
		Assert.True(ui.guPauseMenuObject.activeSelf);
		Assert.Equal(1, ui.guPauseMenuAnimator.GetInteger("PauseState"));
		Assert.Equal(0, hud.GetInteger("State"));

		// help and store fade their menus in and out over 0.2 s
		(int, int) Pause() => (ui.guPauseMenuAnimator.GetInteger("PauseState"), ui.guHelpMenuAnimator.GetInteger("HelpState"));
		(int, int) Store() => (ui.guStoreMenuAnimator.GetInteger("StoreState"), hud.GetInteger("VisitStore"));
		level.input.LoadHelp(true);
		EngineHost.Run(5);
		Assert.Equal((0, 1), Pause());
		level.input.LoadHelp(false);
		EngineHost.Run(5);
		Assert.Equal((1, 0), Pause());
		level.input.ResumeGame();
		Assert.False(level.dm.gPauseGame);
		Assert.Equal((0, 0), Pause());
		Assert.Equal(1, hud.GetInteger("State"));

		level.gui.VisitStore();		// as the chapter intro's end starts it
		Assert.True(level.dm.gPauseGame);
		Assert.Equal((0, 1), Store());
		level.input.LoadStore(true);
		EngineHost.Run(5);
		Assert.True(ui.guStoreGameObject.activeSelf);
		Assert.Equal((1, 0), Store());
		level.input.LoadStore(false);
		EngineHost.Run(5);
		Assert.Equal((0, 1), Store());	// back to the prompt
		level.input.DontVisitStore();
		Assert.False(level.dm.gPauseGame);
		Assert.Equal(0, hud.GetInteger("VisitStore"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void OutreachButtonsReportToAnalyticsThenHandTheLinkOrVideoToTheEngine()
	{
		Open(Scenes.MainMenu);
		DungeonInput input = Buttons;
		input.MoreGamesJalronia();
		Assert.False(Screen.fullScreen);
		Assert.True(PlayerPrefsScript.bWasFullScreen);
		input.FacebookJalronia();
		input.FacebookDM();
		input.TwitterJalronia();
		input.TwitterDM();
		input.ProjectGreenlight();
		input.VideoThankYou();
		input.QuitGame();
		string[] events = { "MoreGames", "FacebookJalronia", "FacebookDM", "TwitterJalronia", "TwitterDM", "ProjectGreenlight", "VideoThankYou" };
		int at = 0;
		foreach (string e in events)
		{
			at = EngineHost.Log.FindIndex(at, l => l.StartsWith("Log: Analytics: " + e + " - "));
			Assert.True(at >= 0, e);
			Assert.Matches("^Log: (Application.OpenURL: https://|Handheld.PlayFullScreenMovie: FromTheDev.mov)", EngineHost.Log[at + 1]);
		}
		Assert.Equal("Log: Application.Quit", EngineHost.Log[EngineHost.Log.Count - 1]);
	}
}
