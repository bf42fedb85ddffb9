// The level: its boot, a hero's attack, a full turn round, and the camera handing control back.
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void LevelBootsLinksItsObjectsWritesTheStartSaveAndSelectsTheFirstHero()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;

		Assert.Equal(0, EngineHost.ErrorCount);
		Assert.Equal(new[] { level.heroes[0].transform, level.heroes[1].transform }, dm.GetPlayerList());
		Assert.Equal(new[] { level.enemy.transform }, dm.GetEnemyList());
		Assert.Contains(level.door, dm.gHiddenDoorList);
		Assert.False(Walkable(level.door.transform.position));	// listed doors and chests block their tiles
		Assert.False(Walkable(level.chest.transform.position));
		Assert.True(ES2.Exists("DTSQ_" + Scenes.Level + ".txt"));
		Assert.Equal(Scenes.Level, PlayerPrefs.GetInt("SaveLevel"));
		Assert.Equal(level.heroes[0].transform, dm.GetEntity());
	}

	[Fact]
	public void HeroSentAtTheEnemyWalksUpAndHitsIt()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		EntityInfo hero = level.heroes[0], enemy = level.enemy;
		int health = enemy.getHealth();

		// an enemy not yet seen is only a tile to walk to: the hero stops when it comes into sight, then is sent again
		for (int round = 0; round < 3 && !hero.HasAttacked(); round++)
		{
			Assert.True(dm.SelectTile(enemy.GetTile(), enemy.transform));
			Player.Watch(5);
			Assert.True(dm.SelectTile(enemy.GetTile(), enemy.transform));
			Player.RunUntil(() => !hero.IsMoving() && !hero.IsAttackAnimPlaying() && !dm.IsEventRunning() && !dm.gPauseGame, 600);
			Player.Watch(30);
		}
		Assert.True(hero.HasAttacked());
		Assert.True(enemy.getHealth() < health);
	}

	[Fact]
	public void EndTurnHandsTheTurnToTheEnemyWhichActsThenBack()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;
		Vector3 enemyAt = level.enemy.transform.position;

		level.input.EndTurn();
		Player.Watch(2);
		Assert.Equal(1, level.uGUI.transform.Find("HUD Canvas").GetComponent<Animator>().GetInteger("ConfirmEndTurn"));	// no hero has acted
		level.input.ConfirmEndTurnUGui(true);
		bool enemyTurn = false;
		Player.RunUntil(() => (enemyTurn |= !dm.bPlayerTurn) && dm.bPlayerTurn && !dm.gBlockInput, 3000);

		Assert.True(enemyTurn);
		Assert.NotEqual(enemyAt, level.enemy.transform.position);
		Assert.True(dm.bPlayerTurn);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void CameraMoveHoldsTheGameUntilTheCameraArrives()
	{
		Scenes.LevelParts level = BootLevel();
		DungeonMaster dm = level.dm;

		dm.SnapCamera(Scenes.Cell(3, 4));
		Assert.True(dm.gPauseGame);
		EngineHost.Run(60);
		Assert.False(dm.gPauseGame);
		Assert.Equal(Scenes.Cell(3, 4).x, GameObject.Find("Dungeon/Camera").transform.position.x, 3);
	}
}
