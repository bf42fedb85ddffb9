// Event sequences as a level scene holds them (the "Event Sequence" object with its steps, actors, "Event Text"), run
// the way the game starts them: at level start, from a trigger, from the monitors, the tutorial and the banners.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives event sequences through levels the host builds: each test loads or boots a level, adds
/// the event pieces through Scenery, builds sequences from the step helpers below, then advances
/// them with Continue, frames or input calls and asserts on the game state between steps.
/// </summary>
public class EventTests : GameTest
{
	/// <summary>
	/// Shared by Scenery and Sequence: every sequence is parented under it, so a level must be
	/// loaded or booted before any Sequence call, or holder.transform fails on null.
	/// </summary>
	static GameObject holder;

	/// <summary>
	/// xUnit makes a new instance for each test, so clearing the static here keeps a test from
	/// parenting its sequences under an object left over from an earlier test.
	/// </summary>
	public EventTests() { holder = null; }

	/// <summary>Loads the level without running a frame, with what a level with events holds.</summary>
	static Scenes.LevelParts Load()
	{
		// Written before the load so the value is already in the prefs when the level's objects
		// start.
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Scenes.Level);
		// Scenes.Last is the parts record of the level just loaded, so Scenery adds its objects to
		// that level.
		return Scenery(Scenes.Last);
	}

	/// <summary>
	/// Adds the same pieces as Load, but to the level BootLevel returns; the tests that use it
	/// start their sequences by hand with BeginEvent rather than from the level start.
	/// </summary>
	static Scenes.LevelParts Boot() => Scenery(BootLevel());

	/// <summary>
	/// What a level with events holds: the uGUI event text as a Text, the parchment popup hidden, the "Event Sequence"
	/// holder with its bobbing arrow, "Event Text", and the cutscene camera with its clip.
	/// </summary>
	static Scenes.LevelParts Scenery(Scenes.LevelParts level)
	{
		// The event text needs a RectTransform before its Text is fetched, because tests read the
		// event line back from that Text component.
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Host.Add<RectTransform>(ui.eventTextUgui);
		Host.Get<Text>(ui.eventTextUgui);
		// Hidden from the start, as the doc comment says the scene holds it.
		ui.guParchmentGameObject.SetActive(false);
		// Kept in the static holder so every later Sequence call nests its object under this one.
		holder = new GameObject("Event Sequence");
		new GameObject("Bobbing Arrow").transform.parent = holder.transform;
		// These named objects carry no components; only their names and the arrow's parent are
		// set.
		new GameObject("Event Text");
		// The cutscene camera gets a one-second "Flyby" clip, which the clip-end test plays
		// through a camera step.
		GameObject cam = Host.Obj("Cutscene Camera", null, typeof(Camera));
		Host.Anim(cam, Host.Clip("Flyby", 1f));
		// Handed to the controller so camera steps and the tests' asserts reach the same Camera.
		level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera = cam.GetComponent<Camera>();
		return level;
	}

	/// <summary>
	/// All four must hold at once; LoadNecroIntro runs frames until they do, so a test begins only
	/// after the intro, any event, any pause and any input block are over.
	/// </summary>
	static bool Settled(Scenes.LevelParts level) => Player.IntroFinished && !level.dm.gPauseGame && !level.dm.IsEventRunning() && !level.gui.InputBlocked();

	/// <summary>An event sequence under the holder, playing <paramref name="steps"/>.</summary>
	static T Sequence<T>(string name, params SequenceContainerObject[] steps) where T : EventSequence
	{
		// Steps are stored by reference, so a test can still edit sequence[i] after building, as
		// the start-event and conversation tests do.
		GameObject go = Host.Obj(name, holder.transform, typeof(AudioSource));
		T seq = Host.Add<T>(go);
		seq.sequence = steps;
		return seq;
	}

	static SequenceContainerObject Step(SEQUENCE_TYPES type, float timer = 0f)
	{
		// Host.Serialized fills the step's nested parts; Misc, Cam, Actor and Lesson write into
		// step.miscSequence and the others right after this call, so they depend on it.
		SequenceContainerObject step = new SequenceContainerObject();
		Host.Serialized(step);
		step.sequenceType = type;
		// A positive timer makes the step run on by itself: Cam(..., 0.5f) gives bDontWaitForInput
		// true and nextEventTimer 0.5, while the default 0 leaves the step waiting for Continue.
		step.bDontWaitForInput = timer > 0f;
		step.nextEventTimer = timer;
		return step;
	}

	/// <summary>
	/// Builds a misc step; obj is what the action works on, such as the lever for PLAY_ANIMATION or
	/// the next sequence's object for NEXT_EVENTSEQUENCE.
	/// </summary>
	static SequenceContainerObject Misc(MISC_ACTIONS action, GameObject obj = null, float timer = 0f)
	{
		SequenceContainerObject step = Step(SEQUENCE_TYPES.MISC_ACTION, timer);
		step.miscSequence.miscAction = action;
		step.miscSequence.@object = obj;
		return step;
	}

	/// <summary>
	/// Reads the HUD canvas Animator's "State": the tests expect 0 while an event holds the game
	/// and 1 once it has handed the game back or a TURN_HUD step has turned it on.
	/// </summary>
	static int HudState(Scenes.LevelParts level) => level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("State");

	/// <summary>
	/// Fails on any log line that starts with "Exception"; from skips that many earlier entries, as
	/// the attack-monitor test does for what the attack itself may log.
	/// </summary>
	static void NoExceptions(int from = 0) => Assert.DoesNotContain(EngineHost.Log.Skip(from), l => l.StartsWith("Exception"));

	static SequenceContainerObject Cam(CAMERA_ACTIONS action, float timer = 0f)
	{
		SequenceContainerObject step = Step(SEQUENCE_TYPES.CAMERA_ACTION, timer);
		step.cameraSequence.cameraAction = action;
		return step;
	}

	[Fact]
	public void TheStartEventAndATriggersEventHoldTheGameWhileTheyRunAndHandItBackAfter()
	{
		Scenes.LevelParts level = Load();
		DungeonMaster dm = level.dm;
		Camera cutscene = level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera;
		// Two steps: the SET_TEXT step waits for Continue, and the camera step, with its
		// 0.5-second timer, runs on without input.
		EventSequence start = Sequence<EventSequence>("Start", Misc(MISC_ACTIONS.SET_TEXT), Cam(CAMERA_ACTIONS.ENABLE_CUTSCENECAMERA, 0.5f));
		// Set on the stored step after building, because Sequence keeps the same object.
		start.sequence[0].miscSequence.string1 = "Long ago...";
		// With the chapter intro off, the start event is begun directly at start and not behind
		// the intro banner.
		dm.bDoChapterIntro = false;
		dm.eventAtStart = true;
		dm.eventToTrigger = start.gameObject;

		EngineHost.Run(3);						// DungeonMaster.Start begins it through DungeonGUI.BeginEvent
		Assert.Same(start, level.gui.GetCurrentEvent());
		Assert.True(start.EventRunning() && dm.gBlockInput && dm.IsEventRunning());
		Assert.Equal(0, HudState(level));
		Assert.Equal("Long ago...", level.uGUI.GetComponent<uGUIComponents>().eventTextUgui.GetComponent<Text>().text);
		level.input.NextEvent();				// Continue: the camera step, which ends by its timer
		Assert.True(cutscene.enabled);
		// Up to 60 frames for the camera step's 0.5-second timer to end the sequence.
		Assert.True(Player.RunUntil(() => !start.EventRunning(), 60));
		Assert.False(cutscene.enabled);
		// Once the sequence ends, the cutscene camera is off and the dungeon camera is back on.
		Assert.True(dm.cameraScript.GetCamera().enabled);
		Assert.False(dm.gBlockInput || dm.IsEventRunning());
		Assert.Equal(1, HudState(level));

		// a trigger on the tile next to the hero (the scene sets the tile's trigger): walking onto it plays its event
		EventSequence ambush = Sequence<EventSequence>("Ambush", Misc(MISC_ACTIONS.TURN_HUD));
		// The trigger carries one TriggerEvent whose cutscene object is the ambush sequence.
		GameObject triggerGo = Host.Root("Trigger", typeof(TriggerInfo));
		TriggerEvent evt = new TriggerEvent();
		evt.cutsceneObject = ambush.gameObject;
		triggerGo.GetComponent<TriggerInfo>().gTriggerEvents = new[] { evt };
		TileInfo tile = level.tiles[1, 2];
		// Parented under the level's "Triggers" and placed on the tile, and the tile points back
		// to it through gTrigger.
		triggerGo.transform.parent = level.dungeonObject.transform.Find("Triggers");
		triggerGo.transform.position = tile.transform.position;
		tile.gTrigger = triggerGo.transform;
		// The trigger is activated only after every field is set.
		triggerGo.SetActive(true);
		EngineHost.Run(30);						// the hero's move range is found
		Assert.True(dm.SelectTile(tile.transform, null));
		EngineHost.Frame();						// its path is found
		Assert.True(dm.SelectTile(tile.transform, null));	// again: go there
		// Up to 300 frames for the hero to walk onto the tile and set off the ambush.
		Assert.True(Player.RunUntil(() => ambush.EventRunning(), 300));
		Assert.True(dm.gBlockInput);
		Assert.Equal(0, HudState(level));
		// Only one waiting step, so this single Continue ends the ambush and lifts the input
		// block.
		level.input.NextEvent();
		Assert.False(ambush.EventRunning() || dm.gBlockInput || dm.IsEventRunning());
		NoExceptions();
	}

	/// <summary>
	/// moveToPos defaults to zero for actions that do not use it.
	/// </summary>
	static SequenceContainerObject Actor(ACTOR_ACTIONS action, Vector3 to = default, float timer = 0f)
	{
		SequenceContainerObject step = Step(SEQUENCE_TYPES.ACTOR_ACTION, timer);
		step.actorSequence.actorAction = action;
		step.actorSequence.moveToPos = to;
		return step;
	}

	/// <summary>A cutscene actor as the scene holds it: off until the sequence turns the actors on.</summary>
	static ActorInfo Cast(string name)
	{
		// Idle01 and Walk loop and Wave plays once; the actor test tells the steps apart by which
		// of these is playing.
		GameObject go = Host.Root(name, typeof(ActorInfo));
		Host.Anim(go, Host.Loop(Host.Clip("Idle01", 2f)), Host.Loop(Host.Clip("Walk", 1f)), Host.Clip("Wave", 1f));
		ActorInfo actor = go.GetComponent<ActorInfo>();
		actor.characterName = name;
		// A single sprite, so the conversation test can check that this exact portrait is shown.
		actor.portraitUgui = Host.Sprites(1, name)[0];
		return actor;
	}

	/// <summary>The Continue button, a frame after the step began.</summary>
	static void Continue(Scenes.LevelParts level)
	{
		// Runs one frame before pressing Continue, and the tests call it once for each waiting
		// step.
		EngineHost.Frame();
		level.input.NextEvent();
	}

	[Fact]
	public void ActorAndCameraStepsMoveTheCastAndTheCutsceneCamera()
	{
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		Camera cutscene = level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera;
		ActorInfo sage = Cast("Sage");
		// From (30, 0, -30), where the LOCATION step puts the actor, to (30, 0, -40): 10 units at
		// walkSpeed 10 take about one second, well within the 120 frames allowed below.
		SequenceContainerObject walk = Actor(ACTOR_ACTIONS.WALK_TO, new Vector3(30, 0, -40));
		walk.actorSequence.walkSpeed = 10f;
		SequenceContainerObject wave = Actor(ACTOR_ACTIONS.PLAY_ANIMATION);
		// The clip comes from the actor's own animation, so IsPlaying("Wave") can confirm it.
		wave.actorSequence.animClip = sage.animation["Wave"].clip;
		SequenceContainerObject place = Cam(CAMERA_ACTIONS.LOCATION);
		place.cameraSequence.moveToPos = new Vector3(5, 30, 5);
		place.cameraSequence.fieldOfView = 40f;
		SequenceContainerObject fade = Cam(CAMERA_ACTIONS.CAMERA_FADE_OUT);
		fade.cameraSequence.fadeTime = 2f;
		SequenceContainerObject target = Cam(CAMERA_ACTIONS.SET_CAMERATARGET);
		target.cameraSequence.moveToPos = new Vector3(40, 0, -30);
		// Ten steps, every one waiting for input, so the test presses Continue ten times.
		EventSequence seq = Sequence<EventSequence>("Cutscene", Actor(ACTOR_ACTIONS.TURN_ACTORS_ON), Actor(ACTOR_ACTIONS.LOCATION, new Vector3(30, 0, -30)),
			walk, wave, place, fade, target, Cam(CAMERA_ACTIONS.SHAKE_CAM), Cam(CAMERA_ACTIONS.DISABLE_CUTSCENECAMERA), Actor(ACTOR_ACTIONS.TURN_ACTORS_OFF));
		// The cast must be set before BeginEvent, since the first step turns the actors on.
		seq.actorsInScene = new[] { sage };

		// The asserts right after this call show that BeginEvent runs the first step at once, with
		// no frame in between.
		level.gui.BeginEvent(seq.gameObject);
		Assert.True(sage.gameObject.activeSelf);
		Assert.True(sage.animation.IsPlaying("Idle01"));
		Assert.False(level.heroes[0].gameObject.activeSelf);	// the party steps aside for the cast
		Continue(level);
		Assert.Equal(new Vector3(30, 0, -30), sage.transform.position);
		Continue(level);
		Assert.True(sage.animation.IsPlaying("Walk"));
		// Back to Idle01 marks the end of the walk; the position check that follows confirms where
		// it stopped.
		Assert.True(Player.RunUntil(() => sage.animation.IsPlaying("Idle01"), 120));	// walked there, back to idle
		Assert.Equal(new Vector3(30, 0, -40), sage.transform.position);
		Continue(level);
		Assert.True(sage.animation.IsPlaying("Wave"));
		Continue(level);
		Assert.True(cutscene.enabled && !dm.cameraScript.GetCamera().enabled);
		Assert.Equal(new Vector3(5, 30, 5), cutscene.transform.position);
		Assert.Equal(40f, cutscene.fieldOfView);
		// fadeTime 2 shows up as an animator speed of 0.5, that is 1 / 2, so the fade lasts two
		// seconds.
		Continue(level);
		Animator banner = dm.combatOnOffText.GetComponent<Animator>();
		Assert.True(banner.gameObject.activeSelf);				// CombatOnOffScript.CameraFadeUgui
		Assert.Equal(3, banner.GetInteger("State"));
		Assert.Equal(0.5f, banner.speed);
		Continue(level);
		Assert.Equal(0, banner.GetInteger("State"));			// the fade is dismissed
		// SET_CAMERATARGET moves the dungeon's camera target, not the cutscene camera.
		Assert.Equal(new Vector3(40, 0, -30), dm.getgCameraTarget().position);
		Continue(level);
		Assert.NotNull(cutscene.GetComponent<iTween>());		// shaking
		Continue(level);
		Assert.False(cutscene.enabled);
		Assert.True(dm.cameraScript.GetCamera().enabled);
		Continue(level);
		Assert.False(sage.gameObject.activeSelf);
		Assert.True(level.heroes[0].gameObject.activeSelf);
		// The tenth Continue passes the last step and ends the sequence.
		Continue(level);
		Assert.False(seq.EventRunning());
		NoExceptions();
	}

	[Fact]
	public void AConversationLineShowsTheSpeakerAndTheLineAndNotificationAndTutorialStepsTheirText()
	{
		// Set before Boot so the prompts are chosen for a Windows player.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Scenes.LevelParts level = Boot();
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		ActorInfo sage = Cast("Sage");
		SequenceContainerObject line = Step(SEQUENCE_TYPES.CONVERSATION);
		line.conversation.uniqueID = 3;
		line.conversation.tapToContinue = true;
		SequenceContainerObject note = Step(SEQUENCE_TYPES.NOTIFICATION);
		note.notification.uniqueID = new[] { 5, 6, 7, 8, 9 };	// touch, PC, console, OUYA, XBOX
		// The third step is a tutorial MESSAGE, whose text this test also checks.
		EventSequence seq = Sequence<EventSequence>("Talk", line, note, Lesson(TUTORIAL_ACTIONS.MESSAGE));
		seq.actorsInScene = new[] { sage };

		level.gui.BeginEvent(seq.gameObject);
		Assert.True(ui.guConversation.activeSelf);
		Assert.Equal("Sage", ui.convoNameUgui.text);
		Assert.Same(sage.portraitUgui, ui.convoPortraitUgui.sprite);
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.CUTSCENE, 3), ui.convoTextUgui.text);
		Assert.True(ui.tapToContinueUgui.gameObject.activeSelf);
		// On Windows the Continue prompt reads "Click to Continue".
		Assert.Equal("Click to Continue", ui.tapToContinueUgui.text);
		Continue(level);
		Assert.False(ui.guConversation.activeSelf);
		Assert.True(ui.guNotification.activeSelf);
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, 6), ui.guNotificationText.text);	// PC controls on Windows
		Continue(level);
		Assert.False(ui.guNotification.activeSelf);
		// Index 1 of the tutorial ids is the PC wording, in the order Lesson fills them.
		Assert.Equal(Tutor(seq.sequence[2].tutorialSequence.uniqueID[1]), ui.gTutorialMessageUgui.text);	// a tutorial line: the PC wording
		Continue(level);
		Assert.False(seq.EventRunning());
		NoExceptions();
	}

	[Fact]
	public void MiscStepsActOnTheLevelAndAChainedSequenceFollowsThisOne()
	{
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		// The scene's music is started and set to loop, so the test can see the PLAY_MUSIC step
		// stop it and the end of the sequence start it again.
		GameObject music = GameObject.Find("BG Music");
		music.GetComponent<AudioSource>().clip = new AudioClip();
		music.GetComponent<AudioSource>().loop = true;
		music.GetComponent<AudioSource>().Play();
		GameObject lever = Host.Obj("Lever", null);
		Host.Anim(lever, Host.Clip("Pull", 1f));
		// An asset object, so INSTANTIATE_OBJECT has a prefab to copy into the scene.
		GameObject prefab = EngineHost.Asset(() => new GameObject("Sparkle"));
		EventSequence next = Sequence<EventSequence>("Next", Misc(MISC_ACTIONS.TURN_HUD));
		SequenceContainerObject pause = Misc(MISC_ACTIONS.PAUSE_DM);
		// turnHud is set on the pause step as well as on the first HUD step.
		pause.miscSequence.turnHud = true;
		SequenceContainerObject group = Misc(MISC_ACTIONS.ENABLE_GROUP_MOVE);
		group.miscSequence.boolean1 = true;
		SequenceContainerObject spawn = Misc(MISC_ACTIONS.INSTANTIATE_OBJECT, prefab);
		spawn.miscSequence.pos = new Vector3(30, 0, -30);
		SequenceContainerObject text = Misc(MISC_ACTIONS.SET_TEXT);
		text.miscSequence.textID = 2;
		SequenceContainerObject fade = Misc(MISC_ACTIONS.FADE_TEXT);
		fade.miscSequence.fade = true;
		fade.miscSequence.fadeTime = 4f;
		SequenceContainerObject song = Misc(MISC_ACTIONS.PLAY_MUSIC);
		SequenceContainerObject pull = Misc(MISC_ACTIONS.PLAY_ANIMATION, lever);
		pull.miscSequence.animClip = lever.animation["Pull"].clip;
		SequenceContainerObject hud = Misc(MISC_ACTIONS.TURN_HUD);
		hud.miscSequence.turnHud = true;
		// Eleven steps; the last one names the next sequence, which starts only when this one
		// ends.
		EventSequence seq = Sequence<EventSequence>("Misc", hud, pause, group,
			Misc(MISC_ACTIONS.ACTIVATE_PLAYER, level.heroes[1].gameObject), spawn, text, fade, song, pull,
			Misc(MISC_ACTIONS.TOGGLE_OBJ_ENABLE, lever), Misc(MISC_ACTIONS.NEXT_EVENTSEQUENCE, next.gameObject));

		level.gui.BeginEvent(seq.gameObject);
		Assert.Equal(1, HudState(level));					// the HUD back on in the middle of the event
		Continue(level);
		Assert.True(dm.GetDMPaused());
		Continue(level);
		Assert.True(dm.allowGroupMove);
		Continue(level);
		Assert.False(level.heroes[1].gameObject.activeSelf);
		Continue(level);
		// StartsWith, because the spawned copy's name need not equal the prefab's; its position
		// must be the step's pos.
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Sparkle") && t.position == new Vector3(30, 0, -30));
		Continue(level);
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.EVENT, 2), level.uGUI.GetComponent<uGUIComponents>().eventTextUgui.GetComponent<Text>().text);
		Continue(level);
		Animator textAnim = level.uGUI.GetComponent<uGUIComponents>().eventTextAnimator;
		// fadeTime 4 gives an animator speed of 0.25, that is 1 / 4.
		Assert.Equal(1, textAnim.GetInteger("State"));		// fades in over its time
		Assert.Equal(0.25f, textAnim.speed);
		Continue(level);
		Assert.False(music.GetComponent<AudioSource>().isPlaying);	// the sequence's own music instead
		Continue(level);
		Assert.True(lever.animation.IsPlaying("Pull"));
		Continue(level);
		Assert.False(lever.activeSelf);
		Continue(level);
		Assert.True(seq.EventRunning());					// the chained one waits its turn
		Assert.False(next.EventRunning());
		// This Continue passes NEXT_EVENTSEQUENCE: this sequence ends, the music resumes, the
		// master is unpaused and the chained sequence begins.
		Continue(level);
		Assert.False(seq.EventRunning());
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
		Assert.False(dm.GetDMPaused());
		Assert.True(next.EventRunning());
		// The chained sequence has one waiting step, so one Continue ends it and clears the event
		// and input flags.
		Continue(level);
		Assert.False(next.EventRunning() || dm.IsEventRunning() || dm.gBlockInput);
		NoExceptions();
	}

	[Fact]
	public void StepsAdvanceAtACameraClipsEndAndByTimeAndSkipEndsTheLevelOnce()
	{
		Scenes.LevelParts level = Boot();
		EventSequenceController controller = level.dungeonObject.GetComponent<EventSequenceController>();
		SequenceContainerObject flyby = Cam(CAMERA_ACTIONS.PLAY_ANIMATION);
		flyby.cameraSequence.animClip = controller.cutsceneCamera.animation["Flyby"].clip;
		// nextEventOnEnd makes the step advance when the one-second Flyby clip ends, not on
		// Continue.
		flyby.cameraSequence.nextEventOnEnd = true;
		// The second step runs on after 0.5 seconds, and the third waits, so the index should stop
		// at 2.
		EventSequence seq = Sequence<EventSequence>("Outro", flyby, Misc(MISC_ACTIONS.TURN_HUD, null, 0.5f), Misc(MISC_ACTIONS.SET_TEXT),
			Misc(MISC_ACTIONS.TURN_HUD), Misc(MISC_ACTIONS.END_LEVEL));
		EventSequence after = Sequence<EventSequence>("After", Misc(MISC_ACTIONS.TURN_HUD));
		EventSequence last = Sequence<EventSequence>("Last", Misc(MISC_ACTIONS.TURN_HUD));
		// Three BeginEvent calls in a row: the first sequence runs and the other two wait in the
		// queue.
		level.gui.BeginEvent(seq.gameObject);
		level.gui.BeginEvent(after.gameObject);
		level.gui.BeginEvent(last.gameObject);

		Assert.True(controller.cutsceneCamera.animation.IsPlaying("Flyby"));
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 1, 120));	// the clip ended
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 2, 120));	// the timer ran out
		Player.Watch(60);
		Assert.Equal(2, controller.gEventSequenceIndex);								// waits for Continue

		// The skip runs the rest of the sequence through END_LEVEL in one call; the checks below
		// expect the level to end, the queue to move on by exactly one sequence, and no more.
		level.input.SkipCutscene();
		Assert.False(seq.EventRunning());
		Assert.True(level.dm.bGameOver);
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
		Assert.True(after.EventRunning());			// the queue moved on by one
		Assert.False(last.EventRunning());
		// The sequence that was after the skipped one has one waiting step, so Continue ends it
		// and starts the last.
		Continue(level);
		Assert.True(last.EventRunning());
		Continue(level);
		Assert.False(level.dm.IsEventRunning());
		NoExceptions();
	}

	[Fact]
	public void NotificationsQueueAndOneAskedToHandsTheEventQueueOnWhenClosed()
	{
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		EventSequence seq = Sequence<EventSequence>("After", Misc(MISC_ACTIONS.TURN_HUD));
		dm.AddEventToQueue(level.heroes[0].gameObject, "LevelNotify", null);	// as a hero's first level-up queues it
		level.gui.BeginEvent(seq.gameObject);									// waits behind it
		// Queued third, without a pause.
		dm.AdjustableNotification(false, Vector2.zero, new Vector2(300, 200), "A lever creaks.", null);
		level.gui.RegularNotification("The floor shakes.", true);				// a pausing one behind the plain one

		Assert.True(ui.guNotification.activeSelf && dm.gPauseGame);
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 237), ui.guNotificationText.text);
		Assert.False(seq.EventRunning());
		// Closing the level-up notice hands the queue on: the waiting sequence starts and the
		// pause lifts, while the next notice is shown.
		level.input.CloseNotification();
		Assert.Equal("A lever creaks.", ui.guNotificationText.text);
		Assert.True(seq.EventRunning());
		Assert.False(dm.gPauseGame);
		level.input.CloseNotification();					// a plain one hands nothing on
		Assert.Equal("The floor shakes.", ui.guNotificationText.text);
		Assert.True(dm.gPauseGame);							// the pause follows the notice shown
		level.input.CloseNotification();
		Assert.False(ui.guNotification.activeSelf || dm.gPauseGame);
		// The sequence stays on its single step while notices are closed.
		Assert.Equal(0, level.dungeonObject.GetComponent<EventSequenceController>().gEventSequenceIndex);
		Continue(level);
		Assert.False(seq.EventRunning() || dm.IsEventRunning() || dm.gPauseGame);
		NoExceptions();
	}

	[Fact]
	public void TheContinuePromptAndANotificationStepAreWordedForTheControls()
	{
		// Android gives touch wording when no pad is in use.
		Application.platform = RuntimePlatform.Android;
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		// Set by hand as the touch prompt, which the first round expects to stay unchanged.
		ui.tapToContinueUgui.text = "Tap to Continue";
		ActorInfo sage = Cast("Sage");
		SequenceContainerObject note = Step(SEQUENCE_TYPES.NOTIFICATION);
		note.notification.uniqueID = new[] { 5, 6, 7, 8, 9 };	// touch, PC, console, OUYA, XBOX
		// The conversation step keeps the default fields Host.Serialized gave it; only its prompt
		// is checked.
		EventSequence seq = Sequence<EventSequence>("Talk", Step(SEQUENCE_TYPES.CONVERSATION), note);
		seq.actorsInScene = new[] { sage };

		// Each round sets the pad flag and controller type, then expects a prompt and the
		// notification id the step picks from 5, 6, 7, 8, 9; the same sequence is begun again in
		// each round, so it must end cleanly every time.
		foreach ((bool pad, ControllerTypes type, string prompt, int line) in new[] { (false, ControllerTypes.Sony, "Tap to Continue", 5),
			(true, ControllerTypes.Sony, "Press X to Continue", 7), (true, ControllerTypes.OUYA, "Press O to Continue", 5), (true, ControllerTypes.XBOX, "Press A to Continue", 9) })
		{
			dm.bConsoleControls = pad;
			dm.controllerType = type;
			level.gui.BeginEvent(seq.gameObject);
			Assert.Equal(prompt, ui.tapToContinueUgui.text);
			Continue(level);
			Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, line), ui.guNotificationText.text);
			Continue(level);
			Assert.False(seq.EventRunning());
		}
		NoExceptions();
	}

	/// <summary>Sends the hero at the enemy until it has attacked (it stops when the enemy comes into sight).</summary>
	static void Attack(Scenes.LevelParts level, EntityInfo hero)
	{
		// At most three rounds; the loop stops early once the hero has attacked.
		for (int round = 0; round < 3 && !hero.HasAttacked(); round++)
		{
			// Selected twice with five frames between: the first choice and then the order to go.
			level.dm.SelectTile(level.enemy.GetTile(), level.enemy.transform);
			Player.Watch(5);
			level.dm.SelectTile(level.enemy.GetTile(), level.enemy.transform);
			// Waits up to 600 frames for the move, the attack clip, any event and any pause to end
			// before the next round.
			Player.RunUntil(() => !hero.IsMoving() && !hero.IsAttackAnimPlaying() && !level.dm.IsEventRunning() && !level.dm.gPauseGame, 600);
		}
	}

	[Fact]
	public void TheAttackMonitorAndTheLevelMonitorQueueTheirEvents()
	{
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		EventSequence hint = Sequence<EventSequence>("Attack Hint", Misc(MISC_ACTIONS.TURN_HUD));
		TurnMonitorScript attacks = Host.Obj("Turn Monitor", null).AddComponent<TurnMonitorScript>();
		// With one attack between triggers, the first attack sets off the hint.
		attacks.numTurnsBetweenTrigger = 1;
		attacks.eventToTrigger = hint.gameObject;
		dm.turnMonitor = attacks;
		// One frame for the new monitor before the attack is made.
		EngineHost.Frame();

		Attack(level, level.heroes[0]);
		Assert.True(level.heroes[0].HasAttacked());
		int since = EngineHost.Log.Count;				// (the attack itself may log the path cache's index fault)
		Assert.True(Player.RunUntil(() => hint.EventRunning(), 300));
		Assert.True(dm.gBlockInput);
		Continue(level);
		Assert.False(hint.EventRunning());
		Assert.Equal(0, PlayerPrefs.GetInt("FirstAttackMonitor" + Application.loadedLevel));	// the count starts over in the save too

		// the hero named by the level monitor levels up for the first time
		EventSequence praise = Sequence<EventSequence>("Level Hint", Misc(MISC_ACTIONS.TURN_HUD));
		LevelMonitorScript levels = Host.Obj("Level Monitor", null).AddComponent<LevelMonitorScript>();
		levels.eventToTrigger = praise.gameObject;
		// disableAfterEvent turns the monitor's object off once its event runs, as the assert
		// below checks.
		levels.disableAfterEvent = true;
		dm.levelMonitor = levels;
		EngineHost.Frame();
		PlayerInfo aegon = level.heroes[1].GetComponent<PlayerInfo>();
		level.heroes[1].stats.entityName = "Aegon";
		aegon.levelUpParticle = EngineHost.Asset(() => new GameObject("Level Up"));
		// A second table entry that needs 10 XP, so AddXP(10) reaches it exactly and gives the
		// hero's first level-up.
		DungeonLevel second = new DungeonLevel();
		second.xpRequired = 10;
		aegon.LevelTable = new[] { aegon.LevelTable[0], second };
		aegon.AddXP(10);
		level.input.CloseNotification();						// the first level-up's notice
		Assert.True(Player.RunUntil(() => praise.EventRunning(), 300));
		Assert.False(levels.gameObject.activeSelf);
		Continue(level);
		Assert.True(Player.RunUntil(() => level.gui.InputBlocked(), 300));	// the level-up's lore popup
		level.input.ToggleLorePopup();
		Assert.False(praise.EventRunning() || dm.IsEventRunning() || dm.gPauseGame);
		NoExceptions(since);
	}

	/// <summary>The level's attack monitor, as the scene holds it: two attacks, then off for good.</summary>
	static TurnMonitorScript AttackMonitor(Scenes.LevelParts level, EventSequence hint)
	{
		TurnMonitorScript monitor = Host.Obj("Turn Monitor", null).AddComponent<TurnMonitorScript>();
		// Two attacks between triggers and disableAfterEvent: the monitor fires once and then
		// turns itself off.
		monitor.numTurnsBetweenTrigger = 2;
		monitor.disableAfterEvent = true;
		monitor.eventToTrigger = hint.gameObject;
		level.dm.turnMonitor = monitor;
		EngineHost.Frame();
		return monitor;
	}

	[Fact]
	public void TheAttackMonitorKeepsItsCountOverALoadAndStaysOffOnceItFired()
	{
		Scenes.LevelParts level = Boot();
		// One counted attack: with two needed, no event starts yet.
		AttackMonitor(level, Sequence<EventSequence>("Hint", Misc(MISC_ACTIONS.TURN_HUD))).IncrementAttackCount();
		Assert.False(level.dm.IsEventRunning());

		// Restart and a new Boot stand for a reload; the count carries over through PlayerPrefs,
		// keyed by level as the attack-monitor test reads it.
		Restart();
		level = Boot();
		EventSequence hint = Sequence<EventSequence>("Hint", Misc(MISC_ACTIONS.TURN_HUD));
		TurnMonitorScript monitor = AttackMonitor(level, hint);
		Assert.True(monitor.gameObject.activeSelf);
		monitor.IncrementAttackCount();						// the second attack, counted over the load
		Assert.True(hint.EventRunning());
		Assert.False(monitor.gameObject.activeSelf);
		Continue(level);

		Restart();
		level = Boot();
		// On the third load the monitor is already off as soon as it is made, because it fired
		// before.
		Assert.False(AttackMonitor(level, Sequence<EventSequence>("Hint", Misc(MISC_ACTIONS.TURN_HUD))).gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void TheChapterBannerStartsTheLevelsStartEventAndTheCombatBannersHoldTheQueueUntilTheyFinish()
	{
		Scenes.LevelParts level = Load();
		DungeonMaster dm = level.dm;
		EventSequence start = Sequence<EventSequence>("Start", Misc(MISC_ACTIONS.TURN_HUD));
		dm.eventAtStart = true;
		dm.eventToTrigger = start.gameObject;
		// The intro banner's title and subtitle ids, read from the MENU table.
		dm.chapterIntroMainID = 139;
		dm.chapterIntroSubTextID = 140;
		CombatOnOffScript banner = dm.combatOnOffText;
		Animator anim = banner.GetComponent<Animator>();
		Text title = banner.transform.Find("MainText").GetComponent<Text>();

		EngineHost.Run(5);									// DungeonMaster queues QueuedIntro
		// State 2 is the chapter banner; the combat banners below show as State 1.
		Assert.Equal(2, anim.GetInteger("State"));
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 139), title.text);
		Assert.True(dm.gPauseGame && dm.gBlockInput);
		banner.SendMessage("Finish");						// the banner clip's event
		Assert.False(banner.gameObject.activeSelf);
		// The store offer comes before the start event, and declining it starts the event.
		Assert.Equal(1, level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("VisitStore"));	// offered first
		Assert.False(start.EventRunning());
		level.input.DontVisitStore();
		Assert.True(start.EventRunning());					// then the start event, once
		// eventAtStart is cleared, so the start event does not run again.
		Assert.False(dm.eventAtStart);
		Continue(level);
		Assert.False(dm.gPauseGame || dm.gBlockInput || dm.IsEventRunning());
		Assert.Equal(1, HudState(level));

		// Each combat banner is checked with its MENU line: StartCombat with 105, EndCombat with
		// 107.
		foreach ((string begin, int line) in new[] { ("StartCombat", 105), ("EndCombat", 107) })
		{
			banner.gameObject.SetActive(true);				// as the DungeonMaster queues it
			dm.AddEventToQueue(banner.gameObject, begin, null);
			EventSequence after = Sequence<EventSequence>("After " + begin, Misc(MISC_ACTIONS.TURN_HUD));
			level.gui.BeginEvent(after.gameObject);
			Assert.Equal(1, anim.GetInteger("State"));
			Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, line), title.text);
			Assert.True(dm.gBlockInput);
			// The sequence begun behind the banner waits until the banner's Finish hands the queue
			// on.
			Assert.False(after.EventRunning());
			banner.SendMessage("Finish");
			Assert.True(after.EventRunning());
			Continue(level);
			Assert.False(dm.gBlockInput || dm.IsEventRunning());
			Assert.Equal(1, HudState(level));
		}
		NoExceptions();
	}

	/// <summary>
	/// The tutorial level: its master is a Tutorial, holding its path tiles itself, with a third hero the tutorial turns
	/// to after the enemy's turn.
	/// </summary>
	static Scenes.LevelParts LoadTutorial()
	{
		// Registers a builder for the level scene with Tutorial as its master, then Load loads it;
		// the registration must come first or Load would build the plain level.
		EngineHost.RegisterScene(Scenes.Level, Scenes.LevelName, () => Scenes.BuildLevel(null, typeof(Tutorial), (p, roots) =>
		{
			p.dm.PathTile = EngineHost.Asset(() => Scenes.MakePathTiles()).GetComponent<PathTiles>().PathTile;
			// The third hero is placed on tile (3, 1) in the level's "Dynamic" object.
			p.heroes = new[] { p.heroes[0], p.heroes[1], Scenes.Unit("Aegon", p.dungeonObject.transform.Find("Dynamic"), (3, 1), false, 4, 5) };
		}));
		return Load();
	}

	static SequenceContainerObject Lesson(TUTORIAL_ACTIONS action, GameObject target = null)
	{
		SequenceContainerObject step = Step(SEQUENCE_TYPES.TUTORIAL_ACTION);
		step.tutorialSequence.tutorialAction = action;
		step.tutorialSequence.@object = target;
		// The 0.2-second delay is the gap between a step's completion message and the next step,
		// which the loop in the tutorial test waits out.
		step.tutorialSequence.nextEventDelay = 0.2f;
		// For example, an action whose value is 8 gives group 2 and ids {6, 7, 8, 8}.
		int group = (int)action % 6;						// the table's prompts: touch, PC, pad in threes
		// The fourth id repeats the pad one.
		step.tutorialSequence.uniqueID = new[] { 3 * group, 3 * group + 1, 3 * group + 2, 3 * group + 2 };
		// Id 20 is the completion text that the tutorial test expects after each right input.
		step.tutorialSequence.completionMessageID = 20;
		// Shown when the player picks something other than the step's target, as the tutorial test
		// checks.
		step.tutorialSequence.message = "Select the skeleton!";
		return step;
	}

	static string Tutor(int id) => DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, id);

	[Fact]
	public void TheTutorialPromptsEachStepAndGoesOnWhenItsInputComes()
	{
		Application.platform = RuntimePlatform.Android;
		Scenes.LevelParts level = LoadTutorial();
		Tutorial dm = (Tutorial)level.dm;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Text prompt = ui.gTutorialMessageUgui;
		// The card's heroes get both idle clips before the Inventory step opens the character
		// card.
		foreach (Transform hero in ui.guCardCharacters) Host.Anim(hero.gameObject, Host.Clip("Idle01", 2f), Host.Clip("Idle02", 2f));	// the card's 3D heroes
		EventSequenceController controller = level.dungeonObject.GetComponent<EventSequenceController>();
		EventSequence lessons = Sequence<EventSequence>("Tutorial", Lesson(TUTORIAL_ACTIONS.MESSAGE), Lesson(TUTORIAL_ACTIONS.WAIT_FOR_ROTATE),
			Lesson(TUTORIAL_ACTIONS.WAIT_FOR_ZOOM), Lesson(TUTORIAL_ACTIONS.WAIT_FOR_CHANGE_ABILITY), Lesson(TUTORIAL_ACTIONS.WAIT_FOR_INVENTORY),
			Lesson(TUTORIAL_ACTIONS.WAIT_FOR_CHANGE_PLAYERS, level.heroes[1].gameObject), Lesson(TUTORIAL_ACTIONS.WAIT_FOR_SELECTION, level.enemy.gameObject),
			Lesson(TUTORIAL_ACTIONS.WAIT_FOR_END_TURN));
		// Marks the sequence as a tutorial, begun from the level start like the first test's start
		// event.
		lessons.isTutorial = true;
		dm.bDoChapterIntro = false;
		dm.eventAtStart = true;
		dm.eventToTrigger = lessons.gameObject;

		EngineHost.Run(3);
		// On Android with no pad, index 0, the touch wording, is shown.
		Assert.Equal(Tutor(3 * ((int)TUTORIAL_ACTIONS.MESSAGE % 6)), prompt.text);	// the touch wording
		Continue(level);
		// Each pair is the key to press and the step index it answers; every round checks the
		// prompt, presses the key, sees the completion text and waits for the next index.
		foreach ((string key, int step) in new[] { ("Rotate Left", 1), ("Zoom In", 2), ("Change Ability Forward", 3), ("Inventory", 4), ("Change Players", 5) })
		{
			Assert.Equal(step, controller.gEventSequenceIndex);
			Assert.Equal(Tutor(lessons.sequence[step].tutorialSequence.uniqueID[0]), prompt.text);
			Assert.True(lessons.WaitingForInput());
			// Waits for the pause to lift before the key is pressed.
			Assert.True(Player.RunUntil(() => !dm.gPauseGame, 120));	// the camera done turning
			Press(key);
			Assert.Equal(Tutor(20), prompt.text);			// the completion message
			Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == step + 1, 60));
			if (key == "Inventory") level.gui.ToggleCharacterCardUGui(false);	// closes the card again
		}
		// The change-players step has heroes[1] as its target, and it is left as the selected
		// entity.
		Assert.Equal(level.heroes[1].transform, dm.GetEntity());

		// Frames for the move range, as in the start-event test, before tiles are chosen.
		EngineHost.Run(30);
		// Choosing a hero at the selection step is refused, the step's message is shown and the
		// index stays at 6.
		Assert.False(dm.SelectTile(level.heroes[0].GetTile(), level.heroes[0].transform));	// not the named target
		Assert.Contains("Select the skeleton!", LastMessage(level));
		Assert.Equal(6, controller.gEventSequenceIndex);
		dm.SelectTile(level.enemy.GetTile(), level.enemy.transform);
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 7, 60));

		// With the confirmation off, End Turn ends the turn at once and the last step is answered.
		PlayerPrefs.SetInt("bConfirmEndTurn", 0);
		Press("End Turn");
		Assert.True(Player.RunUntil(() => !lessons.EventRunning(), 60));
		Assert.True(Player.RunUntil(() => dm.bPlayerTurn && dm.GetEntity() == level.heroes[2].transform, 1200));	// the enemy's turn, then the third hero's
		Assert.True(Player.RunUntil(() => !dm.IsEventRunning() && !dm.gPauseGame, 120));
		NoExceptions();
	}

	[Fact]
	public void ARotationStepIsPromptedForThePadAndTheAbilityWheelAndZoomKeysDoNotPassForIt()
	{
		Scenes.LevelParts level = Boot();
		EventSequence lessons = Sequence<EventSequence>("Tutorial", Lesson(TUTORIAL_ACTIONS.WAIT_FOR_ROTATE), Lesson(TUTORIAL_ACTIONS.WAIT_FOR_ZOOM));
		DungeonCamera cam = level.dm.cameraScript;
		// The camera position is stored to show later that the zoom key did not move it.
		Vector3 view = cam.GetCameraPos();
		// With console controls on, the prompt is the pad wording, index 2.
		level.dm.bConsoleControls = true;
		level.gui.BeginEvent(lessons.gameObject);
		Assert.Equal(Tutor(lessons.sequence[0].tutorialSequence.uniqueID[2]), level.uGUI.GetComponent<uGUIComponents>().gTutorialMessageUgui.text);	// the pad's wording

		// Neither key is the rotation the step waits for: the step keeps waiting, the ability
		// wheel stays shut and the camera does not move.
		Press("Ability Wheel");
		Press("Zoom Out");
		Assert.True(lessons.WaitingForInput());				// still the rotation step
		Assert.Equal(0, level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("AbilityWheel"));
		Assert.Equal(view, cam.GetCameraPos());				// held back
		// Only a rotation key moves the tutorial past the step.
		Press("Rotate Right");
		Assert.False(lessons.WaitingForInput());
		NoExceptions();
	}

	/// <summary>
	/// The necromancer's level: four heroes (the intro places them by their portraits) and the intro's scenery, the
	/// impact with its children, the lightning bolts, the phylactery and the intro camera.
	/// </summary>
	static NMEventSequence LoadNecroIntro()
	{
		Scenes.Size = 14;	// the intro's places lie at x 50-80, z -80 to -110
		EngineHost.RegisterScene(Scenes.Level, Scenes.LevelName, () => Scenes.BuildLevel(null, null, (p, roots) =>
		{
			Transform dynamic = p.dungeonObject.transform.Find("Dynamic");
			// Four heroes: the two base ones plus two more on tiles (3, 1) and (4, 1).
			p.heroes = new[] { p.heroes[0], p.heroes[1], Scenes.Unit("Aegon", dynamic, (3, 1), false, 0, 5), Scenes.Unit("Gwen", dynamic, (4, 1), false, 1, 5) };
		}));
		Scenes.LevelParts level = Load();
		GameObject phylactery = new GameObject("Phylactery");
		Host.Anim(phylactery, Host.Loop(Host.Clip("Float", 2f)));
		GameObject intro = Host.Root("Necro Intro");
		intro.transform.position = new Vector3(65, 0, -95);	// amid the four tiles the intro sets the party on
		Host.Obj("Impact", intro.transform, typeof(ExplodeAllTheThings));
		// The ten intro children start inactive, and the played test waits for a bolt to turn on.
		foreach (string part in new[] { "Sparks", "Shaft", "Lightning_0", "Lightning_1", "Lightning_2", "Lightning_3", "Lightning_4", "Lightning_5", "Lightning_6", "Lightning_7" })
			Host.Obj(part, intro.transform).SetActive(false);
		NecroIntro necro = intro.AddComponent<NecroIntro>();
		necro.gIntroCam = Host.Obj("Intro Camera", null, typeof(Camera)).GetComponent<Camera>();
		// The intro camera starts off; the played test expects it on during the intro and off at
		// its end.
		necro.gIntroCam.enabled = false;
		intro.SetActive(true);
		// Two waiting TURN_HUD steps before the intro runs.
		NMEventSequence seq = Sequence<NMEventSequence>("Necro Event", Misc(MISC_ACTIONS.TURN_HUD), Misc(MISC_ACTIONS.TURN_HUD));
		seq.gNecroIntro = necro;
		// Up to 1200 frames for the level to settle before the sequence is handed back.
		Player.RunUntil(() => Settled(level), 1200);
		return seq;
	}

	/// <summary>
	/// The heroes' positions in list order, so a played run and a skipped run can be compared
	/// element by element.
	/// </summary>
	static Vector3[] Places() => Scenes.Last.heroes.Select(h => h.transform.position).ToArray();

	[Fact]
	public void TheNecromancerIntroPlayedOrSkippedLeavesThePartyInTheSamePlaces()
	{
		NMEventSequence seq = LoadNecroIntro();
		DungeonMaster dm = Scenes.Last.dm;
		Transform bolt = seq.gNecroIntro.transform.Find("Lightning_0");
		dm.myGUI.BeginEvent(seq.gameObject);
		Assert.Equal(-20f, GameObject.Find("Phylactery").transform.position.y);	// set up: the phylactery sunk
		Continue(Scenes.Last);
		// Two Continues pass the two waiting steps, and the intro runs after them.
		Continue(Scenes.Last);								// played to its end: the intro runs
		Assert.True(Player.RunUntil(() => bolt.gameObject.activeSelf, 300));
		Assert.True(seq.gNecroIntro.gIntroCam.enabled && dm.gBlockInput);
		Assert.True(Player.RunUntil(() => !seq.gNecroIntro.gIntroCam.enabled, 1200));
		Assert.False(bolt.gameObject.activeSelf || dm.gBlockInput);
		Assert.True(Player.RunUntil(() => !dm.gPauseGame && !dm.IsEventRunning(), 120));
		Assert.Equal(0f, GameObject.Find("Phylactery").transform.position.y);
		Vector3[] played = Places();
		// the intro's tiles are freed and the heroes' new ones held, but for the selected hero's own, as setEntity leaves it
		Vector3[] intro = { new Vector3(70, 0, -100), new Vector3(60, 0, -100), new Vector3(60, 0, -90), new Vector3(70, 0, -90) };
		// Every intro tile must be walkable, and each hero's tile must be walkable exactly when
		// that hero is the selected entity.
		bool Freed() => intro.All(p => Walkable(p)) && dm.gPlayerInfoList.All(h => Walkable(h.transform.position) == (h.transform == dm.GetEntity()));
		Assert.True(Freed());
		NoExceptions();

		// A fresh level for the skipped run, whose final places must equal those of the played
		// run.
		Restart();
		seq = LoadNecroIntro();
		dm = Scenes.Last.dm;
		dm.myGUI.BeginEvent(seq.gameObject);
		EngineHost.Frame();
		Scenes.Last.input.SkipCutscene();					// skipped: straight to FinalizeIntro
		// The skip ends with the fourth hero selected and the game unpaused.
		Assert.True(Player.RunUntil(() => dm.GetEntity() == dm.gPlayerInfoList[3].transform && !dm.gPauseGame, 120));
		Assert.False(seq.gNecroIntro.transform.Find("Sparks").gameObject.activeSelf);
		Assert.Equal(played, Places());
		Assert.True(Freed());
		Assert.False(dm.gBlockInput || dm.IsEventRunning());
		NoExceptions();
	}

	[Fact]
	public void ASelectTileStepConfirmsTheTileTheSelectionStepWaitedFor()
	{
		Scenes.LevelParts level = Boot();
		EventSequenceController controller = level.dungeonObject.GetComponent<EventSequenceController>();
		Transform tile = level.tiles[1, 2].transform;
		// A selection step on a tile, a SELECT_TILE step on the same tile and a waiting TURN_HUD
		// step.
		EventSequence seq = Sequence<EventSequence>("Walk", Lesson(TUTORIAL_ACTIONS.WAIT_FOR_SELECTION, tile.gameObject),
			Misc(MISC_ACTIONS.SELECT_TILE, tile.gameObject), Misc(MISC_ACTIONS.TURN_HUD));
		level.gui.BeginEvent(seq.gameObject);
		// Frames for the hero's move range, as in the start-event test.
		EngineHost.Run(30);

		Assert.True(level.dm.SelectTile(tile, null));			// the player's choice
		Assert.Same(tile, level.dm.GetSelected());
		// The SELECT_TILE step chooses the same tile again, which sends the hero on its way, and
		// the index moves to 2.
		Assert.True(Player.RunUntil(() => controller.gEventSequenceIndex == 2, 120));	// the step chose it again: go
		Assert.True(Player.RunUntil(() => level.heroes[0].GetTile() == tile, 300));
		// The last step waits, so Continue ends the sequence once the hero has arrived.
		Continue(level);
		Assert.False(seq.EventRunning() || level.dm.IsEventRunning());
		NoExceptions();
	}

	[Fact]
	public void ABannerQueuedBehindAnotherShowsWhenTheFirstFinishes()
	{
		Scenes.LevelParts level = Boot();
		DungeonMaster dm = level.dm;
		CombatOnOffScript banner = dm.combatOnOffText;
		Text title = banner.transform.Find("MainText").GetComponent<Text>();
		banner.gameObject.SetActive(true);					// as the DungeonMaster queues them
		dm.AddEventToQueue(banner.gameObject, "EndCombat", null);
		dm.AddEventToQueue(banner.gameObject, "StartCombat", null);
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 107), title.text);

		// The first Finish brings in the queued banner; the second ends the queue and lifts the
		// input block.
		banner.SendMessage("Finish");
		Assert.Equal(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 105), title.text);
		Assert.True(banner.gameObject.activeSelf);			// shown, so that its clip plays to its Finish
		Assert.True(dm.gBlockInput);
		banner.SendMessage("Finish");
		Assert.False(banner.gameObject.activeSelf || dm.gBlockInput || dm.IsEventRunning());
		NoExceptions();
	}

	[Fact]
	public void SkippingToALevelEndLeavesTheHudOffUnderTheEndPanel()
	{
		Scenes.LevelParts level = Boot();
		EventSequence seq = Sequence<EventSequence>("Outro", Misc(MISC_ACTIONS.SET_TEXT), Misc(MISC_ACTIONS.END_LEVEL));
		level.gui.BeginEvent(seq.gameObject);
		EngineHost.Frame();
		// The skip goes from the SET_TEXT step through END_LEVEL, leaving the level-cleared panel
		// up and the HUD at State 0.
		level.input.SkipCutscene();
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
		Assert.Equal(0, HudState(level));					// as when the last step is played
		Assert.False(seq.EventRunning() || level.dm.IsEventRunning());
		NoExceptions();
	}
}
