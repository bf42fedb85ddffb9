// Combat and turns: moving, the attack shapes, status effects, the enemy's AI, free move, death and levelling, the
// camera jobs and the HUD, each started as a player or the engine starts it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>Boots the level as BootLevel does, with <paramref name="setup"/> run on the built scene before its first frame.</summary>
	static Scenes.LevelParts Boot(Action<Scenes.LevelParts> setup)
	{
		PlayerPrefs.SetInt("bFogOfWar", 0);
		EngineHost.LoadScene(Scenes.Level);
		Scenes.LevelParts level = Scenes.Last;
		setup(level);
		DungeonMaster dm = level.dm;
		Player.RunUntil(() => Player.IntroFinished && !dm.gPauseGame && !dm.GetDMPaused() && !dm.IsEventRunning() && !level.gui.InputBlocked(), 1200);
		return level;
	}

	/// <summary>Stands a unit on grid cell (row, col) before the level starts.</summary>
	static void Place(EntityInfo unit, int row, int col)
	{
		unit.transform.position = Scenes.Cell(row, col);
		unit.setPosition(unit.transform.position);
	}

	/// <summary>A unit made by the host's builder and linked to the level as the Dungeon links its dynamic layer (call before the first frame).</summary>
	static EntityInfo AddUnit(Scenes.LevelParts level, string name, int row, int col, bool enemy, Action<EntityInfo> dress = null, bool active = true)
	{
		GameObject holder = new GameObject("Unbuilt");	// inactive until its fields are filled, as a scene's object wakes
		holder.SetActive(false);
		EntityInfo unit = Scenes.Unit(name, holder.transform, (row, col), enemy, 29, 10);
		unit.gameObject.SetActive(false);
		if (dress != null) dress(unit);
		unit.transform.parent = level.dungeonObject.transform.Find("Dynamic");
		unit.gameObject.SetActive(active);
		UnityEngine.Object.DestroyImmediate(holder);
		unit.setDM(level.dm, level.dungeon);
		if (!active) return unit;	// a unit the level starts without (an ambush): the Dungeon only hands it the master
		unit.setPosition(unit.transform.position);
		level.dm.registerEntity(unit.transform);
		return unit;
	}

	/// <summary>
	/// The enemies have seen the party already (the sight check each step makes), so a move is not cut short; the
	/// first hero is selected again, which works out its reach with the enemies in sight.
	/// </summary>
	static void Spotted(Scenes.LevelParts level)
	{
		DungeonMaster dm = level.dm;
		dm.CheckEnemySight(true);
		dm.cycleEntity(true);
		dm.cycleEntity(true);
		EntityInfo hero = level.heroes[0];
		Player.RunUntil(() => dm.GetEntity() == hero.transform && !dm.gPauseGame && Settled(hero), 600);
	}

	static List<Transform> Shown(Scenes.LevelParts level, string layer)
	{
		return level.dungeonObject.transform.Find(layer).Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}

	/// <summary>End Turn pressed (and confirmed); runs the enemies' turn until the party's comes back.</summary>
	static void EndTurn(Scenes.LevelParts level) { EndTurnNoting(level, out _); }

	/// <summary>As <see cref="EndTurn"/>, noting the overhead texts shown.</summary>
	static void EndTurnNoting(Scenes.LevelParts level, out List<string> shown)
	{
		DungeonMaster dm = level.dm;
		level.input.EndTurn();
		Player.Watch(2);
		level.input.ConfirmEndTurnUGui(true);
		Assert.True(Player.RunUntil(() => !dm.bPlayerTurn, 600));
		shown = RunNoting(level, () => dm.bPlayerTurn && !dm.gBlockInput && !dm.gPauseGame, 3000);
	}

	static uGUIComponents Hud(Scenes.LevelParts level) => level.uGUI.GetComponent<uGUIComponents>();

	static bool Settled(EntityInfo unit) => unit.gBuildPathCacheIndex < 0 && unit.gBuildTargetCacheIndex < 0;

	static bool Idle(Scenes.LevelParts level, EntityInfo unit)
	{
		DungeonMaster dm = level.dm;
		return !unit.IsMoving() && !unit.IsAttackAnimPlaying() && !dm.IsEventRunning() && !dm.gPauseGame;
	}

	//==================================================================================================
	// 1. Move
	[Fact]
	public void ATileSelectedShowsItsPathAndSelectedAgainWalksItTileByTile()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		Spotted(level);
		Transform tile = level.tiles[3, 2].transform;

		Assert.True(dm.SelectTile(tile, null));
		Player.Watch(5);
		List<Transform> crumbs = Shown(level, "Path");
		Assert.Equal(4, crumbs.Count);		// start, two steps and the end: three tiles away
		Assert.Contains(crumbs, c => c.position == tile.position);

		Assert.True(dm.SelectTile(tile, null));
		HashSet<Vector3> stood = new HashSet<Vector3>();
		Player.RunUntil(() => { stood.Add(hero.transform.position); return stood.Count > 1 && Idle(level, hero); }, 600);
		Assert.Equal(tile.position, hero.transform.position);
		Assert.Equal(tile, hero.GetTile());
		Assert.Equal(5 - 3, hero.getMovement());
		Assert.Contains(Scenes.Cell(2, 2), stood);	// along the path: round hero B, who stands at (2, 1)
	}

	[Fact]
	public void TilesPastTheRangeOrWalledInByUnitsCannotBeReached()
	{
		// the corner (4, 1) is shut in by hero B at (3, 1) and the enemy at (4, 2)
		Scenes.LevelParts level = Boot(l => { Place(l.heroes[1], 3, 1); Place(l.enemy, 4, 2); });
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		hero.setMovement(2);
		Spotted(level);

		Assert.False(dm.SelectTile(level.tiles[4, 1].transform, null));
		Assert.False(dm.SelectTile(level.walls[0].transform, null));
		Assert.False(dm.SelectTile(level.tiles[3, 3].transform, null));	// four tiles away, two left
		Assert.True(dm.SelectTile(level.tiles[2, 2].transform, null));

		// an enemy past the reach: its path is drawn, but going there is refused with the game's message
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Player.Watch(5);
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Assert.Equal("Current selection is unreachable.", Messages(level).Last());
		Player.Watch(20);
		Assert.Equal(Scenes.Cell(1, 1), hero.transform.position);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ATileOffThePathGridIsUnreachableAndNoError()
	{
		// the path grids stop a column short of the door's tile (2, 5), which the hero's reach takes in
		Scenes.LevelParts level = Boot(l =>
		{
			Place(l.heroes[0], 2, 3);
			foreach (AstarClasses.Grid g in l.dungeonObject.GetComponent<AstarPath>().grids) g.width = Scenes.Size - 1;
		});
		Player.Watch(10);
		Transform doorTile = level.tiles[Scenes.Door.row, Scenes.Door.col].transform;
		Assert.Equal(0, EngineHost.ErrorCount);
		CachedPath door = level.heroes[0].gTargetCache.Cast<CachedPath>().First(c => c.pathTransform == doorTile);
		Assert.True(door.pathBlocked);
	}

	//==================================================================================================
	// 2. Attack shapes
	/// <summary>Runs frames until <paramref name="done"/>, then 30 more; returns the overhead texts shown meanwhile.</summary>
	static List<string> RunNoting(Scenes.LevelParts level, Func<bool> done, int frames = 900)
	{
		List<string> seen = new List<string>();
		HashSet<OverheadTextUgui> known = new HashSet<OverheadTextUgui>();
		Transform canvas = level.uGUI.transform.Find("Overhead Canvas");
		Func<bool> note = () =>
		{
			foreach (OverheadTextUgui t in canvas.GetComponentsInChildren<OverheadTextUgui>())
				if (known.Add(t)) seen.Add(t.GetComponent<UnityEngine.UI.Text>().text);
			return false;
		};
		Player.RunUntil(() => note() || done(), frames);
		Player.RunUntil(note, 30);
		return seen;
	}

	/// <summary>Sends the current hero at <paramref name="target"/> (two clicks); returns the overhead texts shown.</summary>
	static List<string> Fight(Scenes.LevelParts level, EntityInfo hero, EntityInfo target)
	{
		DungeonMaster dm = level.dm;
		Assert.True(dm.SelectTile(target.GetTile(), target.transform));
		Player.Watch(20);		// the path shows (a ranged or charge attack tries each tile to strike from in turn)
		Player.RunUntil(() => Settled(hero), 600);	// and the tiles in reach are marked again
		Assert.True(dm.SelectTile(target.GetTile(), target.transform));
		return RunNoting(level, () => hero.HasAttacked() && Idle(level, hero));
	}

	static attackStats Shape(EntityInfo unit, AttackShapes shape, int area, int width)
	{
		attackStats a = unit.getCurrentAttack();
		a.attackShape = shape;
		a.aoeStats.attackArea = area;
		a.aoeStats.attackWidth = width;
		a.aoeStats.aoeSuccessChance = 100;
		a.aoeStats.aoeDamageModifier = 100;
		a.aoeStats.aoeIndicatorTile = EngineHost.Asset(() => new GameObject("AoE Tile"));
		a.attackAccuracy = 100;
		return a;
	}

	[Fact]
	public void TheAttackPreviewShowsHitChanceAndDamageThenACleaveHitsEachEnemyInItsLine()
	{
		EntityInfo second = null;	// a bat behind the skeleton, in the line of the cleave
		Scenes.LevelParts level = Boot(l => second = AddUnit(l, "Bat", 1, 4, true));
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], first = level.enemy;
		Shape(hero, AttackShapes.Cleave, 2, 1);
		Spotted(level);

		Assert.True(dm.SelectTile(first.GetTile(), first.transform));
		Player.Watch(5);
		Assert.Equal("100% Hit\n2-7Pts Damage", Hud(level).guAttackStatsLabel.text);	// 2-4, +3/2 and +3 strength, -1 defense
		Assert.Equal(new[] { level.tiles[1, 4].transform }, dm.GetAoETiles().Cast<Transform>());
		Assert.Single(level.dungeonObject.transform.Find("AreaOfEffect").Cast<Transform>());

		Assert.True(dm.SelectTile(first.GetTile(), first.transform));
		List<string> shown = RunNoting(level, () => hero.HasAttacked() && Idle(level, hero));
		Assert.Equal(8, first.getHealth());
		Assert.Equal(9, second.getHealth());
		Assert.Equal(new[] { "Payter HIT Skeleton with Slash for 4 damage!", "Payter HIT Bat with Slash for 3 damage!" }, Messages(level).TakeLast(2));
		Assert.Equal(new[] { "4", "3" }, shown);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ACleaveThatKillsTwoEnemiesUnlocksMassMurderOnGooglePlay()
	{
		EntityInfo second = null;	// a bat behind the skeleton, in the line of the cleave; both at 1 HP
		Scenes.LevelParts level = Boot(l => second = AddUnit(l, "Bat", 1, 4, true));
		EntityInfo hero = level.heroes[0], first = level.enemy;
		Shape(hero, AttackShapes.Cleave, 2, 1);
		first.setHealth(1);
		second.setHealth(1);
		Spotted(level);
		Application.platform = RuntimePlatform.Android;
		Prime31.PlayGameServices.Sent.Clear();

		Fight(level, hero, first);
		Assert.Equal(new[] { 0, 0 }, new[] { first.getHealth(), second.getHealth() });
		Assert.True(PlayerPrefsScript.GetBool("ACHIEVEMENT_MassMurder"));
		Assert.Equal(new[] { "unlock YOUR_MASS_MURDER_ACHIEVEMENT_ID" }, Prime31.PlayGameServices.Sent);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ABlastHitsEachEnemyInTheLineItIsAimedAlong()
	{
		EntityInfo second = null;	// a bat behind the skeleton, in the blast's line
		Scenes.LevelParts level = Boot(l => second = AddUnit(l, "Bat", 1, 4, true));
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], first = level.enemy;
		Shape(hero, AttackShapes.Blast, 3, 1).attackRangeMax = 3;	// three tiles on from the hero
		Spotted(level);

		Assert.Equal(new[] { "4", "3" }, Fight(level, hero, first));
		Assert.Equal(Scenes.Cell(1, 1), hero.transform.position);		// in line already: blasted from where it stood
		Assert.Equal(new[] { 8, 9 }, new[] { first.getHealth(), second.getHealth() });
		Assert.Equal(new[] { "Payter HIT Skeleton with Slash for 4 damage!", "Payter HIT Bat with Slash for 3 damage!" }, Messages(level).TakeLast(2));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ARangedBlastFliesAsAProjectileAndSplashesTheEnemiesAroundItsTarget()
	{
		EntityInfo second = null;	// a bat beside the skeleton
		Scenes.LevelParts level = Boot(l => second = AddUnit(l, "Bat", 2, 3, true));
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], first = level.enemy;
		attackStats bolt = Shape(hero, AttackShapes.AoE, 1, 1);
		bolt.attackRangeMin = 2;
		bolt.attackRangeMax = 3;
		bolt.projectile = EngineHost.Asset(() => new GameObject("Bolt", typeof(ProjectileBehavior)));
		Spotted(level);
		Vector3 at = hero.transform.position;

		Assert.True(dm.SelectTile(first.GetTile(), first.transform));
		Player.Watch(20);		// each tile to shoot from is tried in turn
		Assert.Contains(level.tiles[2, 3].transform, dm.GetAoETiles().Cast<Transform>());
		Assert.True(dm.SelectTile(first.GetTile(), first.transform));
		bool flew = false;
		List<string> shown = RunNoting(level, () => (flew |= hero.transform.Find("Projectile") != null) && hero.HasAttacked() && Idle(level, hero));

		Assert.True(flew);
		Assert.Null(hero.transform.Find("Projectile"));		// gone once it arrived
		Assert.Equal(at, hero.transform.position);		// in range already: shot from where it stood
		Assert.Equal(new[] { 8, 9 }, new[] { first.getHealth(), second.getHealth() });
		Assert.Equal(new[] { "Payter HIT Skeleton with Slash for 4 damage!", "Payter HIT Bat with Slash for 3 damage!" }, Messages(level).TakeLast(2));
		Assert.Equal(new[] { "4", "3" }, shown);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AHealMendsAHeroAndAMissedBlowIsBlocked()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo healer = level.heroes[0], friend = level.heroes[1], enemy = level.enemy;
		attackStats heal = healer.getCurrentAttack();
		heal.healing = true;
		heal.attackAccuracy = 100;
		heal.damageMin = heal.damageMax = 5;
		friend.curHealth = 10;
		friend.getCurrentAttack().attackAccuracy = 0;
		Spotted(level);

		List<string> shown = Fight(level, healer, friend);
		Assert.Equal(17, friend.getHealth());		// 5, and 1-3 from strength
		Assert.Equal("Payter HEALED Failston with Slash for 7 damage!", Messages(level).Last());
		Assert.Equal(new[] { "7" }, shown);

		dm.cycleEntity(true);
		Player.RunUntil(() => dm.GetEntity() == friend.transform && Idle(level, friend) && Settled(friend), 600);
		shown = Fight(level, friend, enemy);
		Assert.Equal(enemy.stats.healthMax, enemy.getHealth());
		Assert.Equal("Failston MISSED Skeleton with Chop!", Messages(level).Last());
		Assert.Equal(new[] { "Miss!" }, shown);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AChargeAddsTheDistanceRunToItsDamageAndADefendingEnemyTakesLess()
	{
		EntityInfo guard = null;	// an enemy that can defend and cannot move: it defends on its turn
		Scenes.LevelParts level = Boot(l => guard = AddUnit(l, "Guard", 4, 3, true, u => { u.stats.movement = 0; Host.Anim(u.gameObject, Host.Clip("InitDefend", 0.5f, "FinalizeAttack", 0.2f)); }));
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], friend = level.heroes[1], enemy = level.enemy;
		hero.stats.strength = friend.stats.strength = 0;
		attackStats charge = Shape(hero, AttackShapes.Charge, 0, 0);
		charge.attackRangeMax = 3;
		charge.damageMin = charge.damageMax = 4;
		Host.Anim(hero.gameObject, Host.Clip("Charge_Dips", 0.3f), Host.Loop(Host.Clip("Charge_Loop", 0.5f)));
		friend.getCurrentAttack().damageMin = friend.getCurrentAttack().damageMax = 6;
		friend.getCurrentAttack().attackAccuracy = 100;
		Spotted(level);

		// two tiles run: 4 + 2/2 .. 4 + 2, less 1 defense, scaled 1.1 at this difficulty; a plain blow gives 3
		Assert.Equal(new[] { "5" }, Fight(level, hero, enemy));
		Assert.Equal(Scenes.Cell(1, 2), hero.transform.position);
		Assert.Equal("Payter HIT Skeleton with Slash for 5 damage!", Messages(level).Last());

		EndTurn(level);
		Assert.Contains("Guard adopts a defensive posture.", Messages(level));
		Assert.True(guard.HasDefendStatus());
		dm.cycleEntity(true);
		Player.RunUntil(() => dm.GetEntity() == friend.transform && Idle(level, friend) && Settled(friend), 600);
		Assert.Equal(new[] { "3" }, Fight(level, friend, guard));	// 6 less 1 + 2 defense, scaled: 3 where 5 without the defence
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// 3. Status effects
	static StatusEffect Status(statusEffects type, int id, int damage, int turns)
	{
		StatusEffect e = new StatusEffect();
		e.statusID = id;
		e.statusType = type;
		e.hitChance = 100;
		e.minDamage = e.maxDamage = damage;
		e.turnDuration = turns;
		return e;
	}

	[Fact]
	public void APoisonedBlowTicksAtTheStartOfEachTurnShowsItsIconAndWearsOff()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], enemy = level.enemy;
		enemy.getCurrentAttack().statusEffect = Status(statusEffects.POISON, 3, 2, 2);
		enemy.getCurrentAttack().attackAccuracy = 100;
		GameObject icon = Hud(level).guPoisonedStatus;

		// the skeleton's turn: its blow poisons hero A, and the party's turn starts with the first tick
		EndTurnNoting(level, out List<string> shown);
		Assert.Equal(new[] { "Skeleton HIT Payter with Bone Claw for 3 damage!", "Payter has been POISONED!", "Payter is POISONED for 2 damage!" }, Messages(level).TakeLast(3));
		Assert.Equal(new[] { "3", "Poison", "2" }, shown);
		Assert.Equal(20 - 3 - 2, hero.getHealth());
		Assert.True(icon.activeSelf);

		enemy.getCurrentAttack().statusEffect.statusType = statusEffects.NONE;
		EndTurnNoting(level, out shown);
		Assert.Equal("Payter is POISONED for 2 damage!", Messages(level).Last());
		Assert.True(icon.activeSelf);
		EndTurnNoting(level, out shown);		// two turns: worn off
		Assert.DoesNotContain("Payter is POISONED for 2 damage!", Messages(level).TakeLast(1));
		Assert.Equal(0, hero.GetCurrentStatus().length);
		Assert.False(icon.activeSelf);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AShieldTakesABlowBeforeHealthDoes()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], friend = level.heroes[1], enemy = level.enemy;
		attackStats ward = friend.getCurrentAttack();	// hero B shields hero A
		ward.healing = true;
		ward.damageMin = ward.damageMax = 0;
		ward.attackAccuracy = 100;
		ward.statusEffect = Status(statusEffects.SHIELD, 9, 4, 0);
		friend.stats.strength = 0;
		enemy.getCurrentAttack().attackAccuracy = 100;
		Spotted(level);
		dm.cycleEntity(true);
		Player.RunUntil(() => dm.GetEntity() == friend.transform && Idle(level, friend) && Settled(friend), 600);
		Fight(level, friend, hero);
		Assert.Equal("Failston SHIELDED Payter for 4 damage!", Messages(level).Last());
		Assert.Equal(4, hero.GetCurrentShieldAmount());

		EndTurnNoting(level, out List<string> shown);	// the skeleton's blow of 2 goes to the shield
		Assert.Equal("Skeleton HIT Payter with Bone Claw for 0 damage! (2 absorbed)", Messages(level).Last());
		Assert.Equal(new[] { "0" }, shown);
		Assert.Equal(2, hero.GetCurrentShieldAmount());
		Assert.Equal(hero.stats.healthMax, hero.getHealth());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AKnockbackBlowPushesTheTargetBackAndACureLiftsAPoison()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], friend = level.heroes[1], enemy = level.enemy;
		hero.getCurrentAttack().attackAccuracy = 100;
		hero.getCurrentAttack().statusEffect = Status(statusEffects.KNOCKBACK, 6, 0, 1);
		attackStats cure = friend.getCurrentAttack();
		cure.healing = true;
		cure.damageMin = cure.damageMax = 0;
		cure.statusEffect = Status(statusEffects.CURE, 7, 0, 1);
		Spotted(level);

		List<string> shown = Fight(level, hero, enemy);
		Assert.Equal(Scenes.Cell(1, 4), enemy.transform.position);	// one tile back, away from the hero at (1, 2)
		Assert.Equal(level.tiles[1, 4].transform, enemy.GetTile());
		Assert.Null(level.tiles[1, 3].getEntity());

		hero.AddStatusEffect(Status(statusEffects.POISON, 3, 2, 2), enemy);	// as a poisoning blow gives it
		dm.cycleEntity(true);
		Player.RunUntil(() => dm.GetEntity() == friend.transform && Idle(level, friend) && Settled(friend), 600);
		shown = Fight(level, friend, hero);
		Assert.Equal(0, hero.GetCurrentStatus().length);
		Assert.Equal("Failston CURED Payter of 1 status effect!", Messages(level).Last());
		Assert.Equal(new[] { "Cured!" }, shown);
		Assert.Equal(0, EngineHost.ErrorCount);		// the cure's reach was still being worked out as it struck
	}

	//==================================================================================================
	// 4. Enemy AI
	[Fact]
	public void AnEnemyAfterTheWeakestHeroWalksPastTheClosestToStrikeIt()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo near = level.heroes[0], weak = level.heroes[1], enemy = level.enemy;
		enemy.GetComponent<EnemyBehavior>().enemyTarget = EnemyTarget.Weakest;
		enemy.getCurrentAttack().attackAccuracy = 100;
		weak.curHealth = 8;

		EndTurn(level);
		Assert.Equal(Scenes.Cell(2, 2), enemy.transform.position);		// beside hero B at (2, 1)
		Assert.Equal("Skeleton HIT Failston with Bone Claw for 3 damage!", Messages(level).Last());
		Assert.Equal(5, weak.getHealth());
		Assert.Equal(near.stats.healthMax, near.getHealth());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ATauntedEnemyGoesForItsTaunterAndAGuardKeepsToItsPost()
	{
		EntityInfo guard = null;	// a guard posted at (4, 3) that roams no tile from it
		Scenes.LevelParts level = Boot(l =>
		{
			guard = AddUnit(l, "Guard", 4, 3, true);
			EnemyBehavior post = guard.GetComponent<EnemyBehavior>();
			post.enemyType = EnemyTypes.Guard;
			post.enemyGuard = post.enemyHome = l.tiles[4, 3].transform;
			post.enemyRoamRange = 0;
		});
		DungeonMaster dm = level.dm;
		EntityInfo near = level.heroes[0], taunter = level.heroes[1], enemy = level.enemy;
		enemy.getCurrentAttack().attackAccuracy = 100;
		attackStats taunt = taunter.getCurrentAttack();	// hero B taunts the skeleton from where it stands, three tiles off
		taunt.attackAccuracy = 100;
		taunt.attackRangeMax = 3;
		taunt.statusEffect = Status(statusEffects.TAUNT, 8, 0, 2);
		Spotted(level);
		dm.cycleEntity(true);
		Player.RunUntil(() => dm.GetEntity() == taunter.transform && Idle(level, taunter) && Settled(taunter), 600);
		Assert.Contains("Taunt", Fight(level, taunter, enemy));
		Assert.Equal(Scenes.Cell(2, 1), taunter.transform.position);
		Assert.Equal(taunter.transform, enemy.GetComponent<EnemyBehavior>().gTauntTarget);

		EndTurn(level);		// hero A at (1, 1) is the closer, but the skeleton goes for hero B
		Assert.Contains("Skeleton HIT Failston with Bone Claw for 2 damage!", Messages(level));
		Assert.Equal(near.stats.healthMax, near.getHealth());
		Assert.Equal(Scenes.Cell(4, 3), guard.transform.position);	// the party is out of its reach: it stays
		Assert.DoesNotContain(Messages(level), m => m.StartsWith("Guard HIT"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AnEscortTakesItsTurnAfterThePartyAndFollowsIt()
	{
		EntityInfo escort = null;	// the escorted unit, at the far corner (4, 1)
		Scenes.LevelParts level = Boot(l => escort = AddUnit(l, "Princess", 4, 1, false, u =>
		{
			UnityEngine.Object.DestroyImmediate(u.GetComponent<PlayerInfo>());
			Host.Add<EscortBehavior>(u.gameObject);
		}));
		DungeonMaster dm = level.dm;
		Assert.Equal(escort.transform, dm.GetEscort());
		Spotted(level);
		EndTurn(level);
		Assert.Equal(Scenes.Cell(3, 1), escort.transform.position);		// up to hero B at (2, 1), the closest
		Assert.Equal(level.tiles[3, 1].transform, escort.GetTile());
		Assert.True(dm.bPlayerTurn);		// the enemies' turn came after, and the party's again

		EscortBehavior follower = escort.GetComponent<EscortBehavior>();	// its saved last target loads back as that hero
		follower.gPrevTarget = level.heroes[1].transform;
		ESEscortSaver saver = Host.Add<ESEscortSaver>(escort.gameObject);
		saver.EasySave(new SaveMessage(2, Scenes.Level));
		follower.gPrevTarget = null;
		saver.EasyLoad(new SaveMessage(2, Scenes.Level));
		Assert.Same(level.heroes[1].transform, follower.gPrevTarget);
		EnemyBehavior skeleton = level.enemy.GetComponent<EnemyBehavior>();	// an enemy's aim at the escort outlasts the level's save and load
		skeleton.gTarget = escort.transform;
		level.saves.SaveGame(2);
		skeleton.gTarget = null;
		Assert.True(level.saves.LoadGame(2));
		Assert.Same(escort.transform, skeleton.gTarget);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void APatrolThatSeesNobodyWalksToItsPointAndTurnsForHome()
	{
		EntityInfo rat = null;	// a patrol from its home (4, 1) to (4, 3) and back, woken once the party is out of sight
		Scenes.LevelParts level = Boot(l => rat = AddUnit(l, "Rat", 4, 1, true, u =>
		{
			EnemyBehavior beat = u.GetComponent<EnemyBehavior>();
			beat.enemyType = EnemyTypes.Patrol;
			beat.enemyPatrol = new[] { l.tiles[4, 3].transform };
			beat.enemyHome = l.tiles[4, 1].transform;
			u.stats.movement = 3;
		}, false));
		DungeonMaster dm = level.dm;
		foreach (EntityInfo h in level.heroes) h.bEntityHidden = true;	// no ray is blocked here: hidden, the party is seen by nobody
		dm.EnableEntity(rat.transform);
		Assert.Equal(EnemyStates.Patrol, rat.GetComponent<EnemyBehavior>().gCurrentState);

		EndTurn(level);		// two steps to its point, then one of the two back home
		Assert.Equal(Scenes.Cell(4, 2), rat.transform.position);
		Assert.Equal(level.tiles[4, 2].transform, rat.GetTile());
		Assert.Equal(1, rat.GetComponent<EnemyBehavior>().gPatrolPoint);
		Assert.True(dm.bPlayerTurn);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// 5. Free move and combat
	/// <summary>Runs frames until <paramref name="done"/>, noting the main text of each combat banner shown.</summary>
	static List<string> RunBanners(Scenes.LevelParts level, Func<bool> done, int frames = 1200)
	{
		List<string> seen = new List<string>();
		Transform banner = level.uGUI.transform.Find("Combat OnOff");
		bool showing = false;
		Player.RunUntil(() =>
		{
			bool now = banner.GetComponent<Animator>().GetInteger("State") == 1;
			if (now && !showing) seen.Add(banner.Find("MainText").GetComponent<UnityEngine.UI.Text>().text);
			showing = now;
			return done();
		}, frames);
		return seen;
	}

	[Fact]
	public void TheLastEnemysDeathBringsFreeMoveAndAnAmbushEndsIt()
	{
		EntityInfo ambusher = null;		// waits off the level at (4, 3) until its ambush
		Scenes.LevelParts level = Boot(l => ambusher = AddUnit(l, "Ambusher", 4, 3, true, null, false));
		DungeonMaster dm = level.dm;
		EntityInfo leader = level.heroes[0], follower = level.heroes[1];

		level.enemy.TakeDamage(100, false);
		List<string> banners = RunBanners(level, () => !level.enemy.gameObject.activeSelf && dm.bFreeMove && !dm.IsEventRunning() && !dm.gPauseGame && !level.gui.InputBlocked());
		Assert.Equal(new[] { "Area Cleared!" }, banners);
		Assert.True(follower.bEntityHidden);		// the party walks as its leader
		Assert.Equal(leader.transform, dm.GetEntity());

		Transform tile = level.tiles[4, 2].transform;		// four tiles: no movement spent out of combat
		Assert.True(dm.SelectTile(tile, null));
		Player.Watch(5);
		Assert.True(dm.SelectTile(tile, null));
		Player.RunUntil(() => Idle(level, leader) && !leader.IsMoving(), 600);
		Assert.Equal(tile.position, leader.transform.position);
		Assert.Equal(5, leader.getMovement());
		Assert.False(ES2.Exists("sequentialSaveAuto.txt"));

		// an ambush, as a trigger queues it: the spawned enemy sees the party and combat starts
		dm.AddEventToQueue(dm.gameObject, "AmbushSpawnEnemies", new[] { ambusher.gameObject });
		banners = RunBanners(level, () => !dm.bFreeMove && !dm.IsEventRunning() && !dm.gPauseGame && !level.gui.InputBlocked());
		Assert.Equal(new[] { "Combat!" }, banners);
		Assert.False(follower.bEntityHidden);
		Assert.Equal(1, dm.GetTileDistance(leader.transform.position, follower.transform.position));	// placed beside the leader
		Assert.Equal(follower.transform, level.tiles[4, 1].getEntity());
		Assert.Equal("AUTO-SAVING GAME!", Messages(level).Last());
		Assert.True(ES2.Exists("sequentialSaveAuto.txt"));
		Assert.Contains(ambusher.transform, dm.GetEnemyList());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// 6. Death and levels
	[Fact]
	public void EnoughXPLevelsAHeroUpUnlocksItsAbilityAndItsPopupHandsTheQueueOn()
	{
		Scenes.LevelParts level = Boot(l =>
		{
			EntityInfo h = l.heroes[0];
			attackStats whirl = new attackStats();	// the ability the second level unlocks
			Host.Serialized(whirl);
			whirl.attackName = "Whirl";
			whirl.attackRangeMin = whirl.attackRangeMax = 1;
			whirl.statusEffect.statusType = statusEffects.NONE;
			h.attacks = new[] { h.attacks[0], whirl };
			PlayerInfo p = h.GetComponent<PlayerInfo>();
			DungeonLevel second = new DungeonLevel();
			second.xpRequired = 10;
			second.addStrength = 2;
			second.addDefense = 1;
			second.addHP = 5;
			second.unlocksAbility = true;
			second.abilityIndex = 1;
			p.LevelTable = new[] { p.LevelTable[0], second };
			p.levelUpParticle = EngineHost.Asset(() => new GameObject("Level Up Sparkles"));
		});
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		bool hinted = PlayerPrefsScript.bFirstTimeLeveledUp;
		PlayerPrefsScript.bFirstTimeLeveledUp = true;	// the one-time hint was seen in an earlier game
		try
		{
			Assert.False(hero.attacks[1].enabled);
			Animator hud = Hud(level).guMainHUDAnimator;

			level.enemy.TakeDamage(100, false);		// worth 10 XP
			List<string> shown = RunNoting(level, () => hud.GetInteger("LorePopup") == 1, 1200);
			Assert.Equal(new[] { 5, 2, 25, 25 }, new[] { hero.stats.strength, hero.stats.defense, hero.getHealthMax(), hero.getHealth() });
			Assert.True(hero.attacks[1].enabled);
			Assert.Contains("Level Up!", shown);
			string popup = Regex.Replace(Hud(level).guParchmentText.text, "<[^>]*>", "");
			Assert.Contains("Payter has Leveled Up!\nHP:+5\nStrength: +2\nDefense: +1\nUnlocked Ability: Whirl", popup);
			Assert.True(dm.gPauseGame && dm.IsEventRunning());

			level.input.ToggleLorePopup();		// closed: the queued free move follows
			Assert.True(Player.RunUntil(() => dm.bFreeMove && !dm.IsEventRunning() && !dm.gPauseGame, 600));
			Assert.Equal(0, hud.GetInteger("LorePopup"));
			Assert.Equal(0, EngineHost.ErrorCount);
		}
		finally { PlayerPrefsScript.bFirstTimeLeveledUp = hinted; }
	}

	[Fact]
	public void WithAllHeroesDeadTheRestartNoticeShows()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		uGUIComponents hud = Hud(level);

		bool hinted = PlayerPrefsScript.bFirstTimeDying;
		PlayerPrefsScript.bFirstTimeDying = true;	// the one-time hint on a first death was seen in an earlier game
		try
		{
			level.heroes[0].TakeDamage(100, false);
			Assert.True(Player.RunUntil(() => !level.heroes[0].gameObject.activeSelf, 600));
			const string notice = "Everyone has died.\nTap to restart encounter";
			Assert.NotEqual(notice, hud.guNotificationText.text);	// one hero left
			Assert.False(dm.bGameOver);
			level.heroes[1].TakeDamage(100, false);
			Assert.True(Player.RunUntil(() => hud.guNotificationText.text == notice, 600));
			Assert.True(hud.guNotification.activeSelf);
			Assert.True(dm.gPauseGame);
			Assert.True(Player.RunUntil(() => dm.bGameOver && dm.GetPlayerList().Length == 0, 600));
			Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
		}
		finally { PlayerPrefsScript.bFirstTimeDying = hinted; }
	}

	//==================================================================================================
	// 7. Camera
	static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

	/// <summary>A button held for one frame, then 30 frames watched as the host does, long enough for the camera to move.</summary>
	static void PressAndWatch(string button)
	{
		Input.SetButton(button, true);
		EngineHost.Frame();
		Input.SetButton(button, false);
		Player.Watch(30);
	}

	[Fact]
	public void TheCameraZoomsWithinItsLimitsTurnsAboutItsTargetAndResetsToTheHero()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		DungeonCamera cam = GameObject.Find("Dungeon/Camera").GetComponent<DungeonCamera>();
		Transform target = cam.GetCameraTarget();
		Func<float> distance = () => Vector3.Distance(cam.transform.position, target.position);
		Assert.Equal(25f, distance(), 3);		// as the scene placed it

		for (int i = 0; i < 4; i++) PressAndWatch("Zoom In");
		Assert.Equal(cam.distanceMin, distance(), 3);
		for (int i = 0; i < 6; i++) PressAndWatch("Zoom Out");
		Assert.Equal(cam.distanceMax, distance(), 3);

		Vector3 offset = cam.transform.position - target.position;	// (0, 24, -18): south of the target
		level.input.RotateCameraLeft();
		Assert.True(dm.gPauseGame);		// held while the camera turns
		Player.Watch(60);
		Assert.False(dm.gPauseGame);
		Assert.True(Near(new Vector3(offset.z, offset.y, 0f), cam.transform.position - target.position));	// west of it now
		level.input.RotateCameraRight();
		Player.Watch(60);
		Assert.True(Near(offset, cam.transform.position - target.position));

		dm.SnapCamera(level.enemy.transform.position);
		Player.Watch(60);
		Assert.Equal(level.enemy.transform.position, target.position);
		level.input.ResetCamera();		// back over the hero, same offset
		Player.Watch(60);
		Assert.Equal(level.heroes[0].transform.position, target.position);
		Assert.True(Near(level.heroes[0].transform.position + offset, cam.transform.position));
		Assert.False(dm.gPauseGame);

		int gold = level.inventory.gGoldAmount;
		foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha3 })	// a debug build's cheats: no gold given, no settings wiped
		{
			Input.SetKey(key, true);
			EngineHost.Frame();
			Input.SetKey(key, false);
		}
		Assert.Equal(gold, level.inventory.gGoldAmount);
		Assert.True(PlayerPrefs.HasKey("SaveLevel"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void HealthBarsFollowTheirUnitsAndShowForTheSideInQuestion()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo enemy = level.enemy;
		Transform canvas = level.uGUI.transform.Find("Overhead Canvas");
		enemy.TakeDamage(4, false);		// 8 of 12: its bar is the one at two thirds
		Player.Watch(2);
		GameObject bar = canvas.GetComponentsInChildren<UnityEngine.UI.Slider>(true).Single(b => Math.Abs(b.value - 8f / 12) < 0.01f).gameObject;
		Func<Vector3> over = () => Camera.main.WorldToScreenPoint(new Vector3(enemy.transform.position.x, enemy.GetComponentInChildren<HealthBarScript>().initY, enemy.transform.position.z));
		Assert.Equal(over(), bar.transform.position);
		Spotted(level);
		Assert.False(bar.activeSelf);		// hidden while the camera settles on the hero

		Assert.True(dm.SelectTile(enemy.GetTile(), enemy.transform));
		Player.Watch(2);
		Assert.True(bar.activeSelf);		// an enemy targeted: the enemies' bars show
		Assert.True(dm.SelectTile(level.tiles[3, 2].transform, null));
		Player.Watch(2);
		Assert.False(bar.activeSelf);
		EndTurn(level);
		Assert.NotEqual(Scenes.Enemy, (-(int)enemy.transform.position.z / 10, (int)enemy.transform.position.x / 10));
		Assert.Equal(over(), bar.transform.position);		// it moved, and its bar with it
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	//==================================================================================================
	// 8. HUD
	[Fact]
	public void TheHudShowsTheHeroAndEachKindOfTarget()
	{
		Scenes.LevelParts level = Boot(l => l.door.keyID = 3);
		DungeonMaster dm = level.dm;
		uGUIComponents hud = Hud(level);
		Spotted(level);
		Assert.Equal("Payter", hud.guNameLabel.text);
		Assert.Equal("HP: 20/20\nSTR: 3 DEF: 1", hud.guHPLabel.text);
		Assert.Equal("Slash", hud.guAbilityName.text);
		Assert.Equal(hud.guAbilityPortraitList.portraitList[0], hud.guAbilityPortrait.GetComponent<UnityEngine.UI.Image>().sprite);	// icon 0, not yet used
		Func<int> panel = () => hud.guMainHUDAnimator.GetInteger("Target");
		Assert.Equal(0, panel());

		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Player.Watch(3);
		Assert.Equal(1, panel());
		Assert.Equal(new[] { "Skeleton", "HP: 12/12\nSTR: 2 DEF: 1" }, new[] { hud.guEnemyNameLabel.text, hud.guEnemyHPLabel.text });

		Transform doorTile = level.tiles[Scenes.Door.row, Scenes.Door.col].transform;
		Assert.True(dm.SelectTile(doorTile, level.door.transform));
		Player.Watch(3);
		Assert.Equal(new[] { "Door", "Locked" }, new[] { hud.guEnemyNameLabel.text, hud.guEnemyHPLabel.text });
		DungeonItem key = Scenes.Item(9, "Iron Key", ItemTypes.Key, ItemUsers.Pater);
		key.itemValue = 3;
		level.inventory.AddInventory(key);
		Player.Watch(3);
		Assert.Equal("Unlocked", hud.guEnemyHPLabel.text);
		Assert.Equal(1, panel());

		// a chest has no target panel: the game hides it, as for a plain tile
		Transform chestTile = level.tiles[Scenes.Chest.row, Scenes.Chest.col].transform;
		Assert.True(dm.SelectTile(chestTile, level.chest.transform));
		Player.Watch(3);
		Assert.Equal(level.chest.transform, dm.GetgOther());
		Assert.Equal(0, panel());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TheAbilityWheelDescribesEachAbilityAndSwitchesToTheChosenOne()
	{
		Scenes.LevelParts level = Boot(l =>
		{
			EntityInfo h = l.heroes[0];
			attackStats bolt = new attackStats();	// a ranged ability, and one the hero has not reached yet
			Host.Serialized(bolt);
			bolt.attackNameID = 6;
			bolt.attackRangeMin = 2;
			bolt.attackRangeMax = 4;
			bolt.damageMin = 1;
			bolt.damageMax = 3;
			bolt.statusEffect.statusType = statusEffects.NONE;
			attackStats later = new attackStats();
			Host.Serialized(later);
			later.statusEffect.statusType = statusEffects.NONE;
			h.attacks = new[] { h.attacks[0], bolt, later };
			PlayerInfo p = h.GetComponent<PlayerInfo>();
			DungeonLevel second = new DungeonLevel();
			second.unlocksAbility = true;
			second.abilityIndex = 1;
			DungeonLevel third = new DungeonLevel();
			third.xpRequired = 100;
			third.unlocksAbility = true;
			third.abilityIndex = 2;
			p.LevelTable = new[] { p.LevelTable[0], second, third };
		});
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		uGUIComponents hud = Hud(level);
		Transform wheel = level.uGUI.transform.Find("HUD Canvas/Ability Wheel/Active Ability Text");
		Func<string> title = () => wheel.Find("Active Ability Title").GetComponent<UnityEngine.UI.Text>().text;
		Func<string> text = () => Regex.Replace(wheel.GetComponent<UnityEngine.UI.Text>().text, "<[^>]*>", "");
		GameObject group = level.uGUI.transform.Find("HUD Canvas/Ability Wheel/Abilities Toggle Group/Container").gameObject;
		UnityEngine.UI.Toggle[] toggles = Enumerable.Range(0, 3).Select(i => Host.At<UnityEngine.UI.Toggle>(group, "Ability " + i)).ToArray();

		level.input.AbilityPanelUGui(true);		// opened on the current ability, its toggle ticked
		Assert.True(dm.gPauseGame);
		Assert.Equal(1, hud.guMainHUDAnimator.GetInteger("AbilityWheel"));
		Assert.Equal(new[] { true, false, false }, toggles.Select(t => t.isOn));
		Assert.Equal("Slash", title());
		Assert.Contains("Damage: 3 - 7 Pts", text());		// 2-4, +3/2 and +3 strength

		level.input.AbilityWheelDescription(2);		// not reached yet: stays on the current one
		Assert.Equal(new[] { "?", "Unlocked at Level 3" }, new[] { title(), text() });
		Assert.Equal(0, hero.getCurrentAttackIndex());
		level.input.AbilityWheelDescription(1);
		Assert.Equal("Cleave", title());
		Assert.Contains("Range: 2 - 4 Tiles \nDamage: 2 - 6 Pts", text());
		Assert.Equal(1, hero.getCurrentAttackIndex());

		level.input.AbilityPanelUGui(false);
		Player.Watch(3);
		Assert.False(dm.gPauseGame);
		Assert.Equal(0, hud.guMainHUDAnimator.GetInteger("AbilityWheel"));
		Assert.Equal("Cleave", hud.guAbilityName.text);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void BurnsAndFrostTickAtTheTurnsStartFrostSlowsAndAStunHoldsTheHero()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], enemy = level.enemy;
		enemy.getCurrentAttack().attackAccuracy = 0;		// the skeleton's blows miss: only the statuses hurt
		hero.AddStatusEffect(Status(statusEffects.FIRE, 4, 1, 3), enemy);	// as blows give them
		hero.AddStatusEffect(Status(statusEffects.ICE, 5, 2, 3), enemy);
		hero.AddStatusEffect(Status(statusEffects.STUN, 2, 0, 2), enemy);
		Assert.Equal(new[] { "Ignite", "Freeze", "Stunned" }, RunNoting(level, () => true));
		Assert.True(hero.IsStunned());
		int n = Messages(level).Count;

		EndTurnNoting(level, out List<string> shown);
		Assert.Equal(new[] { "Payter BURNS for 2 damage!", "Payter FREEZES for 2 damage!", "Payter is STUNNED and unable to act!" }, Messages(level).Skip(n).TakeLast(3));
		Assert.Equal(new[] { "2", "2", "Stun!" }, shown.TakeLast(3));
		Assert.Equal(hero.stats.healthMax - 4, hero.getHealth());
		Assert.True(hero.IsStunned());		// held this turn too
		Assert.Equal(0, hero.getMovement());
		uGUIComponents hud = Hud(level);
		Assert.Equal(new[] { true, true, true, false }, new[] { hud.guFireStatus, hud.guFrozenStatus, hud.guStunnedStatus, hud.guPoisonedStatus }.Select(i => i.activeSelf));

		EndTurnNoting(level, out shown);		// the stun is over: the frost still takes 2 from the movement
		Assert.False(hero.IsStunned());
		Assert.Equal(5 - 2, hero.getMovement());
		Assert.False(hud.guStunnedStatus.activeSelf);

		EntityInfo bare = AddUnit(level, "Bare", 4, 4, true, u => UnityEngine.Object.DestroyImmediate(u.transform.Find("Stun Emitter").gameObject));
		bare.AddStatusEffect(Status(statusEffects.STUN, 2, 0, 2), hero);	// a unit without the stun's sparks is stunned all the same
		Assert.True(bare.IsStunned());
		Assert.Contains((int)statusEffects.STUN, bare.gStatusType);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
