// Event sequences as a level scene holds them (the "Event Sequence" object with its steps, actors, "Event Text"), run
// the way the game starts them: at level start, from a trigger, from the monitors, the tutorial and the banners.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventTests : GameTest
{
	static GameObject holder;

	/// <summary>Loads the level without running a frame, adding what a level with events holds.</summary>
	static Scenes.LevelParts Load()
	{
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Scenes.Level);
		Scenes.LevelParts level = Scenes.Last;
		uGUIComponents ui = level.uGUI.GetComponent<uGUIComponents>();
		Host.Add<RectTransform>(ui.eventTextUgui);
		Host.Get<Text>(ui.eventTextUgui);
		holder = new GameObject("Event Sequence");
		new GameObject("Bobbing Arrow").transform.parent = holder.transform;
		new GameObject("Event Text");
		GameObject cam = Host.Obj("Cutscene Camera", null, typeof(Camera));
		Host.Anim(cam, Host.Clip("Flyby", 1f));
		level.dungeonObject.GetComponent<EventSequenceController>().cutsceneCamera = cam.GetComponent<Camera>();
		return level;
	}

	static bool Settled(Scenes.LevelParts level) => Player.IntroFinished && !level.dm.gPauseGame && !level.dm.IsEventRunning() && !level.gui.InputBlocked();

	/// <summary>An event sequence under the holder, playing <paramref name="steps"/>.</summary>
	static T Sequence<T>(string name, params SequenceContainerObject[] steps) where T : EventSequence
	{
		GameObject go = Host.Obj(name, holder.transform, typeof(AudioSource));
		T seq = Host.Add<T>(go);
		seq.sequence = steps;
		return seq;
	}

	static SequenceContainerObject Step(SEQUENCE_TYPES type, float timer = 0f)
	{
		SequenceContainerObject step = new SequenceContainerObject();
		Host.Serialized(step);
		step.sequenceType = type;
		step.bDontWaitForInput = timer > 0f;
		step.nextEventTimer = timer;
		return step;
	}

	static SequenceContainerObject Misc(MISC_ACTIONS action, GameObject obj = null, float timer = 0f)
	{
		SequenceContainerObject step = Step(SEQUENCE_TYPES.MISC_ACTION, timer);
		step.miscSequence.miscAction = action;
		step.miscSequence.@object = obj;
		return step;
	}

	static int HudState(Scenes.LevelParts level) => level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("State");

	static void NoExceptions() => Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception"));

	static SequenceContainerObject Camera(CAMERA_ACTIONS action, float timer = 0f)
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
		EventSequence start = Sequence<EventSequence>("Start", Misc(MISC_ACTIONS.SET_TEXT), Camera(CAMERA_ACTIONS.ENABLE_CUTSCENECAMERA, 0.5f));
		start.sequence[0].miscSequence.string1 = "Long ago...";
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
		Assert.True(Player.RunUntil(() => !start.EventRunning(), 60));
		Assert.False(cutscene.enabled);
		Assert.True(dm.cameraScript.GetCamera().enabled);
		Assert.False(dm.gBlockInput || dm.IsEventRunning());
		Assert.Equal(1, HudState(level));

		// a trigger on the tile next to the hero (the scene sets the tile's trigger): walking onto it plays its event
		EventSequence ambush = Sequence<EventSequence>("Ambush", Misc(MISC_ACTIONS.TURN_HUD));
		GameObject triggerGo = Host.Root("Trigger", typeof(TriggerInfo));
		TriggerEvent evt = new TriggerEvent();
		evt.cutsceneObject = ambush.gameObject;
		triggerGo.GetComponent<TriggerInfo>().gTriggerEvents = new[] { evt };
		TileInfo tile = level.tiles[1, 2];
		triggerGo.transform.parent = level.dungeonObject.transform.Find("Triggers");
		triggerGo.transform.position = tile.transform.position;
		tile.gTrigger = triggerGo.transform;
		triggerGo.SetActive(true);
		EngineHost.Run(30);						// the hero's move range is found
		Assert.True(dm.SelectTile(tile.transform, null));
		EngineHost.Frame();						// its path is found
		Assert.True(dm.SelectTile(tile.transform, null));	// again: go there
		Assert.True(Player.RunUntil(() => ambush.EventRunning(), 300));
		Assert.True(dm.gBlockInput);
		Assert.Equal(0, HudState(level));
		level.input.NextEvent();
		Assert.False(ambush.EventRunning() || dm.gBlockInput || dm.IsEventRunning());
		NoExceptions();
	}
}
