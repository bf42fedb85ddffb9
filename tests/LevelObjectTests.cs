// The level's objects: triggers and what each of their events does, barricades, fog of war, trophies and achievements.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the objects it needs under the layers the scene uses ("Triggers", "Dynamic",
/// "Static", "Chests"). It fires them directly or through a hero's move, then checks the level's
/// state, the DungeonMaster's queue and the engine host's error count.
/// </summary>
public class LevelObjectTests : GameTest
{
	/// <summary>
	/// Puts the same objects in both eventObject and objectiveList, so an event type that reads
	/// either field finds them; called with no objects, both fields get an empty array.
	/// </summary>
	static TriggerEvent Event(TriggerTypes type, params GameObject[] objects)
	{
		TriggerEvent e = new TriggerEvent();
		e.eventType = type;
		e.eventObject = objects;
		e.objectiveList = objects;
		return e;
	}

	/// <summary>
	/// Builds the trigger asleep and wakes it at once; call NewTrigger instead when fields must be
	/// set before the trigger wakes, as the objective test does.
	/// </summary>
	static TriggerInfo MakeTrigger(Scenes.LevelParts level, (int row, int col) at, params TriggerEvent[] events)
	{
		TriggerInfo t = NewTrigger(level, at, events);
		t.gameObject.SetActive(true);
		return t;
	}

	/// <summary>A trigger on the "Triggers" layer at (row, col), its tile holding it as the scene does; asleep until activated.</summary>
	static TriggerInfo NewTrigger(Scenes.LevelParts level, (int row, int col) at, params TriggerEvent[] events)
	{
		GameObject go = Host.Obj("Trigger " + at, level.dungeonObject.transform.Find("Triggers"));
		// The object stays inactive while TriggerInfo is added and filled in, so the component
		// cannot wake before its events, DungeonMaster and position are set.
		go.SetActive(false);
		go.transform.position = Scenes.Cell(at.row, at.col);
		TriggerInfo t = Host.Add<TriggerInfo>(go);
		t.gTriggerEvents = events;
		t.setDM(level.dm, level.dungeon);
		t.setPosition(go.transform.position);
		// Pointing the tile at the trigger is what lets a hero's move onto this tile reach it, as
		// in the stepping test.
		level.tiles[at.row, at.col].gTrigger = go.transform;
		return t;
	}

	static GameObject Prop(string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Lets frames run until no event runs, input is unblocked and the game is unpaused. The result
	/// of RunUntil is dropped, so reaching the 600 limit does not fail the test here; only the
	/// assertions after it can.
	/// </summary>
	static void WaitQueue(Scenes.LevelParts level)
	{
		Player.RunUntil(() => !level.dm.IsEventRunning() && !level.dm.gBlockInput && !level.dm.gPauseGame, 600);
	}

	/// <summary>An enemy built in the level's dynamic layer as the scene holds it, hidden until the game brings it in.</summary>
	static EntityInfo HiddenEnemy(Scenes.LevelParts level, string name, (int row, int col) at)
	{
		// The inactive holder keeps the unit asleep while Scenes.Unit builds it.
		GameObject hold = new GameObject("Hold");
		hold.SetActive(false);
		EntityInfo e = Scenes.Unit(name, hold.transform, at, true, 29, 10);
		e.transform.parent = level.dungeonObject.transform.Find("Dynamic");
		e.gameObject.SetActive(false);
		// The holder is destroyed only after the enemy has been moved out of it; destroying it
		// first would take the enemy with it.
		Object.DestroyImmediate(hold);
		return e;
	}

	/// <summary>Holds the event queue until released, as a running event does.</summary>
	public class QueueHolder : MonoBehaviour
	{
		/// <summary>
		/// Set when the queue calls Hold, so a test can tell the event has started.
		/// </summary>
		public bool held;
		/// <summary>
		/// Called by name through AddEventToQueue; it only sets the flag and never reports itself
		/// done, so the queue stays busy until the test calls NextEventFromQueue.
		/// </summary>
		void Hold() { held = true; }
	}

	static QueueHolder HoldQueue(DungeonMaster dm)
	{
		QueueHolder h = new GameObject("Holder").AddComponent<QueueHolder>();
		dm.AddEventToQueue(h.gameObject, "Hold", null);
		// With nothing else running, the queue starts Hold inside AddEventToQueue, so both checks
		// already hold when this returns.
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
		// The bridge pieces start hidden and the rubble shown, so each switch shows up in the
		// checks below.
		Assert.All(hidden, h => Assert.False(h.activeSelf));

		Transform tile = level.tiles[1, 2].transform;
		// The same tile is selected twice, five watched frames apart, which sends the hero onto
		// the trigger's tile.
		Assert.True(dm.SelectTile(tile, null));
		Player.Watch(5);
		Assert.True(dm.SelectTile(tile, null));
		Player.RunUntil(() => !trigger.gameObject.activeSelf, 600);

		Assert.False(trigger.gameObject.activeSelf);		// spent
		Assert.Equal("A draft blows through the hall.", level.uGUI.GetComponent<uGUIComponents>().guNotificationText.text);
		Assert.All(hidden, h => Assert.True(h.activeSelf));
		Assert.All(shown, s => Assert.False(s.activeSelf));
		// The door is checked only once the notification is closed and WaitQueue has drained the
		// queue.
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
		// Gives the DungeonMaster a smoke asset for the ambush to show.
		dm.gSmokeParticle = EngineHost.Asset(() => new GameObject("Smoke"));
		// Both enemies start inactive on (3,2) and (4,2), so the ambush has to bring them in.
		EntityInfo[] ambushers = { HiddenEnemy(level, "Goblin A", (3, 2)), HiddenEnemy(level, "Goblin B", (4, 2)) };
		TriggerEvent ambush = Event(TriggerTypes.Ambush, ambushers[0].gameObject, ambushers[1].gameObject);
		ambush.float1 = 1f;
		ambush.boolean1 = true;
		TriggerInfo trigger = MakeTrigger(level, (1, 2), Event(TriggerTypes.OpenDoor, level.door.gameObject), ambush);

		// With an event already running, the trigger's events are queued behind it instead of
		// starting at once.
		HoldQueue(dm);
		trigger.Trigger(level.heroes[0].transform);
		Assert.False(level.door.bOpen);			// waits its turn
		dm.NextEventFromQueue();				// the running event ends
		Assert.True(level.door.bOpen);
		EngineHost.Run(2);
		Assert.True(dm.gPauseGame);				// the smoke plays
		Assert.All(ambushers, a => Assert.False(a.gameObject.activeSelf));
		// Once the second enemy is active, the checks expect the first in the enemy list, the
		// second on tile (4,2), the pause lifted and nothing left running, so the queue moved on
		// once after the ambush.
		Assert.True(Player.RunUntil(() => ambushers[1].gameObject.activeSelf, 120));
		Assert.Contains(ambushers[0].transform, dm.GetEnemyList());
		Assert.Equal(level.tiles[4, 2].transform, ambushers[1].GetTile());
		Assert.False(dm.gPauseGame);
		Assert.False(dm.IsEventRunning());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void DoorEventsCloseLockUnlockAndToggleDoorsAndTheClosedDoorBlocksItsTileAgain()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		DoorInfo door = level.door;
		Vector3 at = door.transform.position;
		// Opening first makes the later close a real change; an open door's node passes
		// CheckNodeAtPosition.
		MakeTrigger(level, (1, 2), Event(TriggerTypes.OpenDoor, door.gameObject)).Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen && dm.CheckNodeAtPosition(at, 4));

		TriggerEvent closeAndLock = Event(TriggerTypes.CloseDoor, door.gameObject);
		// With boolean1 set, closing also locks the door with int1 as its key, here 7.
		closeAndLock.boolean1 = true;
		closeAndLock.int1 = 7;
		MakeTrigger(level, (2, 2), closeAndLock).Trigger(level.heroes[0].transform);
		Assert.False(door.bOpen);
		Assert.Equal(7, door.keyID);
		Assert.False(dm.CheckNodeAtPosition(at, 4));
		// Closed again, the door is once more its tile's entity, and its node fails the check.
		Assert.Equal(door.transform, level.tiles[Scenes.Door.row, Scenes.Door.col].getEntity());

		MakeTrigger(level, (3, 2), Event(TriggerTypes.UnlockDoor, door.gameObject)).Trigger(level.heroes[0].transform);
		// Unlocking resets keyID to 0.
		Assert.Equal(0, door.keyID);
		TriggerInfo toggle = MakeTrigger(level, (3, 3), Event(TriggerTypes.ToggleAnyDoor, door.gameObject));
		// Keeping the trigger alive lets it fire twice, so the toggle is seen both ways.
		toggle.gDestroyOnTrigger = false;
		toggle.Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen);
		toggle.Trigger(level.heroes[0].transform);
		Assert.False(door.bOpen);
		Assert.False(dm.IsEventRunning());
	}

	/// <summary>A teleport trigger as the scene holds it: its "Teleporter" child (TeleporterInfo, with its own "Teleporter" pad).</summary>
	static TriggerInfo MakeTeleport(Scenes.LevelParts level, (int row, int col) at, (int row, int col) to)
	{
		// The event carries only the destination tile; the pad built below carries TeleporterInfo
		// and the flash it shows.
		TriggerEvent e = Event(TriggerTypes.Teleport);
		e.teleportLocation = level.tiles[to.row, to.col].transform;
		TriggerInfo t = MakeTrigger(level, at, e);
		GameObject pad = Host.Obj("Teleporter", t.transform, typeof(AudioSource));
		Host.Obj("Teleporter", pad.transform);
		TeleporterInfo tp = Host.Add<TeleporterInfo>(pad);
		tp.tpActivated = EngineHost.Asset(() => new GameObject("Teleport Flash"));
		// One frame lets the new pad's components start before the trigger is fired.
		EngineHost.Run(1);
		return t;
	}

	[Fact]
	public void ATeleportMovesTheHeroToItsDestinationButNotOntoAnother()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo hero = level.heroes[0];
		// Scenes.HeroB is where the second hero stands, so this teleport is blocked.
		TriggerInfo blocked = MakeTeleport(level, (3, 3), Scenes.HeroB);
		blocked.Trigger(hero.transform);
		WaitQueue(level);
		Assert.Equal("The teleporter is blocked on the other side.", LastMessage(level));
		// A blocked teleport posts its message and leaves the hero on its starting cell (1,1).
		Assert.Equal(Scenes.Cell(1, 1), hero.transform.position);

		TriggerInfo teleport = MakeTeleport(level, (1, 2), (4, 1));
		teleport.Trigger(hero.transform);
		WaitQueue(level);
		Assert.Equal(Scenes.Cell(4, 1), hero.transform.position);
		Assert.Equal(level.tiles[4, 1].transform, hero.GetTile());
		// A used teleport trigger ends up inactive like any spent trigger.
		Assert.False(teleport.gameObject.activeSelf);
		Assert.False(level.dm.IsEventRunning());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ALeverMeetsAMultiStateObjective()
	{
		Scenes.LevelParts level = BootLevel();
		GameObject lever = Host.Obj("Lever", level.dungeonObject.transform.Find("Static"));
		Host.Anim(lever, Host.Clip("Lever Pull Down", 0.5f), Host.Clip("Lever Pull Up", 0.5f));
		LeverInfo leverInfo = Host.Add<LeverInfo>(lever);
		GameObject bridge = Prop("Bridge", false);
		TriggerInfo pull = MakeTrigger(level, (1, 2), Event(TriggerTypes.ToggleLever, lever));
		pull.gDestroyOnTrigger = false;
		TriggerInfo goal = MakeTrigger(level, (4, 4), Event(TriggerTypes.EnableObjects, bridge));
		// The goal fires only when its listed objects are in the listed states; here there is one
		// entry, the lever, which must be pulled down (true).
		goal.bMultiStateObjective = true;
		goal.gDestroyOnTrigger = false;
		goal.gObjectiveList = new[] { lever };
		goal.gObjectiveBoolList = new[] { true };

		goal.Trigger(level.heroes[0].transform);	// not met yet: nothing happens
		Assert.False(bridge.activeSelf);
		pull.Trigger(level.heroes[0].transform);
		Assert.True(leverInfo.bPulledDown);
		// The bridge appears with no further call on goal, so pulling the lever is what has the
		// objective checked again.
		Assert.True(bridge.activeSelf);
		// A second pull lifts the lever again; the bridge's state after that is not checked.
		pull.Trigger(level.heroes[0].transform);
		Assert.False(leverInfo.bPulledDown);
	}

	[Fact]
	public void AnObjectiveTriggerShowsItsRewardOnceEveryListedEnemyIsDead()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo second = HiddenEnemy(level, "Goblin", (4, 2));
		// The second enemy is brought in through the DungeonMaster, so both listed enemies are
		// live.
		dm.EnableEntity(second.transform);
		GameObject chest = Host.Obj("Reward Chest", level.dungeonObject.transform.Find("Chests"), typeof(ChestInfo), typeof(BoxCollider));
		// Built with no events and left asleep until bObjective, the list and the reward are set.
		TriggerInfo goal = NewTrigger(level, (4, 4));
		goal.bObjective = true;
		goal.gObjectiveList = new[] { level.enemy.gameObject, second.gameObject };
		goal.gReward = chest.GetComponent<ChestInfo>();
		goal.gameObject.SetActive(true);
		Assert.False(chest.activeSelf);

		level.enemy.TakeDamage(100, false);
		Assert.True(Player.RunUntil(() => !level.enemy.gameObject.activeSelf, 600));
		// With one of the two listed enemies dead, the reward stays hidden.
		Assert.False(chest.activeSelf);
		Vector3 at = second.transform.position;
		second.TakeDamage(100, false);
		Assert.True(Player.RunUntil(() => !second.gameObject.activeSelf, 600));
		Assert.True(chest.activeSelf);
		// The chest appears where the last enemy stood, at height 0: an enemy at (x, 0.5, z) would
		// give a chest at (x, 0, z).
		Assert.Equal(new Vector3(at.x, 0, at.z), chest.transform.position);
		Assert.False(dm.CheckNodeAtPosition(at, 4));	// the chest stands there
	}

	[Fact]
	public void TheEndOfLevelTriggerShowsTheLevelClearedPanel()
	{
		Scenes.LevelParts level = BootLevel();
		MakeTrigger(level, (1, 2), Event(TriggerTypes.EndOfLevel)).Trigger(level.heroes[0].transform);
		// EndOfLevel sets bGameOver and shows the panel at once, with no waiting on the queue.
		Assert.True(level.dm.bGameOver);
		Assert.True(level.uGUI.GetComponent<uGUIComponents>().levelClearedPanel.activeSelf);
	}

	[Fact]
	public void SecretDoorAndToggleEventsRevealTheDoorThatStaysOpenAndFlipTheObjects()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		GameObject secret = Host.Obj("Secret Door", level.dungeonObject.transform.Find("Dynamic"), typeof(BoxCollider));
		// The secret door is built inactive and woken only once its animator and SecretDoorInfo
		// are in place; setDM and setPosition come after it wakes.
		secret.SetActive(false);
		secret.transform.position = Scenes.Cell(4, 1);
		Host.Obj("Door", secret.transform, typeof(MeshRenderer));
		Host.Anim(secret, Host.Clip("Secret Door Open", 1f), Host.Clip("Secret Door Close", 1f));
		SecretDoorInfo door = Host.Add<SecretDoorInfo>(secret);
		secret.SetActive(true);
		door.setDM(dm, level.dungeon);
		door.setPosition(secret.transform.position);
		GameObject on = Prop("Torch On", true), off = Prop("Torch Off", false);
		TriggerEvent reveal = Event(TriggerTypes.SecretDoor, secret);
		// The test expects boolean1 on this event to keep the door open, which the check after 120
		// watched frames confirms.
		reveal.boolean1 = true;
		// Read first, so the test checks a rise of exactly one.
		int secrets = dm.statSecretsFound;

		MakeTrigger(level, (1, 2), reveal, Event(TriggerTypes.ToggleObjects, on, off)).Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen);
		// Opened, the door leaves its tile without an entity, and its node passes.
		Assert.Null(level.tiles[4, 1].getEntity());
		Assert.True(dm.CheckNodeAtPosition(secret.transform.position, 4));
		Assert.Equal(secrets + 1, dm.statSecretsFound);
		Assert.Contains("A secret has been revealed?", LastMessage(level));
		// ToggleObjects flips each listed object: the lit torch goes off and the unlit one on.
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
		Player.Watch(120);
		Assert.True(door.bOpen);							// it stays open

		// CloseSecretDoor undoes all three: closed, the entity of (4,1) again, its node blocked.
		MakeTrigger(level, (2, 2), Event(TriggerTypes.CloseSecretDoor, secret)).Trigger(level.heroes[0].transform);
		Assert.False(door.bOpen);
		Assert.Equal(secret.transform, level.tiles[4, 1].getEntity());
		Assert.False(dm.CheckNodeAtPosition(secret.transform.position, 4));
		// ToggleAnyDoor works on the secret door as well as on ordinary doors.
		MakeTrigger(level, (3, 2), Event(TriggerTypes.ToggleAnyDoor, secret)).Trigger(level.heroes[0].transform);
		Assert.True(door.bOpen);
		Assert.False(dm.IsEventRunning());
		level.tiles[4, 1].setEntity(level.enemy.transform);	// someone stands in the doorway: no wall shuts on it, the queue goes on
		MakeTrigger(level, (3, 3), Event(TriggerTypes.CloseDoor, secret), Event(TriggerTypes.OpenDoor, level.door.gameObject)).Trigger(level.heroes[0].transform);
		// The enemy is still the tile's entity, the door event queued after the close still ran,
		// and nothing is left running.
		Assert.Equal(level.enemy.transform, level.tiles[4, 1].getEntity());
		Assert.True(level.door.bOpen);
		Assert.False(dm.IsEventRunning());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void WaterRisesOnATriggerButWillNotDrainUnderAHeroAndAnEscortJoinsWhenItsTriggerFires()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		// The pool is the tile where the second hero stands, which is what later stops it
		// draining.
		TileInfo pool = level.tiles[Scenes.HeroB.row, Scenes.HeroB.col];
		pool.bWater = true;
		pool.gWaterObject = Host.Obj("Water", pool.transform);
		Host.Obj("Surface", pool.gWaterObject.transform);
		pool.Awake();							// the scene's water tile finds its surface on waking
		TriggerInfo lever = MakeTrigger(level, (1, 2), Event(TriggerTypes.ToggleWater, pool.gameObject));
		lever.gDestroyOnTrigger = false;

		lever.Trigger(level.heroes[0].transform);
		// Within the 300 limit the water is raised, and input is unblocked again.
		Assert.True(Player.RunUntil(() => pool.bWaterRaised, 300));
		Assert.False(dm.gBlockInput);
		lever.Trigger(level.heroes[0].transform);	// the dwarf stands in it
		Assert.Equal("There is a click, but nothing happens.", LastMessage(level));
		EngineHost.Run(150);
		// After 150 more runs the water is still raised.
		Assert.True(pool.bWaterRaised);

		// The villager is built under an inactive holder, so it stays asleep until StartEscort
		// brings it in.
		GameObject hold = new GameObject("Hold");
		hold.SetActive(false);
		EntityInfo villager = Scenes.Unit("Villager", hold.transform, (4, 1), false, 1, 5);
		// Drops the PlayerInfo the unit builder gave it and adds EscortBehavior in its place.
		Object.DestroyImmediate(villager.GetComponent<PlayerInfo>());
		Host.Add<EscortBehavior>(villager.gameObject);
		villager.transform.parent = level.dungeonObject.transform.Find("Dynamic");
		MakeTrigger(level, (3, 3), Event(TriggerTypes.StartEscort, villager.gameObject)).Trigger(level.heroes[0].transform);
		Assert.True(villager.gameObject.activeSelf);
		// StartEscort wakes the villager, makes it the DungeonMaster's escort and leaves it on
		// tile (4,1).
		Assert.Equal(villager.transform, dm.GetEscort());
		Assert.Equal(level.tiles[4, 1].transform, villager.GetTile());
		Assert.False(dm.IsEventRunning());
	}

	[Fact]
	public void AHeroBattersABarricadeUntilItBreaksAndFreesItsTile()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		TileInfo tile = level.tiles[1, 2];
		GameObject go = Host.Obj("Plank Barricade", level.dungeonObject.transform.Find("Dynamic"), typeof(BoxCollider));
		go.transform.position = tile.transform.position;
		Host.Obj("Planks", go.transform, typeof(MeshRenderer));
		DestructableInfo barricade = Host.Add<DestructableInfo>(go);
		// A durability of 2 means two blows: the first weakens the barricade, the second destroys
		// it.
		barricade.durability = 2;
		barricade.setDM(dm, level.dungeon);
		barricade.setPosition(go.transform.position);
		tile.gDestructable = barricade;
		tile.Start();							// the tile starts holding its barricade, as in the scene
		// While the barricade stands, its tile's node fails CheckNodeAtPosition.
		Assert.False(dm.CheckNodeAtPosition(tile.transform.position, 5));

		// Passing the barricade's object as the target has the hero attack it rather than walk
		// onto the tile.
		Assert.True(dm.SelectTile(tile.transform, go.transform));
		Player.Watch(5);
		Assert.True(dm.SelectTile(tile.transform, go.transform));
		Assert.True(Player.RunUntil(() => level.heroes[0].HasAttacked() && !dm.IsEventRunning(), 600));
		// One blow takes durability from 2 to 1, and the barricade stays.
		Assert.Equal(1, barricade.durability);
		Assert.Equal("The barricade shudders and weakens.", LastMessage(level));
		Assert.True(go.activeSelf);

		dm.StartCoroutine(barricade.TakeDurabilityDamage());	// the next blow
		Player.Watch(5);
		// At durability 1 the next blow breaks it: the object goes inactive, the tile's entity is
		// cleared and its node passes.
		Assert.Equal("The barricade has been destroyed!", LastMessage(level));
		Assert.False(go.activeSelf);
		Assert.Null(tile.getEntity());
		Assert.True(dm.CheckNodeAtPosition(tile.transform.position, 5));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	/// <summary>
	/// The host's physics for the fog: each floor tile within reach of a hero's "FogSphere" gets its trigger enter,
	/// as the sphere's collider would send it where the hero stands.
	/// </summary>
	static void FogSpheresTouchTiles(Scenes.LevelParts level)
	{
		// Runs hero by hero, so a tile near both heroes gets one OnTriggerEnter per hero.
		foreach (EntityInfo hero in level.heroes)
		{
			Transform sphere = hero.transform.Find("FogSphere");
			// Created only when missing, so later calls reuse the same sphere.
			if (sphere == null) sphere = Host.Obj("FogSphere", hero.transform, typeof(BoxCollider)).transform;
			sphere.localPosition = Vector3.zero;
			// Null cells in the grid are skipped. Reach is inclusive: a tile exactly 15 units from
			// the sphere still counts.
			foreach (TileInfo tile in level.tiles)
				if (tile != null && Vector3.Distance(tile.transform.position, sphere.position) <= 15f)
					tile.OnTriggerEnter(sphere.GetComponent<Collider>());
		}
	}

	[Fact]
	public void FogLiftsAroundThePartyAsItMovesAndStaysLiftedInTheSavedGame()
	{
		// Set before the scene loads, so the level starts under fog.
		PlayerPrefs.SetInt("bFogOfWar", 1);
		EngineHost.LoadScene(Scenes.Level);
		Scenes.LevelParts level = Scenes.Last;
		Player.RunUntil(() => Player.IntroFinished && !level.dm.gPauseGame && !level.dm.IsEventRunning(), 1200);
		TileInfo near = level.tiles[1, 2], ahead = level.tiles[1, 3], far = level.tiles[4, 4];
		WallInfo northWall = level.walls.Find(w => w.name == "Wall 0,2");
		// Under fog, even the tile next to the party starts unseen and undrawn.
		Assert.False(near.gInitiallyVisible || near.renderer.enabled);

		FogSpheresTouchTiles(level);
		Assert.True(near.gInitiallyVisible && near.renderer.enabled);
		Assert.True(northWall.gInitiallyVisible);
		// (1,3) and (4,4) lie more than 15 units from both heroes at the start.
		Assert.False(ahead.gInitiallyVisible || far.gInitiallyVisible);

		level.dm.CreateMoveTileCache();		// the moves open now that the tiles are seen
		Assert.True(level.dm.SelectTile(near.transform, null));
		Player.Watch(5);
		Assert.True(level.dm.SelectTile(near.transform, null));
		// The first hero now stands on (1,2), so the next touch reaches one tile further.
		Assert.True(Player.RunUntil(() => level.heroes[0].transform.position == near.transform.position, 300));
		FogSpheresTouchTiles(level);
		Assert.True(ahead.gInitiallyVisible);
		Assert.False(far.gInitiallyVisible);

		// The level is saved, the game goes back to the main menu and loads the level again;
		// gameWasLoaded below confirms the second level came from the save.
		level.input.SaveGame();
		Restart();
		Open(Scenes.MainMenu);
		EngineHost.LoadScene(Scenes.Level);
		EngineHost.Run(5);
		Assert.True(Scenes.Last.dm.gameWasLoaded);
		// Seen tiles and the wall stay seen and drawn, while (4,4), never seen, stays hidden.
		Assert.True(Scenes.Last.tiles[1, 3].gInitiallyVisible && Scenes.Last.tiles[1, 3].renderer.enabled);
		Assert.False(Scenes.Last.tiles[4, 4].gInitiallyVisible || Scenes.Last.tiles[4, 4].renderer.enabled);
		Assert.True(Scenes.Last.walls.Find(w => w.name == "Wall 0,2").gInitiallyVisible);
	}

	/// <summary>A trophy standing on the tile at (row, col), as the scene holds it.</summary>
	static TrophyInfo MakeTrophy(Scenes.LevelParts level, (int row, int col) at, int index)
	{
		GameObject go = Host.Obj("Trophy " + index, level.dungeonObject.transform.Find("Static"), typeof(AudioSource), typeof(BoxCollider));
		// The trophy is built inactive and woken only after trophyIndex and its tile's gTrophy are
		// set, so it wakes knowing which trophy it is.
		go.SetActive(false);
		go.transform.position = Scenes.Cell(at.row, at.col);
		Host.Obj("Statue", go.transform, typeof(MeshRenderer));
		TrophyInfo trophy = Host.Add<TrophyInfo>(go);
		trophy.trophyIndex = index;
		level.tiles[at.row, at.col].gTrophy = go.transform;
		go.SetActive(true);
		return trophy;
	}

	[Fact]
	public void ATrophyClickedOnANewGameIsMarkedAnnouncedAndCountedTowardTheTrophyAchievements()
	{
		Scenes.LevelParts level = BootLevel();
		// On Android the achievement calls go through PlayGameServices, whose Sent list is cleared
		// first so that only this test's calls are counted.
		Application.platform = RuntimePlatform.Android;
		Prime31.PlayGameServices.Sent.Clear();
		TrophyInfo trophy = MakeTrophy(level, (3, 3), 4);	// nothing has written "bTrophies" yet
		Assert.False(trophy.bFoundTrophy);

		Assert.True(trophy.OnObjectSelected(true));			// the click's ray hits it
		// The find is stored at index 4 of the "bTrophies" bool array, the trophy's own index.
		Assert.True(PlayerPrefsX.GetBoolArray("bTrophies")[4]);
		Assert.False(trophy.gameObject.activeSelf);
		Assert.Equal("You found the Dr. Jonas Phooey Trophy", level.uGUI.GetComponent<uGUIComponents>().guNotificationText.text);
		Assert.Contains(level.uGUI.GetComponentsInChildren<OverheadTextUgui>(), t => t.GetComponent<UnityEngine.UI.Text>().text == "Trophy!");
		// The first find unlocks ACHIEVEMENT_ID_1.
		Assert.Equal(new[] { "unlock ACHIEVEMENT_ID_1" }, Prime31.PlayGameServices.Sent);

		MakeTrophy(level, (3, 2), 9).OnObjectSelected(true);
		MakeTrophy(level, (3, 1), 2).OnObjectSelected(true);
		// Each later find adds 1 to ACHIEVEMENT_ID_2, so three finds leave one unlock and two
		// increments.
		Assert.Equal(new[] { "unlock ACHIEVEMENT_ID_1", "increment ACHIEVEMENT_ID_2 1", "increment ACHIEVEMENT_ID_2 1" }, Prime31.PlayGameServices.Sent);
		Assert.True(MakeTrophy(level, (4, 1), 4).bFoundTrophy);	// found before: it wakes as found
	}

	[Fact]
	public void CombatAchievementsSetTheirFlagsOnceAndReachGooglePlay()
	{
		Scenes.LevelParts level = BootLevel();
		Application.platform = RuntimePlatform.Android;
		Prime31.PlayGameServices.Sent.Clear();
		EntityInfo enemy = level.enemy;
		// An accuracy of 0 makes the hero's attack miss.
		level.heroes[0].getCurrentAttack().attackAccuracy = 0;
		enemy.setHealth(1);

		level.dm.FinalizeAttack(enemy.transform);		// the attack clip's event: a miss on a foe at 1 HP
		// A second miss adds nothing: the flag is already set, so only one unlock is sent.
		level.dm.FinalizeAttack(enemy.transform);
		Assert.True(PlayerPrefsScript.GetBool("ACHIEVEMENT_SwingAndMiss"));
		Assert.Equal(new[] { "unlock YOUR_SWING_AND_MISS_ACHIEVEMENT_ID" }, Prime31.PlayGameServices.Sent);

		Prime31.PlayGameServices.Sent.Clear();
		// Health is reset to full first, since the blow must come from full health.
		enemy.setHealth(enemy.getHealthMax());
		enemy.TakeDamage(enemy.getHealthMax() + 20, false);	// one blow from full health, 20 past it
		Assert.True(PlayerPrefsScript.GetBool("ACHIEVEMENT_DeadlyForce") && PlayerPrefsScript.GetBool("ACHIEVEMENT_Overkill"));
		// DamageMiser stays unset, and only the two unlocks are sent, in that order.
		Assert.False(PlayerPrefsScript.GetBool("ACHIEVEMENT_DamageMiser"));
		Assert.Equal(new[] { "unlock YOUR_ACHIEVEMENT_ID_DEADLY_FORCE", "unlock YOUR_ACHIEVEMENT_ID_OVERKILL" }, Prime31.PlayGameServices.Sent);
	}

	[Fact]
	public void FinishingAChapterSetsItsAchievementOnceAndReachesSteamAndGooglePlay()
	{
		EngineHost.RegisterScene(3, "03 Level 1-3", () => Scenes.BuildLevel());	// the chapter's last level
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(3);
		Scenes.LevelParts level = Scenes.Last;
		WaitQueue(level);
		Application.platform = RuntimePlatform.Android;
		Prime31.PlayGameServices.Sent.Clear();

		MakeTrigger(level, (1, 2), Event(TriggerTypes.EndOfLevel)).Trigger(level.heroes[0].transform);
		// A second EndOfLevel shows the achievement is not sent again: the Steam record holds one
		// entry, 0, and Google Play one unlock.
		MakeTrigger(level, (2, 2), Event(TriggerTypes.EndOfLevel)).Trigger(level.heroes[0].transform);
		Assert.True(PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap1"));
		Assert.Equal(new[] { 0 }, GameObject.Find("Steam Manager").GetComponent<SteamManager>().sent);
		Assert.Equal(new[] { "unlock " + GPGManager.destiny_island__mushrooms }, Prime31.PlayGameServices.Sent);
	}
}
