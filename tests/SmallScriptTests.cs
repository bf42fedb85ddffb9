// The small scripts: joystick tester, FPS displays, challenge maps, platform toggles, in-level menus and UI helpers.
using System.Linq;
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
		// The TextMesh is assigned before Host.Activate, so the tester has its display when it
		// starts.
		tester.joysticks = Host.At<TextMesh>(go, "Joysticks");
		Host.Activate(go);
		// Button 0 on pad 1 held and axis 1 at 0.5 give the label known values to look for.
		Input.SetKey(KeyCode.Joystick1Button0, true);
		Input.SetAxis("Joy1 Axis 1", 0.5f);
		EngineHost.Run(1);

		// Each pad is listed as index:name on its own line under a header.
		Assert.Equal("Joysticks\n0:Pad A\n1:Pad B\n", tester.joysticks.text);
		Assert.StartsWith("HandleCursorMovement: True0\nFalse1\n", GUI.Labels[0]);
		Assert.Contains(" Axis 1, 0.5 Axis 2, 0", GUI.Labels[0]);
		// The pads go from two to one, to none, then to one; the two Connected lines expected
		// include the one for the pads present at start, and 2 → 1 adds none.
		Input.SetJoystickNames(new[] { "Pad A" });
		// Each change is held for 25 frames.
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
		// 30 frames at 0.05 s each make 1.5 s of game time.
		EngineHost.Run(30);

		// the loop runs 20 frames a second (0.05 s each); both count the frame they start on too
		Assert.InRange(float.Parse(GUI.Labels.Find(l => Regex.IsMatch(l, @"^\d+\.\d\d$"))), 20f, 21.5f);
		GUIText display = Object.FindObjectOfType(typeof(GUIText)) as GUIText;
		// The pattern accepts 40.0 to 49.9 ms and 20.00 to 29.99 FPS.
		Assert.Matches(@"^4\d\.\dms 2\d\.\d\dFPS$", display.text);
		level.input.ToggleFPSCounter();
		go.GetComponent<ShowFps>().enabled = false;
		EngineHost.Run(1);
		Assert.DoesNotContain(GUI.Labels, l => Regex.IsMatch(l, @"^\d+\.\d\d$"));
		// A destroyed UnityEngine.Object converts to false, so the GUIText is gone once the
		// counter is off.
		Assert.False(display);
	}

	// the challenge map 1 comes after the 17 regular levels; the loader stays the last build index
	const int Challenge1 = 18;

	static Scenes.LevelParts PlayChallengeMap()
	{
		// The builder marks the dungeon as a challenge, and the loader follows at index 19.
		EngineHost.RegisterScene(Challenge1, "Challenge 1", () => Scenes.BuildLevel().dungeon.bChallenge = true);
		EngineHost.RegisterScene(Challenge1 + 1, "Loading", () => Scenes.BuildLoader());
		PlayerPrefs.SetInt("bFogOfWar", 0);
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
		Scenes.LevelParts level = PlayChallengeMap();
		Assert.Equal(Challenge1, Application.loadedLevel);
		// A load of the challenge map is expected to write its analytics line.
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Log: Analytics: ChallengeMap - "));

		level.heroes[0].GetComponent<PlayerInfo>().gCurrentXP = 7;
		// Quitting writes the challenge's own save file, named with its build index 18, and not
		// the user save.
		level.input.QuitToMain();
		Assert.True(ES2.Exists("sequentialSaveChallenge" + Challenge1 + ".txt"));
		Assert.False(ES2.Exists("sequentialSaveUser.txt"));
		Assert.True(RunUntilLoaded(Scenes.MainMenuName));
		Assert.False(PlayerPrefsX.GetBool("challengeCompleted1"));	// played and quit: not complete

		level = PlayChallengeMap();
		// The second launch logs one challenge-save load and brings back the 7 XP set before
		// quitting.
		Assert.Equal(1, Count("Log: Loading Challenge Save"));
		Assert.Equal(7, level.heroes[0].GetComponent<PlayerInfo>().gCurrentXP);
	}

	[Fact]
	public void ChallengeMapListScrollsAndItsNameShowsWhetherTheMapIsComplete()
	{
		Scenes.LevelParts level = PlayChallengeMap();
		level.dm.EndLevel();
		level.input.LoadNextLevel();			// the level-complete button
		Assert.True(RunUntilLoaded("Loading"));
		Open(Scenes.MainMenu);
		GameObject list = Host.Root("Challenge List", typeof(ChallengeMapScroll));
		ChallengeMapScroll scroll = list.GetComponent<ChallengeMapScroll>();
		scroll.scrollRect = Host.At<RectTransform>(list, "Content");
		// Starting at 100 and moving 20 a second, after 10 frames of 0.05 s the content is at 100
		// - 10 × 0.05 × 20 = 90.
		scroll.initScrollPos = 100f;
		scroll.scrollRate = 20f;
		GameObject[] names = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Two entries for maps 1 and 2, each with the Complete_Text child that its script
			// shows or hides.
			names[i] = Host.Obj("Map " + (i + 1), scroll.scrollRect, typeof(ChallengeMapAdjustNameScript));
			names[i].GetComponent<ChallengeMapAdjustNameScript>().challengeMapNum = i + 1;
			Host.At<Text>(names[i], "Challenge Map/Complete_Text");
		}
		Host.Activate(list);
		EngineHost.Run(10);

		Assert.Equal(100f - 10 * 0.05f * 20f, scroll.scrollRect.localPosition.y, 3);
		// Map 1 was completed above through the level-complete button, so only its text is shown.
		Assert.True(names[0].transform.Find("Challenge Map/Complete_Text").gameObject.activeSelf);
		Assert.False(names[1].transform.Find("Challenge Map/Complete_Text").gameObject.activeSelf);
	}

	[Fact]
	public void PauseHelpStoreAndTheVisitStorePromptOpenAndCloseTheirMenus()
	{
		Scenes.LevelParts level = BootLevel();
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Animator hud = ui.guMainHUDAnimator;
		// Pausing shows the pause menu at PauseState 1 and drops the HUD State to 0.
		level.input.PauseGame();
		Assert.True(level.dm.gPauseGame);
		Assert.True(ui.guPauseMenuObject.activeSelf);
		Assert.Equal(1, ui.guPauseMenuAnimator.GetInteger("PauseState"));
		Assert.Equal(0, hud.GetInteger("State"));

		// help and store fade their menus in and out over 0.2 s
		(int, int) Pause() => (ui.guPauseMenuAnimator.GetInteger("PauseState"), ui.guHelpMenuAnimator.GetInteger("HelpState"));
		(int, int) Store() => (ui.guStoreMenuAnimator.GetInteger("StoreState"), hud.GetInteger("VisitStore"));
		level.input.LoadHelp(true);
		// Five frames of 0.05 s make 0.25 s, enough for the 0.2 s fade.
		EngineHost.Run(5);
		Assert.Equal((0, 1), Pause());
		level.input.LoadHelp(false);
		EngineHost.Run(5);
		Assert.Equal((1, 0), Pause());
		// Resuming clears both menu states and sets the HUD State back to 1.
		level.input.ResumeGame();
		Assert.False(level.dm.gPauseGame);
		Assert.Equal((0, 0), Pause());
		Assert.Equal(1, hud.GetInteger("State"));

		level.gui.VisitStore();		// as the chapter intro's end starts it
		Assert.True(level.dm.gPauseGame);
		Assert.Equal((0, 1), Store());
		// Gold 40 is written under the GoldAmount tag before the store opens, and the store's gold
		// text must show it.
		ES2.Save(40, "IaG.txt?tag=GoldAmount");
		level.input.LoadStore(true);
		EngineHost.Run(5);
		Assert.Equal("40", ui.guStoreGameObject.transform.Find("Store View/Background 2nd Layer/Gold Amount").GetComponent<Text>().text);
		Assert.Equal((1, 0), Store());
		level.input.LoadStore(false);
		EngineHost.Run(5);
		Assert.Equal((0, 1), Store());	// back to the prompt
		// DontVisitStore unpauses the game and clears VisitStore.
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
		// The first link button leaves full screen and records that the game was full screen.
		Assert.False(Screen.fullScreen);
		Assert.True(PlayerPrefsScript.bWasFullScreen);
		input.FacebookJalronia();
		input.FacebookDM();
		input.TwitterJalronia();
		input.TwitterDM();
		input.ProjectGreenlight();
		input.VideoThankYou();
		input.QuitGame();
		// Each event is searched for from the previous match on, so the events must appear in this
		// order, each followed at once by its link or video line.
		string[] events = { "MoreGames", "FacebookJalronia", "FacebookDM", "TwitterJalronia", "TwitterDM", "ProjectGreenlight", "VideoThankYou" };
		int at = 0;
		foreach (string e in events)
		{
			at = EngineHost.Log.FindIndex(at, l => l.StartsWith("Log: Analytics: " + e + " - "));
			Assert.True(at >= 0, e);
			Assert.Matches("^Log: (Application.OpenURL: https://|Handheld.PlayFullScreenMovie: FromTheDev.mov)", EngineHost.Log[at + 1]);
		}
		// Quitting is the last line logged.
		Assert.Equal("Log: Application.Quit", EngineHost.Log[EngineHost.Log.Count - 1]);
	}

	[Fact]
	public void PlatformAndDeviceTogglesFollowTheDeviceAndTheSceneHoldsItsInitializedResources()
	{
		Scenes.LevelParts level = BootLevel();
		// The boot is expected to add a manager component, place a GUI root at (0, 0, 300) and
		// leave a "(Clone)" object in the scene.
		Assert.NotNull(GameObject.Find("Steam Manager").GetComponent<SteamManager>());
		Assert.Equal(new Vector3(0, 0, 300), GameObject.Find("EZ GUI").transform.position);
		Assert.NotNull(GameObject.Find("Prime31(Clone)"));

		Application.platform = RuntimePlatform.Android;
		// An Android device with a console model string is what the toggles below are checked
		// against.
		SystemInfo.deviceModel = "OUYA Console";
		GameObject notOnOuya = Host.Root("Android Only", typeof(PlatformElementToggle));
		notOnOuya.GetComponent<PlatformElementToggle>().visibleOuya = false;
		GameObject onOuya = Host.Root("Everywhere", typeof(PlatformElementToggle));
		GameObject gold = Host.Root("Button Gold", typeof(PlatformElementToggle));
		GameObject sd = Host.Root("SD Camera", typeof(CameraToggle));
		sd.GetComponent<CameraToggle>().enable_iOS = true;
		GameObject hd = Host.Root("HD Camera", typeof(CameraToggle));
		Host.Activate(notOnOuya, onOuya, gold, sd, hd);
		// On this device the object marked not visible on the console hides, the default one
		// stays, the gold button hides, the SD camera hides despite enable_iOS, and the HD camera
		// stays.
		Assert.Equal(new[] { false, true, false, false, true }, new[] { notOnOuya, onOuya, gold, sd, hd }.Select(g => g.activeSelf));

		Host.Root("Orientation", typeof(DeviceOrientationScript)).SetActive(true);
		// FaceUp falls between two landscape turns and keeps the orientation of the one before,
		// LandscapeRight.
		foreach (DeviceOrientation turn in new[] { DeviceOrientation.LandscapeRight, DeviceOrientation.FaceUp, DeviceOrientation.LandscapeLeft })
		{
			Input.deviceOrientation = turn;
			EngineHost.Run(1);
			Assert.Equal(turn == DeviceOrientation.LandscapeLeft ? ScreenOrientation.LandscapeLeft : ScreenOrientation.LandscapeRight, Screen.orientation);
		}
	}

	[Fact]
	public void OverheadTextFollowsItsUnitUntilItsClipEndsAndHealthBarsTrackTheUnitsHealth()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo enemy = level.enemy;
		Transform canvas = level.uGUI.transform.Find("Overhead Canvas");
		// A red number and a white "Blocked"; 20 frames (1 s) end the first and 10 more (1.5 s in
		// all) end the second.
		enemy.AddOverheadParticle("5", Color.red, true);
		enemy.AddOverheadParticle("Blocked", Color.white, false);
		EngineHost.Run(1);
		OverheadTextUgui[] texts = canvas.GetComponentsInChildren<OverheadTextUgui>();
		Assert.Equal(new[] { "5", "Blocked" }, texts.Select(t => t.GetComponent<Text>().text));
		Assert.Equal(Color.red, texts[0].GetComponent<Text>().color);
		Vector3 over = enemy.transform.position;
		over.y = 12;
		// The text sits at the screen point of the unit's position raised to y = 12.
		Assert.Equal(Camera.main.WorldToScreenPoint(over), texts[0].transform.position);
		EngineHost.Run(20);
		Assert.False(texts[0]);				// the number's clip ends after 1 s
		Assert.True(texts[1]);
		EngineHost.Run(10);
		Assert.False(texts[1]);				// the block's after 1.5 s

		Slider[] bars = canvas.GetComponentsInChildren<Slider>(true);
		Assert.Equal(3, bars.Length);		// one a unit
		// The bar reading 0.5 after setHealth(6) is taken as the enemy's.
		enemy.setHealth(6);
		level.dm.cameraScript.ToggleEnemyHealthBars(true);
		EngineHost.Run(1);
		Slider bar = bars.Single(b => b.value == 0.5f);
		Assert.True(bar.gameObject.activeSelf);
		Vector3 foot = enemy.transform.position;
		foot.y = enemy.GetComponentInChildren<HealthBarScript>().initY;
		// Only x is compared: the bar follows the unit's screen position at the HealthBarScript's
		// initY height.
		Assert.Equal(Camera.main.WorldToScreenPoint(foot).x, bar.transform.position.x, 3);
		enemy.setHealth(1);
		Assert.False(bar.gameObject.activeSelf);	// 0.1 or less hides it
	}

	[Fact]
	public void AClickOnAPassThroughWidgetReachesTheDungeonAndAClickOnOtherUIDoesNot()
	{
		Scenes.LevelParts level = BootLevel();
		GameObject widget = Host.Path(level.uGUI, "HUD Canvas/Portrait");
		// The widget counts as under the pointer for both clicks.
		EventSystem.current.underPointer.Add(widget);
		for (int click = 0; click < 2; click++)
		{
			EngineHost.Log.Clear();
			Input.SetButton("Fire1", true);
			EngineHost.Run(1);
			Input.SetButton("Fire1", false);
			EngineHost.Run(1);
			Assert.Equal(click == 0, EngineHost.Log.Contains("Log: Over a UI element!"));
			Assert.Equal(click == 1, EngineHost.Log.Exists(l => l.StartsWith("Log: Fire1: ")));
			// The pass-through script is added only after the first click, so that click stops at
			// the UI and the second reaches the Fire1 handling.
			Host.Add<UIClickPassThroughScript>(widget);
		}
	}

	[Fact]
	public void CursorRisesOverASeeThroughWallAndThePointerDrawsAtTheMouse()
	{
		Scenes.LevelParts level = BootLevel();
		CursorInfo cursor = level.dungeonObject.transform.Find("Cursor").GetComponent<CursorInfo>();	// hidden without a pad
		Host.Add<MeshRenderer>(cursor.gameObject);
		Assert.Equal(19, cursor.gameObject.layer);
		WallInfo wall = level.walls[0];
		// While a wall that does not block sight is the current wall, the cursor is raised by 16;
		// clearing the wall lowers it again.
		wall.SetBlockingSight(false);
		float y = cursor.transform.position.y;
		cursor.SetCurrentWall(wall.transform);
		Assert.Equal(y + 16, cursor.transform.position.y);
		cursor.SetCurrentWall(null);
		Assert.Equal(y, cursor.transform.position.y);
		cursor.SetHidden(true);
		Assert.False(cursor.GetComponent<Renderer>().enabled);
		cursor.SetHidden(false);
		Assert.True(cursor.GetComponent<Renderer>().enabled);

		GameObject pointerGo = Host.Root("Pointer", typeof(MousePointer));
		Host.Activate(pointerGo);
		Input.mousePosition = new Vector3(100, 200, 0);
		EngineHost.Run(1);
		Assert.False(Screen.showCursor);
		// The 55 × 75 pointer is drawn at x 100 and y 1080 - 200 = 880, because GUI space counts y
		// down from the top of a 1080-high screen.
		Assert.Equal(new Rect(100, 1080 - 200, 55, 75), GUI.Textures.Single());
		pointerGo.GetComponent<MousePointer>().HidePointer();
		EngineHost.Run(1);
		Assert.Empty(GUI.Textures);
	}

	[Fact]
	public void LevelHelpersActOnTheDungeonTheyFind()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		// The three recognizers share an object with AttachMessageTargetToCamera, which should
		// point each of them at the dungeon camera.
		GameObject gestures = Host.Root("Gestures", typeof(DragRecognizer), typeof(TwistRecognizer), typeof(PinchRecognizer), typeof(AttachMessageTargetToCamera));
		GameObject reset = Host.Root("Reset On Death", typeof(ResetOnDeathScript));
		reset.GetComponent<ResetOnDeathScript>().dungeon = level.dungeonObject;
		GameObject groupFix = Host.Root("Group Move Fix", typeof(GroupMoveFix));
		Host.Activate(gestures, reset, groupFix);
		level.dungeonObject.AddComponent<CalcLevelXP>();
		EngineHost.Run(1);
		GameObject camera = GameObject.Find("Dungeon/Camera");
		Assert.Equal(new[] { camera, camera, camera }, new[] { gestures.GetComponent<DragRecognizer>().EventMessageTarget,
			gestures.GetComponent<TwistRecognizer>().EventMessageTarget, gestures.GetComponent<PinchRecognizer>().EventMessageTarget });
		Assert.True(dm.bResetOnDeath);
		Assert.Equal(10, level.dungeonObject.GetComponent<CalcLevelXP>().xpAmount);		// the one enemy's
		// CalcLevelXP also logs a warning for a hero with 0 XP, naming its weapon and armor ids.
		Assert.Contains("Warning: Payter has 0xp. WeaponID = 1, ArmorID = 2", EngineHost.Log);
		dm.allowGroupMove = false;
		// Deactivating the group-move helper object turns allowGroupMove back on.
		groupFix.SetActive(false);
		Assert.True(dm.allowGroupMove);

		// an animator's event hides its panel only once the state is back to 0
		Animator panel = Host.At<Animator>(level.uGUI, "GUI Canvas/Panel");
		Host.Add<DisableObject>(panel.gameObject);
		panel.SetInteger("State", 1);
		// DisableSelf is given the name of the parameter to check.
		panel.SendMessage("DisableSelf", "State");
		Assert.True(panel.gameObject.activeSelf);
		panel.SetInteger("State", 0);
		panel.SendMessage("DisableSelf", "State");
		Assert.False(panel.gameObject.activeSelf);

		// the door leaf's clip ends by hiding the whole door
		GameObject leaf = level.door.transform.Find("Door").gameObject;
		Host.Add<DoorAnimScript>(leaf).DisableDoor();
		Assert.False(level.door.gameObject.activeSelf);
	}

	[Fact]
	public void CutsceneCutsBetweenItsCamerasAndPlaysTheAttack()
	{
		Scenes.LevelParts level = BootLevel();
		GameObject ray = Host.Obj("Obj_1", level.dungeonObject.transform.Find("Dynamic"));
		// Obj_1 gets Idle and Attack clips so that PlayRayAttackAnim has an Attack clip to play.
		Host.Anim(ray, Host.Clip("Idle", 1f), Host.Clip("Attack", 1f));
		GameObject go = Host.Root("Cutscene", typeof(Cutscene1));
		Cutscene1 cutscene = go.GetComponent<Cutscene1>();
		cutscene.Camera1 = Host.At<Camera>(go, "Camera 1");
		cutscene.Camera2 = Host.At<Camera>(go, "Camera 2");
		Host.Anim(cutscene.Camera2.gameObject, Host.Clip("Pan", 2f));
		Host.Activate(go);
		EngineHost.Run(1);
		Assert.Equal((true, false), (cutscene.Camera1.enabled, cutscene.Camera2.enabled));
		// Camera 2's Pan clip is held at speed 0 while camera 1 is live.
		Assert.Equal(0f, cutscene.Camera2.GetComponent<Animation>()["Pan"].speed);
		// Each cut is sent as a message and swaps which camera is enabled.
		cutscene.SendMessage("CutToCamera2");
		Assert.Equal((false, true), (cutscene.Camera1.enabled, cutscene.Camera2.enabled));
		cutscene.SendMessage("CutToCamera1");
		Assert.Equal((true, false), (cutscene.Camera1.enabled, cutscene.Camera2.enabled));
		cutscene.SendMessage("PlayRayAttackAnim");
		Assert.True(ray.GetComponent<Animation>().IsPlaying("Attack"));
	}

	[Fact]
	public void TweenHelpersFadeRotateAndShakeOverFrames()
	{
		Open(Scenes.MainMenu);
		LTCameraFader fader = LTHelpers.CameraFadeAdd();
		Assert.Same(Camera.main.gameObject, fader.gameObject);
		// A second CameraFadeAdd returns the same fader rather than adding another.
		Assert.Same(fader, LTHelpers.CameraFadeAdd());
		fader.colour = new Color(0, 0, 0, 0);
		fader.FadeTo(1f, 1f);
		EngineHost.Run(10);
		// Fading alpha from 0 to 1 over 1 s, 10 frames of 0.05 s give 0.5 s and so about 0.5
		// alpha, drawn over the full 1920 × 1080 screen.
		Assert.Equal(0.5f, fader.GetTextureColor().a, 2);
		Assert.Equal(new Rect(0, 0, 1920, 1080), GUI.Textures.Single());
		// Eleven more frames pass 1 s, so alpha ends at 1 and the tween is cleared.
		EngineHost.Run(11);
		Assert.Equal(1f, fader.GetTextureColor().a);
		Assert.Null(fader.currentTween);

		AudioSource music = GameObject.Find("BG Music").GetComponent<AudioSource>();
		// Volume from 1 to 0, a 90° turn, a look towards -x and a shake all run at once over 0.5
		// s.
		LTHelpers.AudioTo(music.gameObject, 1f, 0f, 0.5f);
		GameObject box = Host.Root("Box");
		box.SetActive(true);
		LTHelpers.RotateBy(box, new Vector3(0, 90, 0), 0.5f);
		GameObject head = Host.Root("Head");
		head.SetActive(true);
		LTHelpers.LookTo(head, new Vector3(-5, 0, 0), 0.5f);
		fader.StartCoroutine(LTHelpers.ShakePosition(box, new Vector3(1, 1, 0), 0.5f));
		// After 3 frames (0.15 s) the shake has moved the box and the volume is partway down.
		EngineHost.Run(3);
		Assert.NotEqual(Vector3.zero, box.transform.position);
		Assert.InRange(music.volume, 0.01f, 0.99f);
		// Twenty more frames pass 0.5 s: volume is 0, the audio fader is removed, the box has
		// turned 90°, the head faces 270° and the shake has returned the box to the origin.
		EngineHost.Run(20);
		Assert.Equal(0f, music.volume);
		Assert.Null(music.GetComponent<LTAudioFader>());
		Assert.Equal(90f, box.transform.eulerAngles.y, 3);
		Assert.Equal(270f, head.transform.eulerAngles.y, 3);		// facing -x
		Assert.Equal(Vector3.zero, box.transform.position);
	}
}
