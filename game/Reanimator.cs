using UnityEngine;

public class Reanimator : MonoBehaviour
{
	public GameObject[] gReanimateList;
	[HideInInspector] public bool[] bEnemyActive;
	private DungeonMaster gDM;
	
	
	public int gOuterSpawnMax = 2;
	public int gInnerSpawnMax = 3;
	
	//==============================================
	// Called when the entity is first initialized
	//==============================================	
	public virtual void Awake()
	{
		var dungeonMaster 		= GameObject.Find("Dungeon");
		gDM 					= dungeonMaster.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		
		bEnemyActive			= new bool[gReanimateList.Length];
	}
	//==============================================
	// Used to setup list. 
	//==============================================	
	public virtual void Start()
	{
		float yPos;
		for(int i = 0; i < bEnemyActive.Length; i++)
		{
			yPos = gReanimateList[i].transform.position.y;
			if(gReanimateList[i].transform.position == new Vector3(0, yPos, 0))
			{
				gReanimateList[i].SetActive(false);
				bEnemyActive[i] = false;
			}
			else
			{
				gDM.EnableEntity( gReanimateList[i].transform );
				bEnemyActive[i] = true;
			}
		}
	}
	//=============================================
	// Randomly reanimate a certain number of guys on the field
	//=============================================
	public virtual void Reanimate(Transform[] tileList, int maxSpawn, Vector3 spawnRotation, bool useInner)
	{
		int numLeft		= 0;
		int index;
		TileInfo tileInfo;
		
		int maxCount	= useInner ? gInnerSpawnMax : gOuterSpawnMax;
		//count how many guys we have to spawn that are not on the field
		for(index = 0; index < bEnemyActive.Length; index++)
		{
			if( !bEnemyActive[index])
				numLeft++;
		}
		//if we can spawn less than our actual max spawn limit, reduce accordingly
		if(numLeft < maxSpawn)
			maxSpawn = numLeft;
			
		if(maxSpawn > 0)
		{
			if(maxSpawn > maxCount)
				maxSpawn = maxCount;
				
			//get our random index
			for(index = 0; index < maxSpawn; index++)
			{
				if(!HasFreeTile(tileList))
					break;
				int i = Random.Range(0, bEnemyActive.Length);
				//keep getting new index if the enemy in this field is taken
				while(bEnemyActive[i])
					i = Random.Range(0, bEnemyActive.Length);
				//get a random tile
				int j = Random.Range(0, tileList.Length);
				
				tileInfo	= tileList[j].GetComponent(typeof(TileInfo)) as TileInfo;
				//keep getting new indexes until we find an unoccupied tile
				while(tileInfo.GetTileObject() != null)
				{
					j			= Random.Range(0, tileList.Length);
					tileInfo	= tileList[j].GetComponent(typeof(TileInfo)) as TileInfo;
				}
				//at this point we have two indexes pointing to an unoccupied tile and an inactive enemy to start
				bEnemyActive[i] = true;
				//don't alter the y position for this, as we bury the enemies in the ground.
				float yPos = gReanimateList[i].transform.position.y;
				gReanimateList[i].transform.position 		= new Vector3(tileInfo.transform.position.x, yPos, tileInfo.transform.position.z);	
				//set rotation
				gReanimateList[i].transform.eulerAngles	= spawnRotation;
				
				gReanimateList[i].animation.Play("Idle01");
				
				Instantiate(gDM.gSmokeParticle, tileInfo.transform.position, Quaternion.identity);
				//add these enemies to the dungeon master, mark as not dying
				gDM.EnableEntity( gReanimateList[i].transform );
				
			}	
		}
	}
	
	//=============================================
	// Returns true if at least one tile in the list is unoccupied
	//=============================================
	public virtual bool HasFreeTile(Transform[] tileList)
	{
		foreach(Transform tile in tileList)
		{
			TileInfo info = tile.GetComponent(typeof(TileInfo)) as TileInfo;
			if(info.GetTileObject() == null)
				return true;
		}
		return false;
	}
	
	//So that we can control the number of enemies from the event
	public virtual void ReanimateWithNum(Transform[] tileList, int numToSpawn, Vector3 spawnRotation)
	{
		int numLeft		= 0;
		int index;
		TileInfo tileInfo;

		//count how many guys we have to spawn that are not on the field
		for(index = 0; index < bEnemyActive.Length; index++)
		{
			if( !bEnemyActive[index])
				numLeft++;
		}
		//never try to spawn more than we have left
		if(numLeft < numToSpawn)
			numToSpawn = numLeft;

		Debug.Log("NumToSpawn: " + numToSpawn);
		
		//get our random index
		for(index = 0; index < numToSpawn; index++)
		{
			if(!HasFreeTile(tileList))
				break;
			Debug.Log("i: " + index + ", NumToSpawn: " + numToSpawn);
			
			int i = Random.Range(0, bEnemyActive.Length);
			//keep getting new index if the enemy in this field is taken
			while(bEnemyActive[i])
				i = Random.Range(0, bEnemyActive.Length);
			//get a random tile
			int j = Random.Range(0, tileList.Length);
			
			tileInfo	= tileList[j].GetComponent(typeof(TileInfo)) as TileInfo;
			//keep getting new indexes until we find an unoccupied tile
			while(tileInfo.GetTileObject() != null)
			{
				j			= Random.Range(0, tileList.Length);
				tileInfo	= tileList[j].GetComponent(typeof(TileInfo)) as TileInfo;
			}
			//at this point we have two indexes pointing to an unoccupied tile and an inactive enemy to start
			bEnemyActive[i] = true;
			//don't alter the y position for this, as we bury the enemies in the ground.
			float yPos = gReanimateList[i].transform.position.y;
			gReanimateList[i].transform.position 		= new Vector3(tileInfo.transform.position.x, yPos, tileInfo.transform.position.z);	
			//set rotation
			gReanimateList[i].transform.eulerAngles	= spawnRotation;
			
			gReanimateList[i].animation.Play("Idle01");
			
			Instantiate(gDM.gSmokeParticle, tileInfo.transform.position, Quaternion.identity);
			//add these enemies to the dungeon master, mark as not dying
			gDM.EnableEntity( gReanimateList[i].transform );
		}	
	}
	//=============================================
	// Return to the object reanimator's pool when
	// the object is killed via OnDisable
	//=============================================
	public virtual void Return(GameObject obj)
	{
		for(int i = 0; i < bEnemyActive.Length; i++)
		{
			if(gReanimateList[i] == obj)
			{
				bEnemyActive[i] = false;
				break;
			}
		}	
	}
}
