// The rules the level's jobs rest on: damage per difficulty, the selection's refusals, the event queue, the path grids,
// tile geometry, an enemy's death and the turn's hero cycle.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DungeonRulesTests : GameTest
{
	/// <summary>Records the events the queue delivers.</summary>
	public class EventProbe : MonoBehaviour
	{
		/// <summary>
		/// Each delivered event is logged here in order, so the event-queue test can compare the
		/// whole sequence; `Ev` prefixes its argument and `Bare` takes none, so an event queued
		/// with a null argument shows as plain "Bare".
		/// </summary>
		public List<string> got = new List<string>();
		/// <summary>
		/// These handlers are private and are reached only through the method names passed to the
		/// queue as strings.
		/// </summary>
		void Ev(object arg) { got.Add("Ev " + arg); }
		void Bare() { got.Add("Bare"); }
	}

	[Fact]
	public void DamageIsScaledByDifficultyForTheSideThatDealsItButHealingIsNot()
	{
		Scenes.LevelParts level = BootLevel();
		EntityInfo enemy = level.enemy;		// defense 1, no armour: 11 becomes 10 before scaling
		// Row d holds the results at difficulty d: column 0 for a hero source and column 1 for an
		// enemy source. For example, difficulty 0 turns the 10 into 13 from a hero but only 5 from
		// an enemy, and difficulty 3 reverses this.
		int[,] expected = { { 13, 5 }, { 11, 8 }, { 8, 11 }, { 5, 13 } };	// [difficulty, hero / enemy source]
		// The difficulty is a static setting that other tests also read, so the finally block puts
		// back 1 even when an assertion throws.
		try
		{
			for (int d = 0; d < 4; d++)
			{
				PlayerPrefsScript.difficulty = d;
				Assert.Equal(expected[d, 0], (int)enemy.ModifyDamage(11, 11, false, false).x);
				Assert.Equal(expected[d, 1], (int)enemy.ModifyDamage(11, 11, false, true).x);
				// `PreModifyDamage` must agree with the hero-source column for the same input of
				// 11.
				Assert.Equal(expected[d, 0], enemy.PreModifyDamage(11, false, false));
				Assert.Equal(1, (int)enemy.ModifyDamage(0, 0, false, true).x);		// at least one point gets through
				Assert.Equal(4, (int)enemy.ModifyDamage(4, 4, true, false).x);		// healing: no defense, no scaling
			}
		}
		finally { PlayerPrefsScript.difficulty = 1; }
	}

	[Fact]
	public void ALockedDoorRefusesThePartyUntilItCarriesTheKey()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		Transform doorTile = level.tiles[Scenes.Door.row, Scenes.Door.col].transform;
		// This key ID is matched later by the key's `itemValue` of 3.
		level.door.keyID = 3;

		// The first select of the door tile only selects it, and the second orders the move. The
		// refusal then clears the selection, as the null check shows.
		Assert.True(dm.SelectTile(doorTile, level.door.transform));
		Assert.True(dm.SelectTile(doorTile, level.door.transform));	// the selected tile again: go there
		Assert.Equal("The door appears to be locked.", LastMessage(level));
		Assert.Null(dm.GetSelected());

		DungeonItem key = Scenes.Item(9, "Iron Key", ItemTypes.Key, ItemUsers.Pater);
		key.itemValue = 3;
		level.inventory.AddInventory(key);
		// The message count is taken so that an unchanged count afterwards proves no new refusal
		// was printed.
		int messages = Messages(level).Count;
		Assert.True(dm.SelectTile(doorTile, level.door.transform));
		Assert.True(dm.SelectTile(doorTile, level.door.transform));
		Assert.Equal(messages, Messages(level).Count);
		Assert.True(Player.RunUntil(() => level.heroes[0].IsMoving(), 60));
	}

	[Fact]
	public void CuringOneselfWithNothingToCureIsRefusedUntilAStatusNeedsIt()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		attackStats cure = hero.getCurrentAttack();
		cure.healing = true;
		// This makes a healing attack with no damage, whose only effect is its CURE status.
		cure.damageMin = cure.damageMax = 0;
		cure.statusEffect.statusType = statusEffects.CURE;

		Assert.True(dm.SelectTile(hero.GetTile(), hero.transform));
		Assert.Equal("The selected target does not need to be cured!", LastMessage(level));
		// After the refusal, no target is held.
		Assert.Null(dm.GetgOther());

		StatusEffect poison = new StatusEffect();
		poison.statusID = 3;
		poison.statusType = statusEffects.POISON;
		poison.minDamage = poison.maxDamage = 1;
		poison.turnDuration = 2;
		// The poison gives the cure something to act on, so the same select is now accepted.
		hero.AddStatusEffect(poison, null, false);
		int messages = Messages(level).Count;
		Assert.True(dm.SelectTile(hero.GetTile(), hero.transform));
		Assert.Equal(messages, Messages(level).Count);
		Assert.Equal(hero.transform, dm.GetgOther());	// the hero is now the cure's target, awaiting confirmation
	}

	[Fact]
	public void AStunnedHeroCannotAct()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0];
		Vector3 at = hero.transform.position;
		hero.SetStunned(true);

		// Selecting the enemy twice issues an attack order, which the stun must refuse.
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Assert.True(dm.SelectTile(level.enemy.GetTile(), level.enemy.transform));
		Assert.Equal("This player is stunned and unable to act.", LastMessage(level));
		// The frames run here give any movement time to show before the position is checked.
		Player.Watch(30);
		Assert.Equal(at, hero.transform.position);
		Assert.False(hero.IsMoving());
	}

	[Fact]
	public void TheEventQueueRunsAnEventAtOnceWhenIdleAndTheRestInTurn()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		GameObject go = new GameObject("Probe");
		EventProbe probe = go.AddComponent<EventProbe>();
		Assert.False(dm.IsEventRunning());

		// The queue is idle, so the first event runs at once.
		dm.AddEventToQueue(go, "Ev", "first");
		Assert.Equal(new[] { "Ev first" }, probe.got);
		Assert.True(dm.IsEventRunning());
		dm.AddEventToQueue(go, "Ev", "second");
		dm.AddEventToQueue(go, "Bare", null);
		// Queued at the front, "urgent" goes ahead of "second" and "Bare".
		dm.AddEventToFrontOfQueue(go, "Ev", "urgent");
		Assert.Single(probe.got);		// all wait while the first runs

		// Each call ends the running event and starts the next one: this call runs "urgent", the
		// next runs "second", and the third runs "Bare". The fourth finds the queue empty, so
		// nothing is left running.
		dm.NextEventFromQueue();
		dm.NextEventFromQueue();
		Assert.True(dm.IsEventRunning());
		dm.NextEventFromQueue();
		Assert.Equal(new[] { "Ev first", "Ev urgent", "Ev second", "Bare" }, probe.got);
		dm.NextEventFromQueue();
		Assert.False(dm.IsEventRunning());
	}

	[Fact]
	public void NodeGroupsBlockAndFreeTheirGridsButSpareDeadUnitsAndUnraisedWater()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		Vector3 pos = Scenes.Cell(3, 2);

		dm.EnableNodeAtPosition(pos, false, 4, null);		// group 4: grids 1, 0, 3
		Assert.False(Walkable(pos, 0) || Walkable(pos, 1) || Walkable(pos, 3));
		Assert.True(Walkable(pos, 2));
		// Checking by group 4 finds its grids blocked, while group 2 only uses grid 2, which is
		// still free.
		Assert.False(dm.CheckNodeAtPosition(pos, 4));
		Assert.True(dm.CheckNodeAtPosition(pos, 2));
		dm.EnableNodeAtPosition(pos, true, 5, null);		// group 5: grids 1, 0, 3, 2
		Assert.True(dm.CheckNodeAtPosition(pos, 5) && Walkable(pos, 3));
		Assert.False(dm.CheckNodeAtPosition(Scenes.Cell(-3, 2), 1));	// off the grid counts as blocked

		level.enemy.curHealth = 0;			// a dead unit never blocks a node
		dm.EnableNodeAtPosition(pos, false, 5, level.enemy);
		Assert.True(dm.CheckNodeAtPosition(pos, 5));

		TileInfo tile = level.tiles[3, 2];	// unraised water stays blocked for walkers unless forced
		tile.bWater = true;
		// Everything is blocked first; reopening group 4 on the water tile then frees grid 3 only,
		// and grids 0 and 1 stay shut.
		dm.EnableNodeAtPosition(pos, false, 5, null);
		dm.EnableNodeAtPosition(pos, true, 4, null);
		Assert.False(Walkable(pos, 0) || Walkable(pos, 1));
		Assert.True(Walkable(pos, 3));
		// The trailing true forces the node open, so the water no longer holds grids 0 and 1.
		dm.EnableNodeAtPosition(pos, true, 4, null, true);
		Assert.True(Walkable(pos, 0) && Walkable(pos, 1));
	}

	[Fact]
	public void TilesAreFoundByRowAndColumnAndMeasuredInSteps()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;

		// The Vector2 is (row, column), matching the order of `level.tiles` indexes.
		Assert.Equal(level.tiles[2, 3].transform, dm.getTileAtPosition(new Vector2(2, 3)));
		Assert.Null(dm.getTileAtPosition(new Vector2(0, 3)));		// a wall
		Assert.Null(dm.getTileAtPosition(new Vector2(2, Scenes.Size)));	// past the last column
		// A point offset by 4 on x and -4 on z still falls inside cell (2,3).
		Assert.Equal(new Vector2(2, 3), dm.ConvertWorldPosToTilePos(Scenes.Cell(2, 3) + new Vector3(4, 0, -4)));
		// Distance counts straight steps: |3-1| + |4-1| = 2 + 3 = 5.
		Assert.Equal(5, dm.GetTileDistance(Scenes.Cell(1, 1), Scenes.Cell(3, 4)));
		Assert.True(dm.IsTileAdjacent(Scenes.Cell(2, 2), Scenes.Cell(3, 2)));
		Assert.False(dm.IsTileAdjacent(Scenes.Cell(2, 2), Scenes.Cell(3, 3)));	// no diagonal step
	}

	[Fact]
	public void AKilledEnemyLeavesTheListsFreesItsTileGivesXPAndEndsCombat()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo enemy = level.enemy;
		// The tile position is read before death, since the enemy's object is later deactivated.
		Vector3 at = enemy.GetTile().position;
		int xp = level.heroes[0].GetComponent<PlayerInfo>().gCurrentXP;
		Assert.False(dm.bFreeMove);

		enemy.TakeDamage(100, false);
		Assert.True(Player.RunUntil(() => !enemy.gameObject.activeSelf, 600));

		Assert.Empty(dm.GetEnemyList());
		Assert.True(dm.CheckNodeAtPosition(at, 4) && Walkable(at, 3));
		foreach (EntityInfo hero in level.heroes)
			Assert.Equal(xp + enemy.XPValue, hero.GetComponent<PlayerInfo>().gCurrentXP);
		Assert.True(dm.bFreeMove);		// no enemy left: the party moves freely
		Assert.False(dm.bGameOver);
	}

	[Fact]
	public void CyclingMovesToTheNextLivingHero()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		Transform a = level.heroes[0].transform, b = level.heroes[1].transform;

		// Passing true moves to the next hero in the list.
		dm.cycleEntity(true);
		Assert.True(Player.RunUntil(() => dm.GetEntity() == b, 300));
		dm.cycleEntity(true);			// past the last: back to the first
		Assert.True(Player.RunUntil(() => dm.GetEntity() == a, 300));

		level.heroes[1].TakeDamage(100, false);
		Assert.True(Player.RunUntil(() => !b.gameObject.activeSelf, 600));
		// The dead hero is removed from the player list.
		Assert.Equal(new[] { a }, dm.GetPlayerList());
		Assert.Contains("Failston has died!", Messages(level));
		// With one living hero, cycling must stay on that hero; the watched frames give a wrong
		// switch time to appear.
		dm.cycleEntity(true);
		Player.Watch(30);
		Assert.Equal(a, dm.GetEntity());
	}
}
