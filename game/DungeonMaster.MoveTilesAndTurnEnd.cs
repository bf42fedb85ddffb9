using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityScript.Lang;


public partial class DungeonMaster : MonoBehaviour
{
	public virtual void  ReturnTileToPool(GameObject tileObject)
	{
		CachedMoveTile tile = null;
		for(int i = 0; i < gMoveTilePool.length; i++)
		{
			tile = (CachedMoveTile) gMoveTilePool[i];
			if(tile.tileObject == tileObject && tile.inUse)
			{
				tile.tileObject.active = false;
				tile.tileObject.transform.name = ("Cached_" + i);
				tile.inUse = false;	
				break;
			}
		}	
	}
	
	//mover call
	public virtual void  drawMovePath(Vector3[] thisPath)
	{
		drawMovePath(thisPath, false);
	}
	
//path 	
	public virtual void  drawMovePath(Vector3[] thisPath,bool pathBlocked)
	{
		bPathBlocked = pathBlocked;
		bPathOutOfRange = false;
		
		ClearMovePath();
		
		foreach (Transform aoeTile in AoELayer.transform) {
		   Destroy(aoeTile.gameObject);
		}
		
			
		
		if (!gEntity)  
		{
			return;
		}
			
	  	int i = 0;
		Transform tileTransform = null;
	  	TileInfo tileInfo = null;
		
	  	
		EntityInfo entityInfo = (EntityInfo)gEntity.GetComponent(typeof(EntityInfo));
		EnemyBehavior enemy = (EnemyBehavior)gEntity.GetComponent(typeof(EnemyBehavior));
		EscortBehavior escort = (EscortBehavior)gEntity.GetComponent(typeof(EscortBehavior));
		
		EntityInfo targetEntityInfo = gOther ? (EntityInfo)gOther.GetComponent(typeof(EntityInfo)) : null;
		DoorInfo doorInfo = gOther ?  (DoorInfo)gOther.GetComponent(typeof(DoorInfo)) : null;
		
		int specialTilePathIndex = gPathIndexNone;
		
		Vector2[] aoeArray;
		GameObject aoeTileObj = null;
		CachedMoveTile tileCache = null;
		
		int moveRange = entityInfo.getMovement();

		gPath = thisPath;
		if (thisPath == null || gPath.Length == 0) 
		{
			gPath = (Vector3[]) new Array(1).ToBuiltin(typeof(Vector3)); //path on the same tile
			gPath[0] = ((DynamicInfo)gEntity.GetComponent(typeof(DynamicInfo))).GetTile().position;
		}
		int targetAdjust = 0;
		
		Vector2 range = entityInfo.getRange();
		if(gOther)
		{
			DynamicInfo targetDynamicInfo = (DynamicInfo)gOther.GetComponent(typeof(DynamicInfo));
			TrapInfo targetTrapInfo = (TrapInfo)gOther.GetComponent(typeof(TrapInfo));
            EntityInfo targetEntity = (EntityInfo)gOther.GetComponent(typeof(EntityInfo));
            DestructableInfo targetDestructable = (DestructableInfo)gOther.GetComponent(typeof(DestructableInfo));
			
			tileInfo = gSelection ?  (TileInfo)gSelection.GetComponent(typeof(TileInfo)) : null;
				
			Transform tileInfoTileObject = tileInfo ? tileInfo.GetTileObject() : null;
			
            //to draw range for move+attack
			if(targetDynamicInfo && !targetTrapInfo && tileInfoTileObject && tileInfoTileObject == gOther)
            {
                Vector3 thisNode = new Vector3(gSelection.position.x, 0,
                    gSelection.position.z);
                EnableNodeAtPosition(thisNode, false, 4, targetEntity);
            }
			
			tileTransform = gSelection;

			if((!escort || enemy) && (targetEntityInfo || targetDestructable))
			{
				//deal with the target being an enemy entity, this will be drawn as the target + one fewer tile for the path (compared to selecting their space) if in range
				specialTilePathIndex = gPathIndexNone;
				
				AttackShapes attackShape = entityInfo.getCurrentAttack().attackShape;
				
				int farthestTurn = (range.y == 1 && gPath.Length >= 2) ? gPath.Length - 2 : gPath.Length - 1;
				int turnDistance = GetTileDistance(new Vector3(gSelection.transform.position.x, 0, gSelection.transform.position.z), gPath[farthestTurn]);
				
				//check range to attack
				if(!bFreeMove && (moveRange < farthestTurn || !IsValidAttackPosition(gSelection, entityInfo, turnDistance, attackShape, range, getTileAtPosition(new Vector2(-gPath[farthestTurn].z / 10, gPath[farthestTurn].x / 10)))))
				{
					//a friendly healing target out of range becomes the selected entity instead
					if(!targetDestructable && !entityInfo.IsEnemy && !targetEntityInfo.IsEnemy && entityInfo.getCurrentAttack().healing && gOther != gEscort)
					{
						StartCoroutine(setEntity(gOther, false));
						return;
					}	
					
					//can't move escort into GK
					if(gOther == gEscort && !enemy)
					{
						ClearSelection();
						return;
					}
					else 
					{
						bPathOutOfRange = true;
						specialTilePathIndex = gPathIndexStandalone;
					}
				}
				else
				{
					if (range.y <= 1) 
					{
						specialTilePathIndex = gPathIndexStandalone;
						targetAdjust = 1; //sets up trimming the end of the path for targets that are units within attack range	
					}
					else
						specialTilePathIndex = gPathIndexStandalone;
				}
			}
			else
			{
				//set special path indicator to a unit if it is a unit
				if(doorInfo && doorInfo.keyID != 0 && myGUI.gInventory.HasDoorKey(doorInfo.keyID) == null)
			    {
			        specialTilePathIndex = gPathIndexStandalone;
			    }
			    else
			    {
					specialTilePathIndex = gPathIndexStandalone;
			    }
				
				targetAdjust = (!targetTrapInfo && !doorInfo) ? 0 : 1;
			}
		}
		
		//place the special indicator
		if(specialTilePathIndex >= 0)
		{
			tileCache = GetTileFromPool(specialTilePathIndex);
			if(tileCache != null)
			{
				tileCache.tileObject.transform.position = new Vector3(tileTransform.position.x, PathTile[specialTilePathIndex].transform.position.y, tileTransform.position.z);
				if(specialTilePathIndex > 0)
					tileCache.tileObject.transform.rotation = tileTransform.rotation;
				
				tileCache.tileObject.transform.parent = PathLayer;
				tileCache.tileObject.active = true;		
				tileCache.tileObject.transform.name = ("PathTile_" + i);
				tileCache.inUse = true;		
			}
		}
		
		CreateMoveTileCache();
		
	    //attack range preview for ranged and AoE attacks
		if(GetSpecialAttackArea(entityInfo))
		{
			Transform aoeTmpTileTransform;
			aoeTileObj = null;
			for (i = 0; i < gAoEArray.length; i++)
			{
				aoeTmpTileTransform = (Transform) gAoEArray[i];
				tileTransform = getTileAtPosition(new Vector2(-aoeTmpTileTransform.position.z / 10, aoeTmpTileTransform.position.x / 10));

				if (tileTransform)
				{ 
					aoeTileObj = entityInfo.getCurrentAttack().aoeStats.aoeIndicatorTile;
					
	                
					aoeTileObj = (GameObject) Instantiate(aoeTileObj, new Vector3(tileTransform.position.x, aoeTileObj.transform.position.y, tileTransform.position.z), 
						tileTransform.rotation);
					        
					aoeTileObj.transform.parent = AoELayer;
					aoeTileObj.transform.name = ("PathTile_" + i);
				}
			}
		}
		
		
		//destination path ray
		Array tileVectors = new Array();
		
		if(gPath != null)
		{
			float aoERange = range.y;
			
			for(i = 0; i < gPath.Length; i++)
			{
				tileTransform = getTileAtPosition( new Vector2(-gPath[i].z / 10 , gPath[i].x / 10)); 
				if (tileTransform ) {
					tileVectors.Push(new Vector3(tileTransform.position.x, 0, tileTransform.position.z));
				
					//don't show AoE stuff on an only-1-space move
					//don't show AoE stuff on a blocked move
					if(gPath.Length == 2 && gPath[0] == gPath[1] || (pathBlocked && !entityInfo.IsEnemy && !escort))
					{
						break;
					}
			    
					//testing path length and color
					if(i > moveRange + targetAdjust && !bFreeMove)
					{
						if(!entityInfo.IsEnemy || !enemy)
						{
							Vector3 resetPath = (Vector3) tileVectors[0];
							tileVectors.Clear();
							tileVectors.Push(resetPath);
						}
						else //trim the path to enemy movement length
						{
							for(int j = tileVectors.length - 1; j > moveRange; j--)
							{
								tileVectors.RemoveAt(j);
							}
						}
						
						bPathOutOfRange = true;
						break;			
					}
					
				}
			}
	
			
			//Don't show the target tile as a move tile
			Vector3 tileVector;
		    if (gOther) {
		        Vector3 gsel
		            = new Vector3(gSelection.position.x, 0, gSelection.position.z);
		        tileVector = (Vector3) tileVectors[tileVectors.length - 1];
		        if (gsel == tileVector) {
		            tileVectors.RemoveAt(tileVectors.length - 1);
		        }
		    }
		    
			//handle healing attack targeting squares adjacent to initially selected space
			if(tileVectors.length == 1)
			{
				if(!enemy || enemy.bEnemyVisible)
				{
					tileVector = (Vector3) tileVectors[0];
					specialTilePathIndex = (!entityInfo.HasAttacked()) ? gPathIndexStandalone : gPathIndexStandaloneAttacked;
					tileCache = GetTileFromPool(specialTilePathIndex);
					if(tileCache != null)
					{
						tileCache.tileObject.transform.position = new Vector3(tileVector.x, PathTile[specialTilePathIndex].transform.position.y, tileVector.z);
						
						tileCache.tileObject.transform.parent = PathLayer;
						tileCache.tileObject.active = true;		
						tileCache.tileObject.transform.name = ("PathTile_" + i);
						tileCache.inUse = true;		
					}
				}
				
			}
			else
			{
			
				//clunky corner decorator assignment
				
				Vector3 targetVector = new Vector3(0,0,0);
				Vector3 previousVector = new Vector3(0,0,0);
				Vector3 outVector = new Vector3(0,0,0);
				
				for(i = 0; i < tileVectors.length; i++)
				{
					
					//default to straight tile, but adjust facing to match trail (all tile facings are for the empty sides
					outVector = new Vector3(90, 0, 0);	
					
					targetVector = (Vector3) tileVectors[i];
	
					if(i == 0) //start of the path, always straight
					{
						
						previousVector = (Vector3) tileVectors[i+1];
						if(targetVector.x != previousVector.x)
							outVector.y = (targetVector.x <= previousVector.x) ? 0 : 180; //make uniform facing match backwards
						else
							outVector.y = (targetVector.z <= previousVector.z) ? 270 : 90;
					
						specialTilePathIndex = gPathIndexStart;
					}
					else if(i == tileVectors.length - 1) //target tile, orient toward previous tile
					{
						//orient toward the previous tile
						previousVector = (Vector3) tileVectors[i-1];
						if(targetVector.x != previousVector.x)
							outVector.y = (targetVector.x < previousVector.x) ? 90 : 270; //flipping these makes opposite sides of this match the previous direction
						else
							outVector.y = (targetVector.z <= previousVector.z) ? 0 : 180;
						
						specialTilePathIndex = gPathIndexEnd;
					}
					else //for a corner avoid the hypotenuse pointing in the opposite direction as the destination direction
					{
						//test previous and target for a diagonal
						previousVector = (Vector3) tileVectors[i-1];
						Vector3 nextVector = (Vector3) tileVectors[i+1];
						
						
						if(previousVector.x != nextVector.x && previousVector.z != nextVector.z) //this textures on the hypotenuse of a corner
						{
							if(previousVector.z > targetVector.z) 			//pointing right
							{
								specialTilePathIndex = (nextVector.x > targetVector.x) ? gPathIndexCornerFlip : gPathIndexCorner;	
								outVector.y = 90;
							}
							else if(previousVector.z < targetVector.z) 	//pointing left
							{
								specialTilePathIndex = (nextVector.x > targetVector.x) ? gPathIndexCorner : gPathIndexCornerFlip;	
								outVector.y = 270;
							}
							else if(previousVector.x > targetVector.x) 	//pointing down
							{
								specialTilePathIndex = (nextVector.z > targetVector.z) ? gPathIndexCorner : gPathIndexCornerFlip;	
								outVector.y = 180;
							}
							else //pointing up
							{
								specialTilePathIndex = (nextVector.z > targetVector.z) ? gPathIndexCornerFlip : gPathIndexCorner;	
								outVector.y = 0;
							}
							
							
							if(specialTilePathIndex == gPathIndexCornerFlip)
								outVector.x = 270;
						
						}
						else
						{
							outVector.y = (targetVector.x != previousVector.x) ? (targetVector.x >= previousVector.x) ? 0 : 180 : (targetVector.z >= previousVector.z) ? 270 : 90;
							specialTilePathIndex = gPathIndexStraight;
						}
					}
					
					
					tileCache = GetTileFromPool(specialTilePathIndex);
					if(tileCache != null)
					{
						tileCache.tileObject.transform.position = new Vector3(targetVector.x, PathTile[specialTilePathIndex].transform.position.y, targetVector.z);
						tileCache.tileObject.transform.eulerAngles = outVector;
						tileCache.tileObject.transform.parent = PathLayer;
						tileCache.tileObject.active = true;		
						tileCache.tileObject.transform.name = ("PathTile_" + i);
						tileCache.inUse = true;		
					}
					
					
				}
			}
			
			if(thisPath != null)
			{
				Array tempPath = new Array(gPath);
			
				if(gOther)//cut off the target tile before we save for the execute move so we can walk to the tile immediately otherwise
				{
				    Vector3 lastTileVector = !gSelection
				        ? new Vector3(gOther.position.x, 0,
				            gOther.position.z)
				        : new Vector3(gSelection.position.x, 0,
				            gSelection.position.z);
				    
					if(lastTileVector == (Vector3) tempPath[tempPath.length-1])
						tempPath.RemoveAt(tempPath.length-1);
				}
				
				//trim the path to the movement range
				if(!bFreeMove)
				{
					for(i = tempPath.length-1; i > (moveRange) && i >= 0; i--)
					{
						tempPath.RemoveAt(i);
					}
				}
			
				if(bPlayerTurn)
					tempPath = TestPathForTriggers(tempPath);
				
				gPlayerPath = (Vector3[]) tempPath.ToBuiltin(typeof(Vector3));
			
				//make the move
				if(!bPlayerTurn || enemy)
					TakePath();
				
				tempPath = null;
			}
		}
		
		tileVectors = null;
	}
	
	public virtual void  ClearMovePath()
	{
		foreach (Transform tileSelect in PathLayer.transform) {
		    ReturnTileToPool(tileSelect.gameObject);
		}
	}
	
	public virtual void  DrawMoveIndicatorTiles()
	{
		int i;
	  	EntityInfo entityInfo = null;
		CachedMoveTile tileCache = null;
		
		TileInfo targetTileInfo = null;
		
		//erase existing move indicators
		foreach (Transform tileSelect in IndicatorLayer.transform) {
		    ReturnTileToPool(tileSelect.gameObject);
		}

		if(bPlayerTurn && gEntity) 
			entityInfo = (EntityInfo)gEntity.GetComponent(typeof(EntityInfo));

		if(entityInfo)
		{
			Transform targetTile = null;
			i = 0;
			
			int specialTileIndex = gPathIndexNone;
			
			//drawPaths from gPathCache
			CachedPath[] pathCache = (CachedPath[]) entityInfo.gPathCache.ToBuiltin(typeof(CachedPath));
			for(i = 0; i < pathCache.Length; i++)
			{
				if(pathCache[i].pathValid && !pathCache[i].pathBlocked && !pathCache[i].pathOutOfRange)
				{
					targetTile = getTileAtPosition(new Vector2(-pathCache[i].pathTarget.z / 10, pathCache[i].pathTarget.x / 10)); 
					if(targetTile)
					{
						targetTileInfo = (TileInfo)targetTile.GetComponent(typeof(TileInfo));
				    
						specialTileIndex = gPathIndexMove;
						if(TestTileForDetectedTraps(targetTileInfo))
						{
							specialTileIndex = gPathIndexTrap;
							if(specialTileIndex >= PathTile.Length)
								specialTileIndex = gPathIndexEnemy; //temp if no trap tile
						}
						    
						tileCache = GetTileFromPool(specialTileIndex);
						if(tileCache != null)
						{
							tileCache.tileObject.transform.position = new Vector3(targetTile.position.x, PathTile[specialTileIndex].transform.position.y, targetTile.position.z);
							tileCache.tileObject.transform.rotation = targetTile.rotation;
							tileCache.tileObject.transform.parent = IndicatorLayer;
							tileCache.tileObject.active = true;		
							tileCache.tileObject.transform.name = ("PathTile_" + i);
							tileCache.inUse = true;		
						}
					}
				}
			}
			
			//drawPaths from gTargetCache
			pathCache = (CachedPath[]) entityInfo.gTargetCache.ToBuiltin(typeof(CachedPath));
			for(i = 0; i < pathCache.Length; i++)
			{
				if(pathCache[i].pathValid && !pathCache[i].pathBlocked && !pathCache[i].pathOutOfRange)
				{
					targetTile = getTileAtPosition(new Vector2(-pathCache[i].pathTarget.z / 10, pathCache[i].pathTarget.x / 10)); 
					if(targetTile)
					{
						targetTileInfo = (TileInfo)targetTile.GetComponent(typeof(TileInfo));
						Transform targetEntity = targetTileInfo.GetTileObject();
						EntityInfo targetEntityInfo = (EntityInfo)targetEntity.GetComponent(typeof(EntityInfo));
						DestructableInfo targetDestructableInfo = (DestructableInfo)targetEntity.GetComponent(typeof(DestructableInfo));
						
				    
						specialTileIndex = gPathIndexMove;
						if((targetEntityInfo && targetEntityInfo.IsEnemy) || targetDestructableInfo)
							specialTileIndex = gPathIndexEnemy;
						else if(targetEntityInfo)
							specialTileIndex = gPathIndexFriendly;
					
						
						tileCache = GetTileFromPool(specialTileIndex);
						if(tileCache != null)
						{
							tileCache.tileObject.transform.position = new Vector3(targetTile.position.x, PathTile[specialTileIndex].transform.position.y, targetTile.position.z);
							tileCache.tileObject.transform.rotation = targetTile.rotation;
							tileCache.tileObject.transform.parent = IndicatorLayer;
							tileCache.tileObject.active = true;		
							tileCache.tileObject.transform.name = ("PathTile_" + i);
							tileCache.inUse = true;		
						}
					}
				}
			}
			
			
		}
	}
	
	public virtual bool TestTileForDetectedTraps(TileInfo tileInfo)
	{
		PlayerInfo playerInfo;
		if(gEntity && tileInfo.getTrap() && GetTileDistance(tileInfo.transform.position, gEntity.position) <=3 && gEntity && (playerInfo = (PlayerInfo) ((PlayerInfo) gEntity.GetComponent(typeof(PlayerInfo)))) && playerInfo.bDetectsTraps)
		{
			return true;
		}
		
		return false;
	}
	
	public virtual Array TestPathForTriggers(Array inArray)
	{
		int i;
		
		
		Vector3 vectorTile;
		Vector2 convertedVectorTile;
		Transform testTile;
		TileInfo tileInfo;
		
		int firstNoticableTrigger = -1;
		
		
		for(i = 1; i < inArray.length-1; i++)
		{
			vectorTile = (Vector3) inArray[i];
			convertedVectorTile = new Vector2(-vectorTile.z / 10, vectorTile.x / 10);
			testTile = getTileAtPosition(convertedVectorTile);
			
			
			if(testTile)
			{
				tileInfo = (TileInfo) testTile.GetComponent(typeof(TileInfo));
				if(tileInfo && (tileInfo.getTrap() || tileInfo.getTrigger()))
				{
				
					firstNoticableTrigger = i;
					break;
				}
			}
		}
		
		if(firstNoticableTrigger >= 0)
		{
			for(i = inArray.length - 1; i> firstNoticableTrigger && i >= 0; i--)
				inArray.RemoveAt(i);
		}
		
		return inArray;
	}
	
	public virtual void  EscortEndTurn(EntityInfo entityInfo)
	{
		entityInfo.EndTurn();
	 	StartCoroutine(EndTurn());
	}


#if false // Older EndTurn, left out: it calls members that exist nowhere; EndTurn in DungeonMaster.9.cs is the one callers and overrides match
   public virtual IEnumerator EndTurn()
    {
        if (gEntity)
        {
            EntityInfo entityInfo =
                (EntityInfo) gEntity.GetComponent(typeof(EntityInfo));
            entityInfo.EndTurn();
        }

        gDungeon.bSelectionEnabled = false;

        yield return new WaitForSeconds(0.2f);

        BroadcastMessage("ClearGUI");

        UpdatePlayerStatusEffects();

        yield return new WaitForSeconds(0.4f);

        bPlayerTurn = false;
        myGUI.bPlayerTurn = false;

        if (gOther)
        {
            ClearTargets();
        }
        else
        {
            ClearMovePath();
        }

        gDungeon.StartMasterTurn();
    }
#endif
	
	public virtual void  UpdatePlayerStatusEffects()
	{
		int i;
		for(i = 0; i < gPlayerList.length; i++)
		{
			
			Transform playerObj = (Transform) gPlayerList[i];
			
			EntityInfo entityInfo = (EntityInfo) playerObj.GetComponent(typeof(EntityInfo));
			
			if(entityInfo.HasStatusEffect())
			{
				StartCoroutine(setEntity(playerObj, true));
				StartCoroutine(FinalizeStatusAttack(entityInfo));
			}
		}
	}
	
	//player turn evaluator that tells if there's an entity or cursor target chosen
	public virtual bool TargetExists()
    {
        bool targetExists = gOther != null;
        if (!targetExists)
        {
            targetExists = gCursorTarget != null;
        }

        return targetExists;
    }

	public virtual Array CreateTileListForMove(int rangeToTest, Transform sourceObj)
	{
		Array tileList = new Array();
		int i;
		
		Transform tileTransform = null;
		TileInfo tileInfo = null;
		
		
		Vector2 testPoint = new Vector2(0, 0);
		
		Vector2 sourceObjCoords = new Vector2(-sourceObj.position.z / 10, sourceObj.position.x / 10);
			
		for(i = 0; i < rangeToTest; i++)
		{
			testPoint = new Vector2(sourceObjCoords.x - i, sourceObjCoords.y - (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			if(tileTransform && TestTileForMove(tileTransform))
				tileList.Push(tileTransform);
			
			testPoint = new Vector2(sourceObjCoords.x - (rangeToTest - i), sourceObjCoords.y + i);
			tileTransform = getTileAtPosition(testPoint);
			if(tileTransform && TestTileForMove(tileTransform))
				tileList.Push(tileTransform);
				
			testPoint = new Vector2(sourceObjCoords.x + i, sourceObjCoords.y + (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			if(tileTransform && TestTileForMove(tileTransform)) 
				tileList.Push(tileTransform);
			
			testPoint = new Vector2(sourceObjCoords.x + (rangeToTest - i), sourceObjCoords.y - i);
			tileTransform = getTileAtPosition(testPoint);
			if(tileTransform && TestTileForMove(tileTransform))
				tileList.Push(tileTransform);
		}
		
		return tileList;
	}
	
	//identical to above except for testing tiles for detected traps
	public virtual Array CreateTileListForTraps(int rangeToTest, Transform sourceObj)
	{
		Array tileList = new Array();
		int i;
		
		Transform tileTransform = null;
		TileInfo tileInfo = null;
		
		
		Vector2 testPoint = new Vector2(0, 0);
		
		Vector2 sourceObjCoords = new Vector2(-sourceObj.position.z / 10, sourceObj.position.x / 10);
			
		for(i = 0; i < rangeToTest; i++)
		{
			testPoint = new Vector2(sourceObjCoords.x - i, sourceObjCoords.y - (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			tileInfo = tileTransform ?  (TileInfo) tileTransform.GetComponent(typeof(TileInfo)) : null;
			if(tileInfo && TestTileForDetectedTraps(tileInfo))
				tileList.Push(tileTransform);
			
			testPoint = new Vector2(sourceObjCoords.x - (rangeToTest - i), sourceObjCoords.y + i);
			tileTransform = getTileAtPosition(testPoint);
			tileInfo = tileTransform ?  (TileInfo) tileTransform.GetComponent(typeof(TileInfo)) : null;
			if(tileInfo && TestTileForDetectedTraps(tileInfo))
				tileList.Push(tileTransform);
				
			testPoint = new Vector2(sourceObjCoords.x + i, sourceObjCoords.y + (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			tileInfo = tileTransform ?  (TileInfo) tileTransform.GetComponent(typeof(TileInfo)) : null;
			if(tileInfo && TestTileForDetectedTraps(tileInfo)) 
				tileList.Push(tileTransform);
			
			testPoint = new Vector2(sourceObjCoords.x + (rangeToTest - i), sourceObjCoords.y - i);
			tileTransform = getTileAtPosition(testPoint);
			tileInfo = tileTransform ?  (TileInfo) tileTransform.GetComponent(typeof(TileInfo)) : null;
			if(tileInfo && TestTileForDetectedTraps(tileInfo))
				tileList.Push(tileTransform);
		}
		
		return tileList;	
	}
	
	public virtual bool TestTileForMove(Transform testTile)
	{
		TileInfo info = (TileInfo) testTile.GetComponent(typeof(TileInfo));
		Transform entityObj = info ? info.getEntity() : null;
		SecretDoorInfo secretDoor = entityObj ? (SecretDoorInfo) entityObj.GetComponent(typeof(SecretDoorInfo)) : null;
		EnemyBehavior enemy = entityObj ? (EnemyBehavior) entityObj.GetComponent(typeof(EnemyBehavior)) : null;
		return info && (!info.bWater || info.bWaterRaised) && !TestTileForDetectedTraps(info) && gDungeon.positionSelectable(testTile, false)
			&& !((entityObj && entityObj.gameObject.active && enemy && enemy.bEnemyVisible) || secretDoor);
	}

	public virtual Array CreateTileListForInteract(int rangeToTest, Transform sourceObj)
	{
		Array tileList = new Array();
		int i;
		
		Transform tileTransform = null;
		TileInfo tileInfo = null;
		
		Vector2 testPoint = new Vector2(0, 0);
		
		Vector2 sourceObjCoords = new Vector2(-sourceObj.position.z / 10, sourceObj.position.x / 10);
		
		Transform newTile;
		
		newTile = null;
			
		for(i = 0; i < rangeToTest; i++)
		{
			testPoint = new Vector2(sourceObjCoords.x - i, sourceObjCoords.y - (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			newTile = TestTileForInteract(tileTransform);
			if(newTile)
				tileList.Push(newTile);
			
			testPoint = new Vector2(sourceObjCoords.x - (rangeToTest - i), sourceObjCoords.y + i);
			tileTransform = getTileAtPosition(testPoint);
			newTile = TestTileForInteract(tileTransform);
			if(newTile)
				tileList.Push(newTile);
				
			testPoint = new Vector2(sourceObjCoords.x + i, sourceObjCoords.y + (rangeToTest - i));
			tileTransform = getTileAtPosition(testPoint);
			newTile = TestTileForInteract(tileTransform);
			if(newTile) 
				tileList.Push(newTile);
			
			testPoint = new Vector2(sourceObjCoords.x + (rangeToTest - i), sourceObjCoords.y - i);
			tileTransform = getTileAtPosition(testPoint);
			newTile = TestTileForInteract(tileTransform);
			if(newTile)
				tileList.Push(newTile);

		}
		
		return tileList;
	}
}
