// Rules that the GUI, event, menu and save jobs rest on: the event queue, tutorial steps and their input, pausing
// banners and notifications, the pad's trigger buttons, the end-of-level panel, a user save read back by the menu, and
// the character card's item rows (pad scrolling, click to equip).
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventAndGuiRulesTests : GameTest
{
	/// <summary>
	/// What a level scene adds for its event sequences: the "Event Sequence" holder, "Event Text", the cutscene camera,
	/// and the uGUI event text as a Text.
	/// </summary>
	static void AddEventScenery(Scenes.LevelParts level)
	{
		GameObject eventText = level.uGUI.GetComponent<uGUIComponents>().eventTextUgui;
		Host.Add<RectTransform>(eventText);
		Host.Get<Text>(eventText);
		GameObject holder = new GameObject("Event Sequence");
		new GameObject("Bobbing Arrow").transform.parent = holder.transform;
		new GameObject("Event Text");
		level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera = new GameObject("Cutscene Camera").AddComponent<Camera>();
	}

	static SequenceContainerObject Step(TUTORIAL_ACTIONS action, GameObject target = null)
	{
		SequenceContainerObject step = new SequenceContainerObject();
		Host.Serialized(step);
		step.sequenceType = SEQUENCE_TYPES.TUTORIAL_ACTION;
		step.tutorialSequence.tutorialAction = action;
		step.tutorialSequence.@object = target;
		step.tutorialSequence.nextEventDelay = 0.2f;
		return step;
	}

	static EventSequence Sequence(string name, params SequenceContainerObject[] steps)
	{
		EventSequence seq = Host.Add<EventSequence>(new GameObject(name));
		seq.sequence = steps;
		return seq;
	}

	[Fact]
	public void EventsWaitTheirTurnInTheQueueAndAnObjectWithoutASequenceDoesNotStallIt()
	{
		Scenes.LevelParts level = BootLevel();
		AddEventScenery(level);
		DungeonMaster dm = level.dm;
		DungeonGUI gui = level.gui;
		GameObject plain = new GameObject("No Sequence");
		EventSequence first = Sequence("First", Step(TUTORIAL_ACTIONS.MESSAGE));
		EventSequence second = Sequence("Second", Step(TUTORIAL_ACTIONS.MESSAGE));

		gui.BeginEvent(plain);					// nothing to play: the queue is free again at once
		Assert.False(dm.IsEventRunning());
		Assert.Null(gui.GetCurrentEvent());

		gui.BeginEvent(first.gameObject);
		gui.BeginEvent(plain);
		gui.BeginEvent(second.gameObject);
		Assert.Same(first, gui.GetCurrentEvent());
		Assert.Same(first, dm.eventRunningGO);
		Assert.True(first.EventRunning());
		Assert.False(second.EventRunning());	// queued behind the first

		EngineHost.Frame();
		level.input.NextEvent();				// the Continue button: the first's only step is done, it ends
		Assert.False(first.EventRunning());
		Assert.Same(second, gui.GetCurrentEvent());	// the plain object passed the queue on
		Assert.True(second.EventRunning());

		EngineHost.Frame();
		level.input.NextEvent();
		Assert.False(second.EventRunning());
		Assert.False(dm.IsEventRunning());
		Assert.False(dm.gBlockInput);
	}

	[Fact]
	public void TutorialStepsWaitForTheirOwnInputAndHoldBackOthers()
	{
		Scenes.LevelParts level = BootLevel();
		AddEventScenery(level);
		DungeonMaster dm = level.dm;
		Transform target = level.tiles[1, 2].transform, other = level.tiles[2, 2].transform;
		EventSequence tutorial = Sequence("Tutorial", Step(TUTORIAL_ACTIONS.WAIT_FOR_SELECTION, target.gameObject),
			Step(TUTORIAL_ACTIONS.WAIT_FOR_ROTATE), Step(TUTORIAL_ACTIONS.MESSAGE));
		EventSequenceController controller = level.dungeonObject.GetComponent<EventSequenceController>();

		level.gui.BeginEvent(tutorial.gameObject);
		EngineHost.Frame();
		Assert.Equal(0, controller.gEventSequenceIndex);
		Assert.True(tutorial.WaitingForSelection());

		Assert.False(dm.SelectTile(other, null));	// not the tile the step waits for
		Assert.True(tutorial.WaitingForSelection());
		dm.SelectTile(target, null);				// SELECTED (9) reaches the step
		Assert.False(tutorial.WaitingForSelection());
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 1, 120));
		EngineHost.Frame();
		Assert.True(tutorial.WaitingForInput());

		Press("End Turn");							// not what the rotate step waits for: no end-turn prompt
		Animator hud = level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>();
		Assert.Equal(0, hud.GetInteger("ConfirmEndTurn"));
		Assert.Equal(1, controller.gEventSequenceIndex);

		Press("Rotate Left");
		Assert.False(tutorial.WaitingForInput());
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 2, 120));
	}

	[Fact]
	public void YourTurnAndPausingNotificationsHoldTheGameUntilClosed()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		DungeonGUI gui = level.gui;
		Animator hud = level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>();
		GameObject box = level.uGUI.GetComponent<uGUIComponents>().guNotification;

		gui.YourTurn();
		Assert.True(dm.gPauseGame);
		Assert.Equal(1, hud.GetInteger("YourTurn"));
		level.input.CloseYourTurn();
		Assert.False(dm.gPauseGame);
		Assert.Equal(0, hud.GetInteger("YourTurn"));

		// two pausing notices then a plain one: the game stays held until the last pausing one is closed
		gui.RegularNotification("first", true);
		gui.RegularNotification("second", true);
		gui.RegularNotification("third", false);
		Assert.True(dm.gPauseGame);
		Assert.True(box.activeSelf);
		level.input.CloseNotification();
		Assert.True(dm.gPauseGame);
		Assert.Equal("second", level.uGUI.GetComponent<uGUIComponents>().guNotificationText.text);
		level.input.CloseNotification();
		Assert.False(dm.gPauseGame);
		level.input.CloseNotification();
		Assert.False(box.activeSelf);
	}

	[Fact]
	public void PadTriggersZoomOncePerPullUnlessHeld()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonGUI gui = level.gui;
		level.dm.bConsoleControls = true;
		level.dm.controllerType = ControllerTypes.NVIDIA;

		Input.SetAxis("Joystick Axis 12", 1f);
		Assert.True(gui.HandleInputCheck("Zoom Out", false));
		Assert.False(gui.HandleInputCheck("Zoom Out", false));	// still pulled: no second press
		Assert.True(gui.HandleInputCheck("Zoom Out", true));
		Assert.False(gui.HandleInputCheck("Zoom In", false));	// the other trigger is free
		Input.SetAxis("Joystick Axis 12", 0f);
		Assert.False(gui.HandleInputCheck("Zoom Out", true));
		Input.SetAxis("Joystick Axis 12", 1f);
		Assert.True(gui.HandleInputCheck("Zoom Out", false));
	}

	[Fact]
	public void EndLevelPanelShowsTheStatsAndSecretsFoundOfAll()
	{
		Scenes.LevelParts level = BootLevel();
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();

		level.gui.EndLevelPanel(true, 10, 5, 3, 40, 25, 1, 3);
		Assert.True(level.dm.gPauseGame);
		Assert.True(ui.levelClearedPanel.activeSelf);
		string text = ui.levelClearedText.text;
		Assert.DoesNotContain("[#", text);
		Assert.Contains("<color=#850C0C>D</color>", text);
		string[] lines = Regex.Replace(text, "<[^>]*>", "").Split('\n');
		Assert.Equal(new[] { "Level Complete!", "", "Damage Dispensed: 10", "Damage Subsumed: 5", "Damage Assuaged: 3",
			"XP Grossed: 40", "Gold Accrued: 25", "Secrets Unearthed: 1/3" }, lines);

		level.gui.EndLevelPanel(false, 0, 0, 0, 0, 0, 2, -1);	// no secrets counted: the number alone
		Assert.EndsWith("Secrets Unearthed: 2", Regex.Replace(ui.levelClearedText.text, "<[^>]*>", ""));
	}

	[Fact]
	public void BoostMessagesSayTheStatIsBuffed()
	{
		Scenes.LevelParts level = BootLevel();

		level.gui.AddStatusMessage("Payter", new Vector2(2, 3), statusEffects.MOVEBOOST);
		string line = LastMessage(level);
		Assert.Contains(" BUFFS Payter's MOVE +2", line);
		Assert.DoesNotContain("BURNS", line);
	}

	[Fact]
	public void AUserSaveAloneKeepsContinueAndTheGameLoadsItBack()
	{
		Scenes.LevelParts level = BootLevel();
		level.input.SaveGame();					// the user save, slot 2: writes the load type as a raw int
		foreach (string file in new[] { "DTSQ_" + Scenes.Level + ".txt", "sequentialSaveAuto.txt" })
			File.Delete(Path.Combine(Application.persistentDataPath, file));
		Assert.True(ES2.Exists("sequentialSaveUser.txt"));

		Restart();
		Open(Scenes.MainMenu);
		Assert.Equal(DungeonLoadType.LoadGame, PlayerPrefsScript.gLoadType);
		GameObject menu = GameObject.Find("uGUI/GUI Canvas/Menu");
		Assert.True(menu.transform.Find("Main/Continue Button").gameObject.activeSelf);

		EngineHost.LoadScene(Scenes.Level);
		EngineHost.Run(5);
		Assert.True(Scenes.Last.dm.gameWasLoaded);
		Assert.Equal(1, Scenes.Last.dm.iGameWasLoaded);	// read from the user save
	}

	[Fact]
	public void PadSelectionScrollsTheCardListAndAClickEquipsTheItem()
	{
		Scenes.LevelParts level = BootLevel();
		level.dm.bConsoleControls = true;
		GameObject row = EngineHost.Asset(() => new GameObject("Item Row", typeof(RectTransform), typeof(Button),
			typeof(DungeonIcon), typeof(DungeonItemInventory), typeof(BroadcastPurchaseOrEquipItem)));
		PlayerInfo payter = level.heroes[0].GetComponent<PlayerInfo>();
		payter.GetEquippedWeapon().uGuiListItemContainer = row;
		foreach (DungeonItem extra in new[] { Scenes.Item(5, "Long Sword", ItemTypes.Weapon, ItemUsers.Pater), Scenes.Item(6, "Spear", ItemTypes.Weapon, ItemUsers.Pater) })
		{
			extra.uGuiListItemContainer = row;
			level.inventory.AddInventory(extra);
		}

		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Host.Anim(ui.guCardCharacters[0].gameObject, Host.Clip("Idle01", 2f), Host.Clip("Idle02", 2f));	// the card's 3D hero

		level.gui.ToggleCharacterCard();
		level.input.SetCardTab(1);				// weapons: the equipped one, then the two in the bag
		EngineHost.Run(2);
		DungeonItemInventory[] rows = ui.guCardInventoryList.GetComponentsInChildren<DungeonItemInventory>();
		Assert.Equal(3, rows.Length);

		ScrollRect scroll = ui.guCardInventoryScrollRect;
		rows[2].OnSelect(null);					// the last of the bag's rows: the list scrolls to its bottom
		Assert.Equal(0f, scroll.verticalNormalizedPosition);
		rows[1].OnSelect(null);
		Assert.Equal(1f, scroll.verticalNormalizedPosition);

		DungeonItem picked = rows[2].GetComponent<DungeonIcon>().gItem;
		rows[2].GetComponent<Button>().onClick.Invoke();
		Assert.Equal(picked.itemID, payter.GetEquippedWeapon().itemID);
	}
}
