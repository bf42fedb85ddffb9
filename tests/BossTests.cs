// The boss levels: each built as its scene holds it (the host's level plus the boss's own objects), booted through the
// loader by its level name, and its mechanic played the way the game starts it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Boss levels booted through the loader, each with its own Boot method whose build lambda fills
/// the instance fields below when the level is built; a test must call that Boot method before it
/// reads those fields.
/// </summary>
public class BossTests : GameTest
{
	/// <summary>Registers the level under <paramref name="name"/>, goes through the loader to it and waits until the party may act.</summary>
	static Scenes.LevelParts Boot(string name, Type dungeon, Type master, Action<Scenes.LevelParts, List<GameObject>> extra)
	{
		// The lambda puts off BuildLevel until the scene is loaded under this name, so the extra
		// callback, and the fields it sets, run at load time and not here.
		EngineHost.RegisterScene(Scenes.Level, name, () => Scenes.BuildLevel(dungeon, master, extra));
		// Turns fog of war off and stores the level name the test asks for before the loader scene
		// is loaded.
		PlayerPrefs.SetInt("bFogOfWar", 0);
		PlayerPrefs.SetString("LevelName", name);
		PlayerPrefsScript.bQuitToMain = false;	// as the program starts (a test before may have quit to the menu)
		EngineHost.LoadScene(Scenes.Loader);
		// Fails the test if the named level is not loaded within 300 frames, so Scenes.Last is
		// read only after that load.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == name, 300));
		Scenes.LevelParts level = Scenes.Last;
		DungeonMaster dm = level.dm;
		// The result is not asserted here. A level that never settles within 1200 frames is left
		// to the test's own checks. Besides the intro, it waits out both pause flags, running
		// events and blocked GUI input.
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.GetDMPaused() && !dm.IsEventRunning() && !level.gui.InputBlocked(), 1200);
		return level;
	}

	// (a Transform enumerates its children, so xunit's Contains would compare units by their children)
	static bool Enemy(Scenes.LevelParts level, Component unit) => Array.IndexOf(level.dm.GetEnemyList(), unit.transform) >= 0;

	/// <summary>More clips for a unit; its idle stays the clip that plays on its own.</summary>
	static void AddClips(Component unit, params AnimationClip[] clips)
	{
		// The idle clip is read before Host.Anim adds the clips.
		AnimationClip idle = unit.GetComponent<Animation>().clip;
		// Host.Anim returns the Animation. Setting its clip back to the saved idle keeps the added
		// clips from becoming the one that plays on its own.
		Host.Anim(unit.gameObject, clips).clip = idle;
	}

	/// <summary>A root woken before the "Dungeon" (the level's masters look it up in their Awake).</summary>
	static GameObject RootBeforeDungeon(Scenes.LevelParts p, List<GameObject> roots, string name, params Type[] components)
	{
		// Made as a root of its own so that the Insert below can place it in the wake order.
		GameObject go = Host.Root(name, components);
		// Inserting at the Dungeon's index puts the new root just ahead of it. If the dungeon
		// object is not in roots, IndexOf gives -1 and Insert throws ArgumentOutOfRangeException.
		roots.Insert(roots.IndexOf(p.dungeonObject), go);
		return go;
	}

	/// <summary>Ends the heroes' turn as the End Turn button does and runs until the turn is theirs again.</summary>
	static bool EndTurnAndWait(Scenes.LevelParts level)
	{
		// Unlike BossScenes.EnemyTurn, this does not wait for the hero's path caches or for
		// IsEventRunning, and it allows 3000 frames.
		DungeonMaster dm = level.dm;
		level.input.EndTurn();
		// Two frames pass between the end-turn request and its confirmation.
		Player.Watch(2);
		level.input.ConfirmEndTurnUGui(true);
		bool enemyTurn = false;
		// The |= latches enemyTurn the first frame bPlayerTurn is false. Without it, the
		// still-running heroes' turn would end the wait at once. For example, frames with
		// bPlayerTurn true, false, false, true finish on the fourth, once input is unblocked.
		return Player.RunUntil(() => (enemyTurn |= !dm.bPlayerTurn) && dm.bPlayerTurn && !dm.gBlockInput, 3000) && enemyTurn;
	}

	/// <summary>An event asset as the level's event objects carry it: it counts its plays and ends at once.</summary>
	public class PlayedEvent : EventSequence
	{
		/// <summary>
		/// Counts BeginEvent calls. The tests assert 1 to show that an event ran exactly once.
		/// </summary>
		public int played;
		/// <summary>
		/// Empty overrides keep the base EventSequence's Awake and Start from running, so the bare
		/// GameObject needs no sequence data.
		/// </summary>
		public override void Awake() { }
		public override void Start() { }
		/// <summary>
		/// Finishes at once instead of playing steps, which returns control to the dungeon master's
		/// event queue.
		/// </summary>
		public override void BeginEvent(GameObject eventObject)
		{
			played++;
			// Looks the master up by the "Dungeon" name on every play. A scene without that object
			// gives a null and throws here.
			GameObject.Find("Dungeon").GetComponent<DungeonMaster>().NextEventFromQueue();
		}
	}

	/// <summary>
	/// The new root keeps the given name, so tests and the level's own lookups find the event with
	/// GameObject.Find.
	/// </summary>
	static PlayedEvent Event(string name) => Host.Add<PlayedEvent>(new GameObject(name));

	/// <summary>A unit's step onto the tile at (row, col), as its move sets the tile's occupant on arrival.</summary>
	static void Step(Scenes.LevelParts level, int row, int col, Component unit) => level.tiles[row, col].setEntity(unit ? unit.transform : null);

	//==================================================================================================
	// GK: the goblin king
	GoblinPool pool;
	/// <summary>
	/// The three pooled peons in the same order as pool.goblinList, so an index names the same peon
	/// in both.
	/// </summary>
	EntityInfo[] peons;

	/// <summary>
	/// Builds the goblin king's arena. The camera and pool wake before the Dungeon, the king stands
	/// outside the grid, three inactive peons wait at the origin, and each spawning pool gets two
	/// doors and two target tiles.
	/// </summary>
	Scenes.LevelParts BootGoblinKing()
	{
		return Boot("Goblin King", typeof(GKDungeon), typeof(GKDungeonMaster), (p, roots) =>
		{
			Transform dynamic = BossScenes.Layer(p, "Dynamic");
			// Tagged MainCamera but disabled. The summon test checks that it is disabled again
			// once the enemy turn ends.
			GameObject cam = RootBeforeDungeon(p, roots, "GoblinCam", typeof(Camera));
			cam.tag = "MainCamera";
			cam.GetComponent<Camera>().enabled = false;
			pool = RootBeforeDungeon(p, roots, "GoblinPool", typeof(GoblinPool)).GetComponent<GoblinPool>();
			p.dm.gCamera = BossScenes.Layer(p, "Camera").gameObject;
			GameObject king = Host.Root("Goblin King", typeof(King));	// on his throne, out of the fight
			// The 1 s Attack clip raises FinishSummon at 0.8 s, which is the point in the
			// animation where the summon is completed.
			Host.Anim(king, Host.Loop(Host.Clip("Idle1", 2f)), Host.Clip("Attack", 1f, "FinishSummon", 0.8f));
			roots.Add(king);
			pool.goblinKing = king;
			// One peon fewer than the two summoned per turn times two turns, so the second summon
			// in ADeadPeonGoesBackToThePool must reuse a returned peon.
			peons = new EntityInfo[3];
			for (int i = 0; i < peons.Length; i++)
			{
				peons[i] = Scenes.Unit("Peon " + i, dynamic, (0, 0), true, 31, 10);	// kept at the origin until summoned
				Host.Add<Peon>(peons[i].gameObject);
				peons[i].gameObject.SetActive(false);
			}
			// ConvertAll keeps the order of peons, so goblinList[i] is peons[i].gameObject.
			pool.goblinList = Array.ConvertAll(peons, e => e.gameObject);
			GameObject doors = Host.Root("Goblin Doors");
			roots.Add(doors);
			// The outer loop runs for as many pools as GoblinPool's spawnInfo holds. Pools 0 and 1
			// target row 4, columns 1 and 2. The later pools target column 4, rows 2 and 3.
			for (int i = 0; i < pool.spawnInfo.Length; i++)	// pools 0, 1 by the south wall, 2, 3 by the east wall
			{
				pool.spawnInfo[i] = new SpawningPool();
				for (int j = 0; j < 2; j++)
				{
					(int row, int col) at = i < 2 ? (4, 1 + j) : (2 + j, 4);
					GameObject door = Host.Obj("Goblin Door " + i + j, doors.transform, typeof(GoblinDoorInfo), typeof(BoxCollider), typeof(AudioSource));
					// Each door stands one cell past its target in the wall. Pool 0 with j = 1
					// targets (4,2) from a door at (5,2). Pool 2 with j = 1 targets (3,4) from a
					// door at (3,5).
					door.transform.position = Scenes.Cell(i < 2 ? 5 : at.row, i < 2 ? at.col : 5);
					Host.Obj("Door", door.transform, typeof(MeshRenderer));
					// Turning off playAutomatically keeps the doors shut at load. The open clip
					// raises DisableDoor and the close clip raises EnableDoor, each 0.5 s in.
					Host.Anim(door, Host.Clip("Secret Door Open", 0.5f, "DisableDoor", 0.5f), Host.Clip("Secret Door Close", 0.5f, "EnableDoor", 0.5f)).playAutomatically = false;
					// Writes indexes 0 and 1 of sourceDoor and targetTile without creating the
					// arrays, so a new SpawningPool must already hold arrays of at least two.
					pool.spawnInfo[i].sourceDoor[j] = door.transform;
					pool.spawnInfo[i].targetTile[j] = p.tiles[at.row, at.col].transform;
				}
			}
		});
	}

	[Fact]
	public void GoblinKingSummonsPeonsThroughTheDoorsOnTheEnemyTurnAndTheTurnGoesOn()
	{
		Scenes.LevelParts level = BootGoblinKing();
		Assert.False(peons[0].gameObject.activeSelf);

		Assert.True(EndTurnAndWait(level));

		Assert.False(pool.bSpawningGoblins);	// every door it opened has closed
		Assert.False(GameObject.Find("GoblinCam").GetComponent<Camera>().enabled);
		// After one enemy turn exactly the first two pooled peons are out and the third is still
		// held back.
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(peons, e => e.gameObject.activeSelf));
		Assert.True(Enemy(level, peons[0]));
		Assert.True(Enemy(level, peons[1]));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ADeadPeonGoesBackToThePoolAndIsSummonedAgain()
	{
		Scenes.LevelParts level = BootGoblinKing();
		Assert.True(EndTurnAndWait(level));
		peons[0].TakeDamage(100, false);
		// Not asserted. The position and enemy-list checks that follow show whether the peon went
		// back to the pool.
		Player.RunUntil(() => !peons[0].gameObject.activeSelf, 300);
		Assert.Equal(Vector3.zero, peons[0].transform.position);
		Assert.False(Enemy(level, peons[0]));

		Assert.True(EndTurnAndWait(level));	// two in the field of three: the king summons the dead one and the last

		Assert.Equal(new[] { true, true, true }, Array.ConvertAll(peons, e => e.gameObject.activeSelf));
		Assert.True(Enemy(level, peons[0]));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// DK: the death knight
	DKEntityInfo knight;
	/// <summary>
	/// The two plates that spray, at (3,3) under the knight and (3,4) beside him.
	/// </summary>
	AcidTrigger[] sprays;

	/// <summary>
	/// Builds the death knight's hall on the plain Dungeon with its own master, along with the
	/// knight's armour parts, his shield and the four acid plates.
	/// </summary>
	Scenes.LevelParts BootDeathKnight()
	{
		return Boot("Death Knight", typeof(Dungeon), typeof(DKDungeonMaster), (p, roots) =>
		{
			knight = (DKEntityInfo)Scenes.Unit("Death Knight", BossScenes.Layer(p, "Dynamic"), (3, 3), true, 32, 10, typeof(DKEntityInfo), typeof(DKEnemyBehavior));
			GameObject k = knight.gameObject;
			AddClips(knight, Host.Clip("Attack2", 1f), Host.Clip("Attack3", 1f));
			// Three attack entries, each the first attack, line up with the three impact
			// animations made below and with the added Attack2 and Attack3 clips.
			knight.attacks = new[] { knight.attacks[0], knight.attacks[0], knight.attacks[0] };
			knight.gAttackImpact = new Animation[3];
			for (int i = 0; i < 3; i++) knight.gAttackImpact[i] = Host.Anim(Host.Obj("Impact " + i, k.transform), Host.Clip("Impact", 0.5f));
			knight.gDKUnBrokenBip01 = Host.Obj("Bip01", k.transform);
			knight.gDKBrokenBip01 = Host.Obj("Bip01 Broken", k.transform);
			knight.gDKBrokenSMesh = Host.Obj("Broken Mesh", k.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
			// A five-turn SHIELD effect. The knight is expected to hold it at start and after a
			// hit, and to lose it once the third acid breaks his armour.
			knight.DKShieldEffect.statusType = statusEffects.SHIELD;
			knight.DKShieldEffect.statusID = 20;
			knight.DKShieldEffect.turnDuration = 5;
			knight.stats.healthMax = knight.curHealth = 60;
			// These events are found by the knight's fields. The outro only exists by name and is
			// looked up by the tests later.
			knight.isWorkingEvent = Event("Acid Works").gameObject;
			knight.armorRemovedEvent = Event("Armor Removed").gameObject;
			Event("Death Knight Outro");
			// two plates the heroes stand on; the spray plates under the knight and beside him
			Transform triggers = BossScenes.Layer(p, "Triggers");
			(int, int)[] at = { (4, 1), (4, 2), (3, 3), (3, 4) };
			AcidTrigger[] all = new AcidTrigger[4];
			for (int i = 0; i < 4; i++)
			{
				all[i] = Host.Obj("Acid " + i, triggers, typeof(AcidTrigger)).GetComponent<AcidTrigger>();
				all[i].transform.position = Scenes.Cell(at[i].Item1, at[i].Item2);
				// Sets the plate as the tile's gTrigger, the link through which a Step onto that
				// tile reaches the plate.
				p.tiles[at[i].Item1, at[i].Item2].gTrigger = all[i].transform;
			}
			sprays = new[] { all[2], all[3] };
			// Only plates 0 and 1 get objectives and links. The two must both be occupied, and
			// then the linked plates 2 and 3 spray whoever stands on them.
			for (int i = 0; i < 2; i++)
			{
				all[i].gObjectiveList = new[] { all[0].gameObject, all[1].gameObject };
				all[i].gLinkedTriggers = new[] { all[2].transform, all[3].transform };
			}
		});
	}

	[Fact]
	public void AcidPlatesSprayTheirOccupantsWhenAllAreTakenAndEatTheKnightsArmour()
	{
		Scenes.LevelParts level = BootDeathKnight();
		EntityInfo a = level.heroes[0], b = level.heroes[1];
		// Puts the knight and the level's skeleton on the two spray plates, so both should take
		// the acid.
		Step(level, 3, 3, knight);
		Step(level, 3, 4, level.enemy);
		int knightHealth = knight.getHealth(), skeletonHealth = level.enemy.getHealth();

		Step(level, 4, 1, a);						// one plate of two: nothing yet
		Assert.Equal(0, knight.gAcidCount);
		Step(level, 4, 2, b);						// both taken: the spray plates hit whoever stands on them
		// Thirty frames for the spray to land before the health checks.
		Player.Watch(30);

		Assert.Equal(1, knight.gAcidCount);
		Assert.True(knight.getHealth() < knightHealth);
		Assert.True(level.enemy.getHealth() < skeletonHealth);
		Assert.Equal(1, knight.isWorkingEvent.GetComponent<PlayedEvent>().played);
		// Stepping off and back on the second plate re-completes the objective. The count staying
		// at 1 shows that the spray does not repeat within the same turn.
		Step(level, 4, 2, null);
		Step(level, 4, 2, b);						// sprayed already: the plates wait for the knight's turn
		Assert.Equal(1, knight.gAcidCount);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheKnightIsShieldedAndStrikesBackUntilTheThirdAcidShattersHisArmourAndHisDeathEndsTheLevel()
	{
		Scenes.LevelParts level = BootDeathKnight();
		Assert.True(knight.HasEffect(knight.DKShieldEffect));
		// A shielded hit of 8 should set off the Attack3 counter-strike.
		knight.TakeDamage(8, true);
		Assert.True(knight.IsAnimPlaying("Attack3"));			// the counter-strike
		Assert.True(knight.HasEffect(knight.DKShieldEffect));	// renewed after the hit
		knight.ApplyAcid();
		knight.ApplyAcid();
		Assert.Equal(1, knight.stats.defense);					// two acids: the armour holds
		// Sixty frames pass between the second and third acid.
		Player.Watch(60);

		knight.ApplyAcid();
		// After the third acid the defense reads 24, where after two it read 1.
		Assert.Equal(24, knight.stats.defense);
		Assert.False(knight.HasEffect(knight.DKShieldEffect));
		Assert.Equal(1, knight.armorRemovedEvent.GetComponent<PlayedEvent>().played);
		// Once the armour is gone, a hit no longer sets off the counter-strike.
		knight.TakeDamage(1, true);
		Assert.False(knight.IsAnimPlaying("Attack3"));

		knight.TakeDamage(100, true);
		Assert.True(Player.RunUntil(() => level.dm.bGameOver, 300));
		Assert.Equal(1, GameObject.Find("Death Knight Outro").GetComponent<PlayedEvent>().played);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// AC: the possession boss
	ACDungeon ac;
	LightningCage cage;
	Reanimator reanimator;
	EntityInfo[] risen;

	/// <summary>
	/// Every AC unit shares model index 33 and starts at 200 health.
	/// </summary>
	static EntityInfo BossUnit(string name, Transform layer, (int, int) at, bool enemy, Type info, Type brain)
	{
		EntityInfo e = Scenes.Unit(name, layer, at, enemy, 33, 10, info, brain);
		e.stats.healthMax = e.curHealth = 200;
		return e;
	}

	/// <summary>Plain parts a scene object holds by name (pyramid and rod pieces).</summary>
	static GameObject Parts(GameObject go, params string[] names)
	{
		// A part named Impact gets ExplodeAllTheThings. Every other part is only a MeshRenderer.
		foreach (string n in names) Host.Obj(n, go.transform, n == "Impact" ? typeof(ExplodeAllTheThings) : typeof(MeshRenderer));
		return go;
	}

	Scenes.LevelParts BootPossession()
	{
		Scenes.Size = 14;	// the ghost's fixed flight points lie at x 100-105, z -60 to -110
		return Boot("Possession", typeof(ACDungeon), typeof(ACDungeonMaster), (p, roots) =>
		{
			Transform dynamic = BossScenes.Layer(p, "Dynamic");
			// The cast holds because BuildLevel was given typeof(ACDungeon) for this level.
			ac = (ACDungeon)p.dungeon;
			// The merged, hero and ghost forms all start on (6,6), the cage's inner tile in the
			// first three phases.
			EntityInfo merged = BossUnit("Aegon", dynamic, (6, 6), true, typeof(PossessedInfo), typeof(PossessedBehavior));
			// The clips must be added before slam.attackAnim reads the SlamStaff state from the
			// Animation.
			AddClips(merged, Host.Clip("SlamStaff", 1f, "FinalizeAoEAttack", 0.5f));
			attackStats slam = new attackStats();
			Host.Serialized(slam);
			slam.attackName = "Slam Staff";
			slam.attackShape = AttackShapes.AoE;
			slam.attackAnim = merged.GetComponent<Animation>()["SlamStaff"].clip;
			// The AoE slam sits at index 1 and the other three slots reuse the first attack.
			merged.attacks = new[] { merged.attacks[0], slam, merged.attacks[0], merged.attacks[0] };
			// The hero form is the only non-enemy of the three and gets no info or brain type.
			EntityInfo hero = BossUnit("Aegon the Hero", dynamic, (6, 6), false, null, null);
			EntityInfo ghost = BossUnit("Aegon's Ghost", dynamic, (6, 6), true, typeof(GhostInfo), typeof(GhostBehavior));
			AddClips(ghost, Host.Clip("Merge", 1f, "BeginMerge", 0.5f));
			ac.gAegonMerged = merged.gameObject;
			ac.gAegonPlayer = hero.gameObject;
			ac.gAegonGhost = ghost.gameObject;
			ac.gPossessEffect = Host.Obj("Possess Effect", p.dungeonObject.transform);
			p.dm.gSmokeParticle = EngineHost.Asset(() => new GameObject("Smoke"));
			Event("Dont Hit Aegon");
			Event("TheEnd");

			// the cage of each phase: plates (7,5) and (7,7) around the inner tile (6,6); outer tiles (5,6), (7,6)
			GameObject cages = Host.Root("Cages", typeof(LightningCage));
			roots.Add(cages);
			cage = cages.GetComponent<LightningCage>();
			cage.gCageList = new GameObject[4];
			cage.gTileList = new LightningCage.Cage[4];
			cage.gRaiseWater = new TriggerInfo[4];
			Transform triggers = BossScenes.Layer(p, "Triggers");
			for (int phase = 0; phase < 4; phase++)
			{
				cage.gCageList[phase] = Host.Obj("Cage " + phase, cages.transform, typeof(MeshRenderer));
				cage.gCageList[phase].SetActive(false);
				LightningCage.Cage c = cage.gTileList[phase] = new LightningCage.Cage();
				c.externalList = new[] { p.tiles[5, 6].transform, p.tiles[7, 6].transform };
				// Phases 0 to 2 trap the inner tile (6,6). Phase 3's inside is row 10, columns 9
				// to 11, where the last-phase test expects the raised dead.
				c.internalList = phase < 3 ? new[] { p.tiles[6, 6].transform } : new[] { p.tiles[10, 9].transform, p.tiles[10, 10].transform, p.tiles[10, 11].transform };
				c.highlightList = new GameObject[8];
				for (int i = 0; i < 8; i++) c.highlightList[i] = Host.Obj("Highlight " + phase + i, cages.transform, typeof(MeshRenderer));
				GameObject pyramid = Parts(Host.Obj("Pyramid " + phase, cages.transform, typeof(PyramidInfo), typeof(BoxCollider)), "Short", "Impact", "Fire02", "Glow01");
				c.pyramidList = new[] { pyramid.GetComponent<PyramidInfo>() };
				// Each phase's Raise Water trigger toggles the water on tile (9, 2 + phase). Phase
				// 0 floods (9,2), which the phase-advance test waits for.
				cage.gRaiseWater[phase] = Host.Obj("Raise Water " + phase, triggers, typeof(TriggerInfo)).GetComponent<TriggerInfo>();
				TriggerEvent flood = new TriggerEvent();
				flood.eventType = TriggerTypes.ToggleWater;
				flood.eventObject = new[] { p.tiles[9, 2 + phase].gameObject };
				cage.gRaiseWater[phase].gTriggerEvents = new[] { flood };
				TileInfo water = p.tiles[9, 2 + phase];
				water.bWater = true;
				water.gWaterObject = Host.Obj("Water", water.transform);
				Host.Obj("Surface", water.gWaterObject.transform, typeof(MeshRenderer));
				// Every phase starts with no plates. Only phase 0 gets the two plates made below.
				c.triggerList = new CageTrigger[0];
			}
			CageTrigger[] plates = new CageTrigger[2];
			for (int i = 0; i < 2; i++)
			{
				plates[i] = Host.Obj("Cage Plate " + i, triggers, typeof(CageTrigger)).GetComponent<CageTrigger>();
				// Plates at (7,5) for i = 0 and (7,7) for i = 1, on either side of (7,6).
				plates[i].transform.position = Scenes.Cell(7, 5 + 2 * i);
				p.tiles[7, 5 + 2 * i].gTrigger = plates[i].transform;
			}
			// Both plates list both as objectives, so the cage needs each of them occupied.
			foreach (CageTrigger plate in plates) plate.gObjectiveList = new[] { plates[0].gameObject, plates[1].gameObject };
			cage.gTileList[0].triggerList = plates;
			roots.Add(Parts(Host.Root("Lightning Rod"), "Impact"));
			// Woken before the Dungeon, like the other roots the masters look up in Awake.
			reanimator = RootBeforeDungeon(p, roots, "Reanimator", typeof(Reanimator)).GetComponent<Reanimator>();
			risen = new EntityInfo[3];
			for (int i = 0; i < risen.Length; i++)
			{
				risen[i] = Scenes.Unit("Risen " + i, dynamic, (0, 0), true, 34, 10);
				Host.Add<ReanimatedInfo>(risen[i].gameObject);
				risen[i].gameObject.SetActive(false);	// buried at the origin until raised
			}
			// All three risen units sit inactive at the origin. The last phase is expected to
			// raise two of them.
			reanimator.gReanimateList = Array.ConvertAll(risen, e => e.gameObject);
		});
	}

	[Fact]
	public void ThePossessedHeroShrugsOffHitsSplitsWhenHealedAndTheGhostMergesBackOnItsTurn()
	{
		Scenes.LevelParts level = BootPossession();
		PossessedInfo merged = ac.gAegonMerged.GetComponent<PossessedInfo>();
		EntityInfo hero = ac.gAegonPlayer.GetComponent<EntityInfo>(), ghost = ac.gAegonGhost.GetComponent<EntityInfo>();
		Assert.True(Enemy(level, merged));
		Assert.False(ac.gAegonGhost.activeSelf);

		// A 9-point hit on the possessed form leaves full health and plays "Dont Hit Aegon" once.
		merged.TakeDamage(9, true);
		Player.Watch(5);
		Assert.Equal(merged.getHealthMax(), merged.getHealth());
		Assert.Equal(1, GameObject.Find("Dont Hit Aegon").GetComponent<PlayedEvent>().played);

		merged.TakeDamage(-5, true);			// healed: the hero comes out and the ghost flies off
		Assert.True(Player.RunUntil(() => Enemy(level, ghost), 300));
		Assert.False(ac.gAegonMerged.activeSelf);
		Assert.Contains(hero.transform, level.dm.GetPlayerList());
		Assert.Equal(hero.getHealthMax(), hero.getHealth());
		// The ghost's first flight point, inside the 14-cell grid at x 100, z -60.
		Assert.Equal(new Vector3(100, 0, -60), ghost.transform.position);

		Assert.True(EndTurnAndWait(level));		// the ghost's turn: it flies back into the hero
		Assert.True(ac.gAegonMerged.activeSelf);
		Assert.False(ac.gAegonGhost.activeSelf);
		Assert.False(ac.gAegonPlayer.activeSelf);
		// The hero form leaves the player list once it is merged back.
		Assert.Equal(-1, Array.IndexOf(level.dm.GetPlayerList(), hero.transform));
		Assert.True(Enemy(level, merged));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AllCagePlatesTakenActivateTheCageAndTheSplitGhostIsTrappedOnItsRim()
	{
		Scenes.LevelParts level = BootPossession();
		EntityInfo ghost = ac.gAegonGhost.GetComponent<EntityInfo>();
		Step(level, 7, 5, level.heroes[0]);		// one plate of two
		Assert.False(cage.bCageActive);
		CageTrigger plate = cage.gTileList[0].triggerList[0];	// a saved plate loads back the hero on it
		ESCageTriggerSaver saver = Host.Add<ESCageTriggerSaver>(plate.gameObject);
		// The saver records the occupant, gEntity is cleared, and the load must bring back the
		// same transform.
		saver.EasySave(new SaveMessage(2, Application.loadedLevel));
		plate.gEntity = null;
		saver.EasyLoad(new SaveMessage(2, Application.loadedLevel));
		Assert.Same(level.heroes[0].transform, plate.gEntity);
		Step(level, 7, 7, level.heroes[1]);		// both, with the possessed inside and the rim free

		Assert.True(cage.bCageActive);
		Assert.True(cage.gCageList[0].activeSelf);
		ac.gAegonMerged.GetComponent<EntityInfo>().TakeDamage(-5, true);
		Assert.True(Player.RunUntil(() => Enemy(level, ghost), 300));
		// With the cage active, the split ghost lands on (5,6), the first outer tile of phase 0.
		Assert.Equal(Scenes.Cell(5, 6), ghost.transform.position);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheGhostCannotDieBeforeTheLastPhaseAndAMergeAfterHeavyDamageAdvancesThePhase()
	{
		Scenes.LevelParts level = BootPossession();
		EntityInfo ghost = ac.gAegonGhost.GetComponent<EntityInfo>();
		ac.gAegonMerged.GetComponent<EntityInfo>().TakeDamage(-5, true);
		Assert.True(Player.RunUntil(() => Enemy(level, ghost), 300));
		// Five hundred damage leaves the ghost at 1 health before the last phase.
		ghost.TakeDamage(500, true);
		Assert.Equal(1, ghost.getHealth());

		Assert.True(EndTurnAndWait(level));		// it merges back wounded: the phase advances
		Assert.True(Player.RunUntil(() => level.tiles[9, 2].bWaterRaised, 300));
		// Merging back wounded moves the cage from phase 0 to 1 and spends phase 0's pyramid.
		Assert.Equal(1, cage.gCagePhase);
		Assert.True(cage.gTileList[0].pyramidList[0].bUsed);
		Assert.False(cage.gTileList[0].pyramidList[0].GetComponent<BoxCollider>().enabled);
		Assert.False(level.dm.bGameOver);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void InTheLastPhaseTheGhostRaisesTheDeadPossessesOneAndDiesForGood()
	{
		Scenes.LevelParts level = BootPossession();
		GhostInfo ghost = ac.gAegonGhost.GetComponent<GhostInfo>();
		// Three calls move the cage from phase 0 to the last phase, 3.
		for (int i = 0; i < 3; i++) ac.gAegonMerged.GetComponent<PossessedBehavior>().AdvancePhase();
		ac.gAegonMerged.GetComponent<EntityInfo>().TakeDamage(-5, true);	// healed: the ghost flies to the rod

		Assert.True(Player.RunUntil(() => ghost.gPossessTransform != null && !level.dm.gBlockInput, 900));
		EntityInfo[] raised = Array.FindAll(risen, r => r.gameObject.activeSelf);
		Assert.Equal(2, raised.Length);
		foreach (EntityInfo r in raised)
		{
			Assert.True(Enemy(level, r));
			// The column comes from x / 10: a risen unit at x 100 maps to tile [10,10], which must
			// be among phase 3's inside tiles.
			Assert.Contains(level.tiles[10, (int)(r.transform.position.x / 10)].transform, cage.gTileList[3].internalList);
		}
		Assert.False(ac.gAegonGhost.activeSelf);

		EntityInfo host = ghost.gPossessTransform.GetComponent<EntityInfo>();
		// Killing the possessed host is expected to release the ghost back into the enemy list.
		host.TakeDamage(500, true);				// its host falls: the ghost comes out
		Assert.True(Player.RunUntil(() => Enemy(level, ghost), 600));
		ghost.TakeDamage(500, true);
		Assert.True(Player.RunUntil(() => level.dm.bGameOver, 300));
		Assert.Equal(1, GameObject.Find("TheEnd").GetComponent<PlayedEvent>().played);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// BQ: the banshee queen
	BQEntityInfo queen;
	ConsortInfo consort;

	/// <summary>
	/// Builds a sure-hit attack: 100 accuracy and chance, a fixed 10 damage, and no status effect.
	/// </summary>
	static attackStats Attack(string name, AttackShapes shape, int area, bool healing, AnimationClip clip)
	{
		attackStats a = new attackStats();
		Host.Serialized(a);
		a.attackName = name;
		a.attackShape = shape;
		a.aoeStats.attackArea = area;
		a.aoeStats.aoeIndicatorTile = EngineHost.Asset(() => new GameObject("AoE Tile", typeof(MeshRenderer)));
		a.healing = healing;
		// AoE attacks get range 0 and every other shape gets range 1. The scream, for example, is
		// cast with range 0 and area 2.
		a.attackRangeMin = a.attackRangeMax = shape == AttackShapes.AoE ? 0 : 1;
		a.attackAccuracy = a.attackChance = 100;
		a.damageMin = a.damageMax = 10;
		a.enabled = true;
		a.statusEffect.statusType = statusEffects.NONE;
		a.attackAnim = clip;
		return a;
	}

	Scenes.LevelParts BootBansheeQueen()
	{
		Scenes.Size = 14;	// she rises again at x 100, z -90
		return Boot("Banshee Queen", typeof(BQDungeon), typeof(BQDungeonMaster), (p, roots) =>
		{
			Transform dynamic = BossScenes.Layer(p, "Dynamic");
			// The queen at (2,2) with her consort directly south at (3,2).
			queen = (BQEntityInfo)Scenes.Unit("Banshee Queen", dynamic, (2, 2), true, 35, 10, typeof(BQEntityInfo), typeof(BQEnemyBehavior));
			consort = (ConsortInfo)Scenes.Unit("Consort", dynamic, (3, 2), true, 36, 10, typeof(ConsortInfo));
			// A consort health of 40 gives the kiss test room to show healing above 1.
			consort.stats.healthMax = consort.curHealth = 40;
			AnimationClip scream = Host.Clip("Scream", 1f, "FinalizeAoEAttack", 0.5f), kiss = Host.Clip("Kiss", 1f, "FinalizeAttack", 0.5f);
			AddClips(queen, scream, kiss, Host.Clip("Die", 1.5f, "OnDeath", 0.1f));
			// Index 1 is the AoE scream with area 2 and index 2 is the healing kiss.
			queen.attacks = new[] { queen.attacks[0], Attack("Scream", AttackShapes.AoE, 2, false, scream), Attack("Kiss", AttackShapes.Single, 0, true, kiss) };
			queen.GetComponent<BQEnemyBehavior>().gConsort = consort;
			queen.VortexEmitter = Host.Obj("Vortex", queen.transform);
			queen.gRespawnEffect = Host.Obj("Respawn Effect", queen.transform);
			GameObject cam = Host.Root("BansheeCam", typeof(Camera));
			roots.Add(cam);
			queen.gBansheeCam = cam.GetComponent<Camera>();
			// Starts disabled and is checked to be disabled again after her rise.
			queen.gBansheeCam.enabled = false;
			queen.isntWorkingEvent = Event("Not Working").gameObject;
			Event("Banshee Queen Outro");
			queen.gSpoutList = new Transform[3];
			// Three spouts under the Static layer. The rise test turns all of them off to end her
			// respawning.
			for (int i = 0; i < 3; i++) queen.gSpoutList[i] = Host.Obj("Water Spout " + i, BossScenes.Layer(p, "Static")).transform;
			queen.gTriggerList = new[] { Host.Obj("Spout Trigger", BossScenes.Layer(p, "Triggers"), typeof(TriggerInfo)) };
			queen.gFinalTrigger = Host.Obj("Final Trigger", BossScenes.Layer(p, "Triggers"), typeof(TriggerInfo)).GetComponent<TriggerInfo>();
			TriggerEvent final = new TriggerEvent();
			final.eventType = TriggerTypes.Event;
			final.cutsceneObject = Event("Final Stand").gameObject;
			// The final trigger's only event is of the Event type, and its cutscene "Final Stand"
			// is checked to play once.
			queen.gFinalTrigger.gTriggerEvents = new[] { final };
		});
	}

	[Fact]
	public void TheQueenScreamsAtTheHeroesNearHerAndKissesHerConsortWhenItIsHurtButItCannotDie()
	{
		Scenes.LevelParts level = BootBansheeQueen();
		int[] health = Array.ConvertAll(level.heroes, h => h.getHealth());

		Assert.True(EndTurnAndWait(level));		// both heroes within her scream
		Assert.True(level.heroes[0].getHealth() < health[0]);
		Assert.True(level.heroes[1].getHealth() < health[1]);

		consort.TakeDamage(500, true);
		Assert.Equal(1, consort.getHealth());	// the consort cannot die
		// With the consort at 1 health, the next enemy turn should heal it instead of screaming.
		Assert.True(EndTurnAndWait(level));		// hurt: she kisses it instead
		Assert.True(consort.getHealth() > 1);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheQueenRisesAgainUntilTheSpoutsAreOffThenTheFinalTriggerAndHerOutroEndTheLevel()
	{
		Scenes.LevelParts level = BootBansheeQueen();
		Assert.True(EndTurnAndWait(level));		// a round in sight of her
		queen.TakeDamage(500, true);
		// Waits until she is back at full health with input unblocked and no death pending.
		Assert.True(Player.RunUntil(() => queen.getHealth() == queen.getHealthMax() && !level.dm.gBlockInput && !level.dm.bWaitForDeath, 900));
		Assert.Equal(new Vector3(100, 0, -90), queen.transform.position);
		Assert.Equal(1, queen.isntWorkingEvent.GetComponent<PlayedEvent>().played);
		Assert.False(queen.gBansheeCam.enabled);

		foreach (Transform spout in queen.gSpoutList) spout.gameObject.SetActive(false);	// the water raised under each
		queen.TakeDamage(500, true);
		Assert.True(Player.RunUntil(() => queen.getHealth() == queen.getHealthMax() && !level.dm.bWaitForDeath, 900));
		Assert.Equal(1, GameObject.Find("Final Stand").GetComponent<PlayedEvent>().played);
		// Her final stand turns off the spout trigger.
		Assert.False(queen.gTriggerList[0].activeSelf);
		Assert.False(level.dm.bGameOver);

		// With the final stand played, this death is expected to end the level through her outro.
		queen.TakeDamage(500, true);
		Assert.True(Player.RunUntil(() => level.dm.bGameOver, 600));
		Assert.Equal(1, GameObject.Find("Banshee Queen Outro").GetComponent<PlayedEvent>().played);
		Assert.False(queen.gameObject.activeSelf);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
