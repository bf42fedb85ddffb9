/*
 * Manages a fixed pool of goblin objects and the summoning cycle that brings them in through
 * doors. A goblin standing at the origin counts as pooled; Start enables the rest and registers
 * each door with its (pool, door) index. SpawnPeons picks a spawn pool and starts the King's
 * summon, and FinishSpawn then assigns a free goblin to each door of that pool and opens it.
 * SetDoorOpen places the goblin at its door and walks it to its target tile. GoblinSpawned enables
 * it once it arrives and closes all doors after the last one, and SetDoorClosed clears
 * bSpawningGoblins when no door remains open.
 */
using System.Collections;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GoblinPool : MonoBehaviour
{
    public GameObject goblinKing;
    public GameObject[] goblinList;
    /// <summary>
    /// Four pools, each with two source doors and two matching target tiles; pools 0 and 1 are
    /// tried before pools 2 and 3.
    /// </summary>
    public SpawningPool[] spawnInfo;
    public Camera goblinCam;
    public Camera mainCam;
    /// <summary>
    /// Parallel to goblinList. An entry is set when a goblin is claimed for a door and cleared by
    /// ReturnGoblin.
    /// </summary>
    private bool[] goblinActive;
    private int maxGoblins;
    private int goblinCount;
    /// <summary>
    /// goblinsToSpawn counts the goblins assigned to doors in this summon, and goblinsSpawned
    /// counts those already placed at a door; GoblinSpawned compares the two to know when to close
    /// the doors.
    /// </summary>
    private int goblinsToSpawn;
    private int goblinsSpawned;
    private UnityScript.Lang.Array gOpenDoors;
    private DungeonMaster gDM;
    private DungeonCamera gCamera;
    public bool bSpawningGoblins;
    public GoblinPool()
    {
        spawnInfo = new SpawningPool[4];
        gOpenDoors = new UnityScript.Lang.Array();
    }
    
    public virtual void Start()
    {
        int i;
        int j;
        GameObject episode;
        episode = GameObject.Find("Dungeon");
        gDM = episode.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        gCamera = gDM.gCamera.GetComponent(typeof(DungeonCamera)) as DungeonCamera;
        GameObject sparklyDoorItem;
        sparklyDoorItem = GameObject.Find("GoblinCam");
        goblinCam = sparklyDoorItem.GetComponent(typeof(Camera)) as Camera;
        GameObject sparklyCameraItem;
        sparklyCameraItem = GameObject.Find("Camera");
        mainCam = sparklyCameraItem.GetComponent(typeof(Camera)) as Camera;
        goblinCount = 0;
        maxGoblins = goblinList.Length;
        goblinActive = new bool[maxGoblins];
        for (i = 0; i < goblinList.Length; i++)
        {
            Peon gp;
            gp = goblinList[i].GetComponent(typeof(Peon)) as Peon;
            // Peon reports back with this index through ReturnGoblin and GoblinSpawned.
            gp.poolIndex = i;
            // The origin marks a pooled goblin, matching Peon.OnDisable, which moves a goblin
            // there when it is disabled.
            if (goblinList[i].transform.position == new Vector3(0, 0, 0))
            {
                goblinList[i].SetActiveRecursively(false);
                goblinActive[i] = false;
            }
            else
            {
                Debug.Log("Enabling " + goblinList[i] + " at " + goblinList[i].transform.position);
                gDM.EnableEntity(goblinList[i].transform);
                goblinActive[i] = true;
                goblinCount += 1;
            }
        }
        GoblinDoorInfo goblinDoor;
        goblinDoor = null;
        for (i = 0; i < spawnInfo.Length; i++)
        {
            for (j = 0; j < 2; j++)
            {
                if (spawnInfo[i].sourceDoor[j])
                {
                    goblinDoor = spawnInfo[i].sourceDoor[j].GetComponent(typeof(GoblinDoorInfo)) as GoblinDoorInfo;
                    if (goblinDoor)
                    {
                        // The Vector2 carries the pool index in x and the door index in y, which
                        // SetDoorOpen reads back from gPoolIndex.
                        goblinDoor.RegisterPool(this, new Vector2(i, j));
                    }
                }
            }
        }
    }
    
    public virtual void SpawnPeons()
    {
        int goblinSpawnPool;
        // There must be room for two goblins: with 6 slots, a count of 5 returns here while a
        // count of 4 goes on.
        if (goblinCount > (maxGoblins - 2))
        {
            return;
        }
        goblinSpawnPool = GetSpawnPool();
        if (goblinSpawnPool < 0)
        {
            return;
        }
        King kingGuy;
        kingGuy = goblinKing.GetComponent(typeof(King)) as King;
        kingGuy.StartSummon(goblinSpawnPool);
        bSpawningGoblins = true;
    }
    
    /// <summary>
    /// Waits 1.2 s, then claims the lowest-index inactive goblin for each of the pool's two doors.
    /// Marking it active at once makes the second pass pick a different goblin; if none is free,
    /// that door is skipped.
    /// </summary>
    public virtual IEnumerator FinishSpawn(int poolIndex)
    {
        int i;
        int j;
        int peonIndex;
        // Camera poses indexed by pool, with positions and Euler angles in parallel.
        var goblinCamPos = new UnityScript.Lang.Array(new Vector3(24.6F, 23.3F, -115.6F), new Vector3(149.0F, 23.3F, -112.6F), new Vector3(149.0F, 23.3F, -165.0F), new Vector3(24.6F, 23.3F, -165.0F));
        var goblinCamRots = new UnityScript.Lang.Array(new Vector3(35, 219, 1), new Vector3(35, 154, 1), new Vector3(35, 154, 1), new Vector3(35, 219, 1));
        yield return new WaitForSeconds(1.2F);
        for (i = 0; i < 2; i++)
        {
            peonIndex = -1;
            for (j = 0; j < maxGoblins; j++)
            {
                if (!goblinActive[j])
                {
                    peonIndex = j;
                    break;
                }
            }
            if (peonIndex >= 0)
            {
                var goblinDoor = spawnInfo[poolIndex].sourceDoor[i].GetComponent(typeof(GoblinDoorInfo)) as GoblinDoorInfo;
                mainCam.enabled = false;
                goblinCam.enabled = true;
                goblinCam.transform.position = (Vector3)goblinCamPos[poolIndex];
                goblinCam.transform.eulerAngles = (Vector3)goblinCamRots[poolIndex];
                goblinDoor.gPeonIndex = peonIndex;
                goblinDoor.OpenDoor();
                goblinActive[goblinDoor.gPeonIndex] = true;
                // goblinCount is not raised here; SetDoorOpen does that when the goblin appears.
                goblinsToSpawn += 1;
            }
        }
    }
    
    /// <summary>
    /// Returns a pool whose two target tiles both hold no entity, or -1 if there is none. Pools 0
    /// and 1 are checked first, with a random choice if both are free; pools 2 and 3 are checked
    /// the same way only if neither of the first two is free.
    /// </summary>
    public virtual int GetSpawnPool()
    {
        int result;
        bool[] isFree;
        int i;
        TileInfo[] tileChecks;
        result = -1;
        isFree = new bool[2];
        tileChecks = new TileInfo[2];
        for (i = 0; i < 2; i++)
        {
            isFree[i] = false;
            tileChecks[0] = spawnInfo[i].targetTile[0].GetComponent(typeof(TileInfo)) as TileInfo;
            tileChecks[1] = spawnInfo[i].targetTile[1].GetComponent(typeof(TileInfo)) as TileInfo;
            if (null == tileChecks[0].getEntity() && null == tileChecks[1].getEntity())
            {
                isFree[i] = true;
            }
        }
        if (isFree[0] && isFree[1])
        {
            // Integer Range(0, 2) yields 0 or 1, so rounding leaves the value unchanged.
            result = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(0, 2)));
        }
        else if (isFree[0])
        {
            result = 0;
        }
        else if (isFree[1])
        {
            result = 1;
        }
        if (result < 0)
        {
            for (i = 0; i < 2; i++)
            {
                isFree[i] = false;
                tileChecks[0] = spawnInfo[i + 2].targetTile[0].GetComponent(typeof(TileInfo)) as TileInfo;
                tileChecks[1] = spawnInfo[i + 2].targetTile[1].GetComponent(typeof(TileInfo)) as TileInfo;
                if (null == tileChecks[0].getEntity() && null == tileChecks[1].getEntity())
                {
                    isFree[i] = true;
                }
            }
            if (isFree[0] && isFree[1])
            {
                result = UnityBuiltins.parseInt(Mathf.Round(UnityEngine.Random.Range(2, 4)));
            }
            else if (isFree[0])
            {
                result = 2;
            }
            else if (isFree[1])
            {
                result = 3;
            }
        }
        return result;
    }
    
    public virtual void SetDoorOpen(GoblinDoorInfo goblinDoor)
    {
        Vector3 startPos;
        Vector3 endPos;
        // The goblin starts at its door at ground height and is turned to face the target tile
        // horizontally.
        startPos = spawnInfo[(int)goblinDoor.gPoolIndex.x].sourceDoor[(int)goblinDoor.gPoolIndex.y].position;
        startPos = new Vector3(startPos.x, 0, startPos.z);
        endPos = spawnInfo[(int)goblinDoor.gPoolIndex.x].targetTile[(int)goblinDoor.gPoolIndex.y].position;
        Vector3 direction;
        direction = endPos - startPos;
        direction.y = 0;
        Quaternion rotation;
        rotation = Quaternion.LookRotation(direction);
        goblinList[goblinDoor.gPeonIndex].transform.rotation = rotation;
        goblinList[goblinDoor.gPeonIndex].transform.position = startPos;
        gOpenDoors.Push(goblinDoor);
        goblinCount += 1;
        goblinsSpawned += 1;
        EntityInfo goblinInfo;
        goblinInfo = goblinList[goblinDoor.gPeonIndex].GetComponent(typeof(EntityInfo)) as EntityInfo;
        goblinList[goblinDoor.gPeonIndex].SetActiveRecursively(true);
        goblinInfo.setHealth(goblinInfo.getHealthMax());
        goblinInfo.animation.Play("Walk");
        Peon peon;
        peon = goblinList[goblinDoor.gPeonIndex].GetComponent(typeof(Peon)) as Peon;
        peon.MoveToTarget(endPos);
    }
    
    public virtual void GoblinSpawned(int peonIndex)
    {
        gDM.EnableEntity(goblinList[peonIndex].transform);
        gCamera.AddHealthBar(goblinList[peonIndex].transform, true);
        EnemyBehavior peonBrain;
        peonBrain = goblinList[peonIndex].GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
        // Gives the enemy behaviour the DungeonMaster's player list.
        peonBrain.gSeenPastList = gDM.GetPlayerList();
        // Once every goblin assigned in this summon has been placed at a door, all open doors are
        // closed and both counters are reset.
        if (goblinsSpawned >= goblinsToSpawn)
        {
            for (var i = 0; i < gOpenDoors.length; i++)
            {
                var goblinDoor = gOpenDoors[i] as GoblinDoorInfo;
                if (goblinDoor)
                {
                    goblinDoor.CloseDoor();
                }
            }
            goblinsSpawned = 0;
            goblinsToSpawn = 0;
        }
        // Restores the HUD that King.StartSummon changed.
        gDM.myGUI.SetMainHUD(true, true, false);
    }
    
    public virtual void SetDoorClosed(GoblinDoorInfo goblinDoor)
    {
        GoblinDoorInfo tmpDoor;
        tmpDoor = null;
        for (var i = 0; i < gOpenDoors.length; i++)
        {
            tmpDoor = gOpenDoors[i] as GoblinDoorInfo;
            if (tmpDoor == goblinDoor)
            {
                // Only the first matching entry is removed.
                gOpenDoors.RemoveAt(i);
                break;
            }
        }
        if (0 >= gOpenDoors.length)
        {
            bSpawningGoblins = false;
        }
    }
    
    /// <summary>
    /// Called from Peon.OnDisable to free the slot for FinishSpawn.
    /// </summary>
    public virtual void ReturnGoblin(int index)
    {
        goblinActive[index] = false;
        goblinCount -= 1;
    }
}
