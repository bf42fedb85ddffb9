// The level's objects: triggers and what each of their events does, barricades, fog of war, trophies and achievements.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelObjectTests : GameTest
{
	static string LastMessage(Scenes.LevelParts level)
	{
		Transform log = level.uGUI.transform.Find("HUD Canvas/Player Stats/MessageText");
		return log.childCount == 0 ? "" : Regex.Replace(log.GetChild(log.childCount - 1).GetComponent<UnityEngine.UI.Text>().text, "<[^>]*>", "");
	}

	static TriggerEvent Event(TriggerTypes type, params GameObject[] objects)
	{
		TriggerEvent e = new TriggerEvent();
		e.eventType = type;
		e.eventObject = objects;
		e.objectiveList = objects;
		return e;
	}

	/// <summary>A trigger on the "Triggers" layer at (row, col), its tile holding it as the scene does; woken once set up.</summary>
	static TriggerInfo MakeTrigger(Scenes.LevelParts level, (int row, int col) at, params TriggerEvent[] events)
	{
		GameObject go = Host.Obj("Trigger " + at, level.dungeonObject.transform.Find("Triggers"));
		go.SetActive(false);
		go.transform.position = Scenes.Cell(at.row, at.col);
		TriggerInfo t = Host.Add<TriggerInfo>(go);
		t.gTriggerEvents = events;
		t.setDM(level.dm, level.dungeon);
		t.setPosition(go.transform.position);
		level.tiles[at.row, at.col].gTrigger = go.transform;
		go.SetActive(true);
		return t;
	}

	static GameObject Prop(string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	static void WaitQueue(Scenes.LevelParts level)
	{
		Player.RunUntil(() => !level.dm.IsEventRunning() && !level.dm.gBlockInput && !level.dm.gPauseGame, 600);
	}

	/// <summary>An enemy built in the level's dynamic layer as the scene holds it, hidden until the game brings it in.</summary>
	static EntityInfo HiddenEnemy(Scenes.LevelParts level, string name, (int row, int col) at)
	{
		GameObject hold = new GameObject("Hold");
		hold.SetActive(false);
		EntityInfo e = Scenes.Unit(name, hold.transform, at, true, 29, 10);
		e.transform.parent = level.dungeonObject.transform.Find("Dynamic");
		e.gameObject.SetActive(false);
		Object.DestroyImmediate(hold);
		return e;
	}

	/// <summary>Holds the event queue until released, as a running event does.</summary>
	public class QueueHolder : MonoBehaviour
	{
		public bool held;
		void Hold() { held = true; }
	}

	static QueueHolder HoldQueue(DungeonMaster dm)
	{
		QueueHolder h = new GameObject("Holder").AddComponent<QueueHolder>();
		dm.AddEventToQueue(h.gameObject, "Hold", null);
		Assert.True(h.held && dm.IsEventRunning());
		return h;
	}

	[Fact]
	public void AHeroSteppingOnATriggerFiresItsEvents()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		GameObject[] hidden = { Prop("Bridge A", false), Prop("Bridge B", false) };
		GameObject[] shown = { Prop("Rubble A", true), Prop("Rubble B", true) };
		TriggerEvent note = Event(TriggerTypes.Notification);
		note.notificationText = "A draft blows through the hall.";
		TriggerInfo trigger = MakeTrigger(level, (1, 2), note, Event(TriggerTypes.EnableObjects, hidden),
			Event(TriggerTypes.DisableObjects, shown), Event(TriggerTypes.OpenDoor, level.door.gameObject));
		Assert.All(hidden, h => Assert.False(h.activeSelf));

		Transform tile = level.tiles[1, 2].transform;
		Assert.True(dm.SelectTile(tile, null));
		Player.Watch(5);
		Assert.True(dm.SelectTile(tile, null));
		Player.RunUntil(() => !trigger.gameObject.activeSelf, 600);

		Assert.False(trigger.gameObject.activeSelf);		// spent
		Assert.Equal("A draft blows through the hall.", level.uGUI.GetComponent<uGUIComponents>().guNotificationText.text);
		Assert.All(hidden, h => Assert.True(h.activeSelf));
		Assert.All(shown, s => Assert.False(s.activeSelf));
		level.input.CloseNotification();
		WaitQueue(level);
		Assert.True(level.door.bOpen);
		Assert.False(dm.IsEventRunning());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AnAmbushWaitsForItsTimerAndSmokeThenBringsInItsEnemiesAndADoorOpenedBeforeItAdvancesTheQueueOnce()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		dm.gSmokeParticle = EngineHost.Asset(() => new GameObject("Smoke"));
		EntityInfo[] ambushers = { HiddenEnemy(level, "Goblin A", (3, 2)), HiddenEnemy(level, "Goblin B", (4, 2)) };
		TriggerEvent ambush = Event(TriggerTypes.Ambush, ambushers[0].gameObject, ambushers[1].gameObject);
		ambush.float1 = 1f;
		ambush.boolean1 = true;
		TriggerInfo trigger = MakeTrigger(level, (1, 2), Event(TriggerTypes.OpenDoor, level.door.gameObject), ambush);

		HoldQueue(dm);
		trigger.Trigger(level.heroes[0].transform);
		Assert.False(level.door.bOpen);			// waits its turn
		dm.NextEventFromQueue();				// the running event ends
		Assert.True(level.door.bOpen);
		EngineHost.Run(2);
		Assert.True(dm.gPauseGame);				// the smoke plays
		Assert.All(ambushers, a => Assert.False(a.gameObject.activeSelf));
		Assert.True(Player.RunUntil(() => ambushers[1].gameObject.activeSelf, 120));
		Assert.Contains(ambushers[0].transform, dm.GetEnemyList());
		Assert.Equal(level.tiles[4, 2].transform, ambushers[1].GetTile());
		Assert.False(dm.gPauseGame);
		Assert.False(dm.IsEventRunning());
	}

	[Fact]
	public void DoorEventsCloseLockUnlockAndToggleDoorsAndTheClosedDoorBlocksItsTileAgain()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		DoorInfo door = level.door;
		Vector3 at = door.transform.position;
		MakeTrigger(level, (1, 2), Event(TriggerTypes.OpenDoor, door.gameObject)).Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen && dm.CheckNodeAtPosition(at, 4));

		TriggerEvent closeAndLock = Event(TriggerTypes.CloseDoor, door.gameObject);
		closeAndLock.boolean1 = true;
		closeAndLock.int1 = 7;
		MakeTrigger(level, (2, 2), closeAndLock).Trigger(level.heroes[0].transform);
		Assert.False(door.bOpen);
		Assert.Equal(7, door.keyID);
		Assert.False(dm.CheckNodeAtPosition(at, 4));
		Assert.Equal(door.transform, level.tiles[Scenes.Door.row, Scenes.Door.col].getEntity());

		MakeTrigger(level, (3, 2), Event(TriggerTypes.UnlockDoor, door.gameObject)).Trigger(level.heroes[0].transform);
		Assert.Equal(0, door.keyID);
		TriggerInfo toggle = MakeTrigger(level, (3, 3), Event(TriggerTypes.ToggleAnyDoor, door.gameObject));
		toggle.gDestroyOnTrigger = false;
		toggle.Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen);
		toggle.Trigger(level.heroes[0].transform);
		Assert.False(door.bOpen);
		Assert.False(dm.IsEventRunning());
	}
}
