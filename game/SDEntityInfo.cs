using UnityEngine;

[System.Serializable]
public class SDEntityInfo : EntityInfo {
	
	public Vector2[] gGridPosArray;
	
	public Transform[] gTileArray;
	
	public int gDamageTaken;
		
	public override void Awake() {
		gGridPosArray = new Vector2[ 12];
		gTileArray = new Transform[ 12];
		gDamageTaken = 0;
		base.Awake();
	}
	
	public override void TakeDamage( int damage, bool playImpact) {
		gDamageTaken += damage;
		base.TakeDamage(damage,playImpact);
		if(curHealth < 1) {
			curHealth = 1;		
			GameObject gDragonDeathHandler = GameObject.Find("Skeleton Dragon Death");
			
			gDM.myGUI.BeginEvent(gDragonDeathHandler);					
			float pauseTime = 1.0f;
			gDM.AddEventToQueue(gDM.gameObject, "SetQueueTimer", pauseTime);
			gDM.AddEventToQueue(gDM.gameObject, "EndLevel", null );
		}
	}
	
	public override void AddStatusEffect(StatusEffect effect, EntityInfo sourceScript) {
		statusEffects type = effect.statusType;
		if( type == statusEffects.STUN || type == statusEffects.KNOCKBACK) {
			// ignore all of these. Being a huge dragon prevents knockback and stun
			return;
		}
		base.AddStatusEffect(effect, sourceScript);
	}
	
	public override void setPosition(Vector2 gridPos) {
		Transform tileTrans = null;
		TileInfo dInfo = null;
		
		SDEnemyBehavior sdBehaviorScript = GetComponent(typeof(SDEnemyBehavior)) as SDEnemyBehavior;
		
		Vector2 newPos = gridPos;
		
		for(int index = 0; index < gGridPosArray.Length; ++index) {
			if(gDM) {	// clear tile where I just was
				tileTrans = gDM.getTileAtPosition(gGridPosArray[ index]);		
				if(tileTrans) {
					gTileArray[index] = null;
	                dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
	                dInfo.setEntity(null);
				}			
			}
		
			gGridPosArray[ index] = newPos;
		
			// set inactive if dead
			bool bTileActive = true;
			EntityInfo eInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
			if( eInfo && (eInfo.getHealth()<= 0) || sdBehaviorScript.bAirborne) {
				bTileActive = false;
			}
		
			if(gDM) {		// indicate what tile you are on		
				if(bTileActive) {
					tileTrans = gDM.getTileAtPosition( gGridPosArray[ index]);		
					if(tileTrans) {
						gTileArray[index] = tileTrans;
		                dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
		                dInfo.setEntity(transform);
					}
				}
			}
			newPos = GetGridPosAtIndex(gridPos, index+1);
		}
		
		gGridPos = gGridPosArray[ 6];		// Set base center position.
		gTile = gDM.getTileAtPosition(gGridPos);	// set additional reference.
		
		sdBehaviorScript.CreateTargetTileList();
	}
	
	public virtual Vector2 GetGridPosAtIndex(Vector2 gridPos, int index) {		
		if( index >= 12) { 
			return gridPos;
		}
		
		// index = 0, center, array along forward axis of dragon, top middle.
		// index 1-2 = right and left, 3-4-5 @ dragon tail, 6-7-8 @ dragon mouth, 9-10-11 @ back leg, 
		Vector2 newPos;
		Transform tileAtPos = gDM.getTileAtPosition(gridPos);
		Vector3 pivotOffset = transform.forward * 10.0f;
		Vector3 placeSrcTrans = new Vector3(tileAtPos.position.x + pivotOffset.x, 0, tileAtPos.position.z + pivotOffset.z);	// this is my src position, adjusting by my positioning of model
		Vector2 placePos = new Vector2((int)Mathf.Round(-placeSrcTrans.z/10), (int)Mathf.Round(placeSrcTrans.x/10) );		

		// store my forward and right vector values
		float fwdX = transform.forward.x + transform.right.x;   // if we move to a new tile
		float fwdY = transform.forward.z + transform.right.z;		// we will be in the right position to measure our first position
		if( (int)Mathf.Round(transform.forward.x) != 0) {
			switch(index) {
				case 1: gridPos = new Vector2(placePos.x + fwdY,  placePos.y - fwdX);
					break;
				case 2: gridPos = new Vector2(placePos.x - fwdY,  placePos.y - fwdX);
					break;
				case 3: gridPos = new Vector2(placePos.x, placePos.y);
					break;
				case 4: gridPos = new Vector2(placePos.x + fwdY, placePos.y);
					break;
				case 5: gridPos = new Vector2(placePos.x - fwdY, placePos.y);
					break;
				case 6: gridPos = new Vector2(placePos.x, placePos.y +fwdX);
					break;
				case 7: gridPos = new Vector2(placePos.x + fwdY,  placePos.y +fwdX);
					break;
				case 8: gridPos = new Vector2(placePos.x - fwdY,  placePos.y +fwdX);
					break;
				case 9: gridPos = new Vector2(placePos.x , placePos.y - fwdX*2);
					break;
				case 10: gridPos = new Vector2(placePos.x + fwdY, placePos.y - fwdX*2);
					break;
				case 11: gridPos = new Vector2(placePos.x - fwdY, placePos.y - fwdX*2);
					break;
			}
		} else {
			switch(index) {
				case 1: gridPos = new Vector2(placePos.x + fwdX,  placePos.y - fwdY);
					break;
				case 2: gridPos = new Vector2(placePos.x + fwdX,  placePos.y + fwdY);
					break;
				case 3: gridPos = new Vector2(placePos.x, placePos.y);
					break;
				case 4: gridPos = new Vector2(placePos.x, placePos.y - fwdY);
					break;
				case 5: gridPos = new Vector2(placePos.x, placePos.y + fwdY);
					break;
				case 6: gridPos = new Vector2(placePos.x -fwdX,  placePos.y);
					break;
				case 7: gridPos = new Vector2(placePos.x - fwdX,  placePos.y - fwdY);
					break;
				case 8: gridPos = new Vector2(placePos.x - fwdX,  placePos.y +fwdY);
					break;
				case 9: gridPos = new Vector2(placePos.x + fwdX * 2, placePos.y); 
					break;
				case 10: gridPos = new Vector2(placePos.x + fwdX * 2, placePos.y - fwdY);
					break;
				case 11: gridPos = new Vector2(placePos.x + fwdX * 2, placePos.y + fwdY);
					break;
			}
			
		}
		
		newPos = new Vector2( (int)Mathf.Round(gridPos.x), (int)Mathf.Round(gridPos.y));
		return newPos;
	}
	
	public override bool OnObjectSelected(bool selectTarget) {
		if( gDM != null) {
			Transform entity = gDM.GetEntity();		// get current player
			
			EntityInfo playerInfo = entity ? ((EntityInfo)entity.GetComponent(typeof(EntityInfo))) as EntityInfo : null;
			
			// see if the player has a cached targeting path at the position of one or more of my individual tiles.
			// if I find one, move towards the one with the shortest path back from the player.
			if(playerInfo) {
				Transform moveToTile = null;
				CachedPath[] playerTargetCache = (CachedPath[])playerInfo.gTargetCache.ToBuiltin( typeof(CachedPath));
				CachedPath moveToTargetCache = null;
				for( var index = 0; index < playerTargetCache.Length; ++index) {
					if( playerTargetCache[index].pathValid && !playerTargetCache[index].pathBlocked && !playerTargetCache[index].pathOutOfRange) {
						for( var tileIndex = 0; tileIndex < gTileArray.Length; ++tileIndex) {
							if( gTileArray[tileIndex] == playerTargetCache[index].pathTransform) {
								if( moveToTargetCache == null || (playerTargetCache[index].pathPoints != null && moveToTargetCache.pathPoints != null  &&
											    playerTargetCache[index].pathPoints.Length < moveToTargetCache.pathPoints.Length)) {
									moveToTargetCache = playerTargetCache[index];
								}
								break;
							}
						}
					}
				}
				
				// if we've found a valid target cache to move to, set my moveTo target to that
				if( moveToTargetCache == null) {
					moveToTile = gDM.getTileAtPosition(gGridPos);
				} else {
					moveToTile = moveToTargetCache.pathTransform;
				}
			
				if(moveToTile != null) {
					TileInfo tInfo = (TileInfo)moveToTile.GetComponent( typeof(TileInfo)) as TileInfo;
					
					if(tInfo && tInfo.gInitiallyVisible){	// don't allow selection of non-visible tiles
						return gDM.SelectTile( moveToTile, transform);		// move me to the right target
					}
				}
			}
		}
		return false;
	}
	
	public virtual void WindBlast() {
		Transform [] playerList = gDM.GetPlayerList();
		setCurrentAttackIndex(3);
		gDM.ShakeCamera(1.0f);
		for( int i = 0; i < playerList.Length; ++i) {	
			gDM.FinalizeAttack(playerList[i]);
		}
		setCurrentAttackIndex(0);
	}
	
	public virtual void MakeItRain() {
		setCurrentAttackIndex(4);
		attackStats attackStat = getCurrentAttack();
		gDM.ShakeCamera(1.0f);
		Debug.Log("attack Effect: " + attackStat.activateEffect);
		if(attackStat.activateEffect) {		
			Instantiate(attackStat.activateEffect, new Vector3(145, 61, -152), Quaternion.Euler(270, 0, 0));
		}
		setCurrentAttackIndex(0);
	}
	
	public virtual void FireRainFinalizeAttack() {
		Transform [] playerList = gDM.GetPlayerList();
		for( int i = 0; i < playerList.Length; ++i) {	
			gDM.FinalizeAttack(playerList[i]);
		}
	}
	
	public virtual void SetAirborne() {
		Transform tileTrans = null;
		TileInfo dInfo = null;
		
		// cycle off entity if it is active
		gDM.cycleEntity(true);
		
		for(int index = 0; index < gGridPosArray.Length; ++index) {
			if(gDM) {	// clear tile where I just was
				tileTrans = gDM.getTileAtPosition(gGridPosArray[ index]);		
				if(tileTrans) {
	                dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
	                dInfo.setEntity(null);
					if(!dInfo.bWater) {		// don't treat water tiles as though they have no tiles..
						gDM.EnableNodeAtPosition(tileTrans.position, true, 5, null);	// this will disable node connections to that location
					}
				}			
			}
		}
		SDEnemyBehavior sdBehaviorScript = GetComponent(typeof(SDEnemyBehavior)) as SDEnemyBehavior;
		sdBehaviorScript.SetVisibility(false);
	}
	
	public virtual void SetLanded() {
		Transform tileTrans = null;
		TileInfo dInfo = null;		
		for(int index = 0; index < gGridPosArray.Length; ++index) {
			if(gDM) {	// clear tile where I just was
				tileTrans = gDM.getTileAtPosition(gGridPosArray[ index]);		
				if(tileTrans) {
	                dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
					if(!dInfo.bWater) {		// don't treat water tiles as though they don't have tiles
						gDM.EnableNodeAtPosition(tileTrans.position, false, 4, null);	// allow entry this tile again'
					}
				}			
			}
		}
	}
	
}
