// The main menu and the loader: the menu driver, New Game, Continue, the loader's two ways and the save-dependent buttons.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Counts only log lines equal to the whole given text, so a message written twice shows as 2
	/// rather than merely being present.
	/// </summary>
	static int Count(string line) => EngineHost.Log.FindAll(l => l == line).Count;

	[Fact]
	public void MainMenuChecksTheStoreOnceAndBringsTheMenuInOnAClick()
	{
		Open(Scenes.MainMenu);
		MainMenuDriver2 driver = Object.FindObjectOfType(typeof(MainMenuDriver2)) as MainMenuDriver2;

		Assert.Equal(Scenes.MainMenu, PlayerPrefs.GetInt("mainMenuLevelNum"));
		// A count of exactly one, not just presence, means a repeated store check would fail the
		// test.
		Assert.Equal(1, Count("Log: MainMenuDriver - Checking Android Store"));
		Assert.Equal(1, Count("Log: StoreKit canMakePayments: False"));	// the store answers unpaid
		Assert.True(driver.storeHandler.appStoreDown.activeSelf);

		// Two presses, each held for one frame and released for one, yet only one menu warning is
		// expected, so the second click must not bring the menu in again.
		for (int click = 0; click < 2; click++)
		{
			Input.SetButton("Fire1", true);
			EngineHost.Run(1);
			Input.SetButton("Fire1", false);
			EngineHost.Run(1);
		}
		Assert.Equal(1, Count("Warning: Bringing in menu!"));

		// IncrementState(1) from the start leaves State at 1; SkipToMain, called with a null
		// argument, then moves it on to 2.
		driver.IncrementState(1);
		Assert.Equal(1, driver.guiCanvasAnimator.GetInteger("State"));
		driver.SkipToMain(null);
		Assert.Equal(2, driver.guiCanvasAnimator.GetInteger("State"));
	}

	[Fact]
	public void NewGameAsksBeforeOverwritingThenGoesThroughTheLoaderIntoTheFirstLevel()
	{
		PlayerPrefs.SetInt("SaveLevel", -1);		// no save, as ClearSaves leaves it
		Open(Scenes.MainMenu);
		DungeonInput input = Buttons;
		// With SaveLevel at -1, NewGame goes straight to the difficulty choice and shows no
		// overwrite prompt.
		input.NewGame();
		Assert.True(input.difficultyMenu.activeSelf);
		Assert.False(input.confirmClearMenu.activeSelf);

		// A saved level of 1 makes NewGame show the confirm-clear menu instead of the difficulty
		// menu.
		PlayerPrefs.SetInt("SaveLevel", 1);
		PlayerPrefs.SetInt("bFirstTimeDying", 1);
		input.NewGame();
		Assert.True(input.confirmClearMenu.activeSelf);
		Assert.False(input.difficultyMenu.activeSelf);

		// Choosing hard from the confirm path sets difficulty 2, resets SaveLevel and
		// bFirstTimeDying to 0 and marks the load as Initial; the switch to the loader scene shows
		// only after the next frame.
		input.SetHardDifficulty();
		Assert.Equal(2, PlayerPrefsScript.difficulty);
		Assert.Equal(0, PlayerPrefs.GetInt("SaveLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("bFirstTimeDying"));
		Assert.Equal(DungeonLoadType.Initial, PlayerPrefsScript.gLoadType);
		EngineHost.Frame();
		Assert.Equal(Scenes.Loader, Application.loadedLevel);
		Assert.True(RunUntilLoaded(Scenes.LevelName));
	}

	[Fact]
	public void ContinueOffersBothSavesAndEachLoadsTheSavedLevel()
	{
		PlayerPrefs.SetInt("SaveLevel", Scenes.Level);
		PlayerPrefs.SetString("LevelName", Scenes.LevelName);
		Open(Scenes.MainMenu);
		DungeonInput input = Buttons;
		input.ContinueGame();
		Assert.True(input.confirmWhichToLoadMenu.activeSelf);
		Assert.False(input.newGameLoadGameMenu.activeSelf);
		Assert.Equal("Auto Save: Level 1", input.confirmWhichToLoadMenu.transform.Find("Auto Save/Text").GetComponent<Text>().text);

		// Each Continue choice sets its own load type before the loader runs: LoadGame for the
		// user save, LoadAutoSave for the auto save.
		input.LoadUserSave();
		Assert.Equal(DungeonLoadType.LoadGame, PlayerPrefsScript.gLoadType);
		Assert.True(RunUntilLoaded(Scenes.LevelName));

		// The menu is opened again because the first load left the main menu scene.
		Open(Scenes.MainMenu);
		Buttons.LoadAutoSave();
		Assert.Equal(DungeonLoadType.LoadAutoSave, PlayerPrefsScript.gLoadType);
		Assert.True(RunUntilLoaded(Scenes.LevelName));
	}

	[Fact]
	public void QuitToMainGoesThroughTheLoaderToAMenuThatOffersTheSave()
	{
		Scenes.LevelParts level = BootLevel();
		level.input.QuitToMain();
		// QuitToMain goes through the loader scene first, which is seen after one frame, and only
		// then reaches the menu.
		EngineHost.Frame();
		Assert.Equal(Scenes.Loader, Application.loadedLevel);
		Assert.True(RunUntilLoaded(Scenes.MainMenuName));

		GameObject menu = GameObject.Find("uGUI/GUI Canvas/Menu");
		Assert.True(menu.transform.Find("Main/Continue Button").gameObject.activeSelf);
		Assert.True(menu.transform.Find("Main/Select Level Button").gameObject.activeSelf);
		uGUIComponents ui = GameObject.Find("uGUI").GetComponent<uGUIComponents>();
		// An empty sprite in the first levelImages slot lets Assert.Same prove the Continue dialog
		// takes its level picture from that array.
		ui.levelImages[0] = Sprite.Create(null, new Rect(), Vector2.zero);
		Buttons.ContinueGame();
		Assert.Same(ui.levelImages[0], menu.transform.Find("Confirm Which To Load/Level Panel/Level Image").GetComponent<Image>().sprite);
	}

	[Fact]
	public void WithoutASaveTheMenuHidesContinueAndSelectLevel()
	{
		Open(Scenes.MainMenu);
		// The menu is opened a second time after ClearSaves so that its buttons are set up again
		// from the cleared prefs.
		Buttons.ClearSaves();
		Open(Scenes.MainMenu);

		GameObject menu = GameObject.Find("uGUI/GUI Canvas/Menu");
		Assert.False(menu.transform.Find("Main/Continue Button").gameObject.activeSelf);
		Assert.False(menu.transform.Find("Main/Select Level Button").gameObject.activeSelf);
	}
}
