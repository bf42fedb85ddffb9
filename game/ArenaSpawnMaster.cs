/*
 * Builds arena waves from a points budget. SpawnEnemies splits the budget evenly across the given
 * spawners. For each spawner it spawns either one leader or two minions, then fills the rest of
 * that spawner's share with minions. SpawnMonsterAtValue creates and strengthens each monster, and
 * PlaceGroup asks the spawner for tiles. Awake must first resolve the Monsters parent and the
 * ArenaMaster.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ArenaSpawnMaster : MonoBehaviour
{
	public ArenaMonster[] monsterList;
	public ArenaSpawner[] spawnerList;
	
	private Transform monsterParent;
	private ArenaMaster gAM;
	
	public virtual void Awake()
	{
		monsterParent = transform.Find("Monsters");
		GameObject dungeonOBJ = GameObject.Find("Dungeon");
		gAM = (ArenaMaster)dungeonOBJ.GetComponent(typeof(ArenaMaster));
	}

	public virtual void SpawnEnemies(int waveValue, ArenaSpawner[] spawnList)
	{
		// The budget is 200 points plus 40 per wave, so waveValue 0 spread over two spawners gives
		// groupMax 100.
		int waveMax = 200 + (waveValue * 40);
		int groupCount = spawnList.Length;
		UnityScript.Lang.Array spawnPool = new UnityScript.Lang.Array();
		Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("WAVE ", waveValue + 1), ": "), waveMax), " points."));
		int groupMax = waveMax / groupCount;
		int i = 0;
		int monsterNum = 0;
		int count = 0;
		
		for (i = 0; i < groupCount; i++)
		{
			Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Spawning group ", i + 1), "!"));
			spawnPool.Clear();
			int monsterQueue = groupMax;
			// Random.Range with ints excludes the upper bound, so this is a 50/50 choice.
			bool spawnLeader = UnityEngine.Random.Range(0, 2) == 0;
			int leaderIndex = -1;
			int minionIndex = -1;
			
			if (spawnLeader)
			{
				// The leader costs half the group budget but is raised only to a quarter of the
				// budget plus 20, and both numbers are rounded down to multiples of 5: groupMax
				// 100 gives cost 50 and value 45.
				int leaderCost = groupMax / 2;
				int leaderValue = leaderCost / 2 + 20;
				leaderCost -= leaderCost % 5;
				leaderValue -= leaderValue % 5;
				for (monsterNum = monsterList.Length - 1; monsterNum >= 0; monsterNum += -1)
				{
					// Each affordable entry from the top gets a coin flip, and index 3 or lower is
					// taken regardless.
					if ((monsterList[monsterNum].pointValue <= leaderValue && UnityEngine.Random.Range(0, 2) == 0) || monsterNum <= 3)
					{
						leaderIndex = monsterNum;
						break;
					}
				}
				if (leaderIndex >= 0)
				{
					Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Spawning ", monsterList[leaderIndex].monster), " worth "), leaderValue), "("), leaderCost), ") points."));
					spawnPool.Push(SpawnMonsterAtValue(leaderIndex, leaderValue));
					monsterQueue -= leaderCost;
				}
				PlaceGroup(spawnList[i], (Transform[])spawnPool.ToBuiltin(typeof(Transform)), monsterList[leaderIndex].ranged, 1);
			}
			// A quarter of the budget rounded down to a multiple of 5 gives 25 for groupMax 100,
			// so the 50 left after a leader yields two filler minions.
			int minionValue = groupMax / 4;
			minionValue -= minionValue % 5;
			
			if (!spawnLeader)
			{
				for (monsterNum = monsterList.Length - 1; monsterNum >= 0; monsterNum += -1)
				{
					// True when the entry is affordable and either is index 0 or wins a coin flip
					// of 0; leaderIndex holds this type so the filler pick avoids it.
					if (monsterList[monsterNum].pointValue <= minionValue && ((monsterNum != 0 && UnityEngine.Random.Range(0, 2) != 0) == false))
					{
						leaderIndex = monsterNum;
						break;
					}
				}
				for (count = 0; count < 2; count++)
				{
					Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Spawning ", monsterList[leaderIndex].monster), " worth "), minionValue), " points."));
					spawnPool.Push(SpawnMonsterAtValue(leaderIndex, minionValue));
					monsterQueue -= minionValue;
				}
				PlaceGroup(spawnList[i], (Transform[])spawnPool.ToBuiltin(typeof(Transform)), monsterList[leaderIndex].ranged, 1);
			}
			// The first batch has already been placed, so it must not be placed again.
			spawnPool.Clear();
			for (monsterNum = monsterList.Length - 1; monsterNum >= 0; monsterNum += -1)
			{
				// Prefers an affordable type other than leaderIndex; index 0 is always accepted,
				// and index 1 is accepted when the leader is index 0.
				if (monsterList[monsterNum].pointValue <= minionValue && (monsterNum == 0 || (leaderIndex == 0 && monsterNum == 1) || (monsterNum != leaderIndex && UnityEngine.Random.Range(0, 2) == 0)))
				{
					minionIndex = monsterNum;
					break;
				}
			}
			// Only whole slots spawn, so a remainder under minionValue is dropped.
			for (; monsterQueue >= minionValue; monsterQueue -= minionValue)
			{
				Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Spawning ", monsterList[minionIndex].monster), " worth "), minionValue), " points."));
				spawnPool.Push(SpawnMonsterAtValue(minionIndex, minionValue));
			}
			// Group ID 2 marks the filler batch for the spawner's tile choice.
			PlaceGroup(spawnList[i], (Transform[])spawnPool.ToBuiltin(typeof(Transform)), minionIndex >= 0 ? monsterList[minionIndex].ranged : monsterList[leaderIndex].ranged, 2);
		}
	}
	
	/// <summary>
	/// Each 5-point step adds 5 max health with a refill and 1 each to strength, defense and min
	/// damage. Max damage gains 1, or 2 when the new value is a multiple of 10. Raising base 20 to
	/// 45 takes five steps and adds 7 max damage.
	/// </summary>
	public virtual Transform SpawnMonsterAtValue(int monsterIndex, int monsterValue)
	{
		Transform spawned = (Transform)UnityEngine.Object.Instantiate(monsterList[monsterIndex].monster);
		spawned.name = monsterList[monsterIndex].monster.name;
		
		spawned.parent = monsterParent;
		if (!gAM)
		{
			GameObject dungeonOBJ = GameObject.Find("Dungeon");
			gAM = (ArenaMaster)dungeonOBJ.GetComponent(typeof(ArenaMaster));
		}
		gAM.gMonsterCount = gAM.gMonsterCount + 1;
		EntityInfo entityInfo = (EntityInfo)spawned.GetComponent(typeof(EntityInfo));
		int currentValue = monsterList[monsterIndex].pointValue;
		int attackNum = 0;
		int[] statGains = null;
		
		while (currentValue < monsterValue)
		{
			currentValue += 5;
			if (currentValue % 10 == 0)
			{
				statGains = new int[] { 5, 1, 1, 1, 2 };
			}
			else
			{
				statGains = new int[] { 5, 1, 1, 1, 1 };
			}
			entityInfo.stats.healthMax = entityInfo.stats.healthMax + statGains[0];
			entityInfo.setHealth(entityInfo.stats.healthMax);
			entityInfo.stats.strength = entityInfo.stats.strength + statGains[1];
			entityInfo.stats.defense = entityInfo.stats.defense + statGains[2];
			attackNum = 0;
			for (; attackNum < entityInfo.attacks.Length; attackNum++)
			{
				// Attacks with ID 56 keep their damage.
				if (entityInfo.attacks[attackNum].attackNameID != 56)
				{
					entityInfo.attacks[attackNum].damageMin = entityInfo.attacks[attackNum].damageMin + statGains[3];
					entityInfo.attacks[attackNum].damageMax = entityInfo.attacks[attackNum].damageMax + statGains[4];
				}
			}
		}
		return spawned;
	}
	
	/// <summary>
	/// Keeps each monster's height and copies only the tile's x and z.
	/// </summary>
	public virtual void PlaceGroup(ArenaSpawner spawnPoint, Transform[] groupList, bool ranged, int groupID) //Teleport monsters to empty spawns
	{
		Transform tile = null;
		
		for (int i = 0; i < groupList.Length; i++)
		{
			tile = spawnPoint.GetSpawnTile(ranged, groupID, groupList.Length);
			groupList[i].position = new Vector3(tile.position.x, groupList[i].position.y, tile.position.z);
			groupList[i].eulerAngles = spawnPoint.spawnRotation;
		}
	}
}
