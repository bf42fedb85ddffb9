/*
 * Arranges the party into a formation behind its leader and turns a tap on a tile into a move, an
 * attack, a confirmation or a refusal. CreatePlayerTileList snaps the active entity's facing to
 * one grid direction and fills gPlayerTileList by searching rows behind the leader's tile.
 * IsTileTaken tests each candidate and also rejects tiles already stored in gPlayerTileList, so
 * the list must be cleared before it is filled. GetEscortTile then places the escort beyond the
 * last row the followers used. SelectTile reads and updates the shared gOther, gSelection and
 * cached tile fields, and IsSmartSelect and CheckTargetValidity decide whether an ally should be
 * targeted or switched to instead.
 */
using UnityEngine;

public partial class DungeonMaster : MonoBehaviour {

	/// <summary>
	/// Rebuilds gPlayerTileList in gPlayerInfoList index order. A slot stays null when it has no
	/// player or when no free tile exists within the row limit. Clearing the list first matters
	/// because IsTileTaken counts every tile still in the list as occupied.
	/// </summary>
	public virtual void CreatePlayerTileList() {
		for(int i=0; i<gPlayerTileList.Length; i++)
			gPlayerTileList[i] = null;
		
		// With no active entity or no visible player, the method returns and leaves every slot
		// null.
		if(!gEntity) return;
		Transform leaderTile = null;
		for(int i=0; i<gPlayerInfoList.Length; i++) {
			if(gPlayerInfoList[i] && !gPlayerInfoList[i].bEntityHidden) {
				leaderTile = gPlayerInfoList[i].GetTile();
				break;
			}
		}
		if(!leaderTile) return;
		
		// Scaling by one tile (10 units) and dividing back leaves forwardVector holding just the
		// forward x and z; its y component holds world z.
		Vector3 gDirection = gEntity.forward*10f;
		Vector3 forwardVect = new Vector3(leaderTile.position.x + gDirection.x, 0f, leaderTile.position.z + gDirection.z);
		Vector2 forwardVector = new Vector2((forwardVect.x - leaderTile.position.x)/10f,
											(forwardVect.z - leaderTile.position.z)/10f);
		Debug.Log("ForwardVector BEFORE: " + forwardVector);
		// force forwardVector to normalize to north, east, south, or west
		if(forwardVector.x != -1 && forwardVector.x != 1 && forwardVector.x != 0)
		{
			// Snaps x to -1, 0 or 1 at a 0.5 cut. For example, x = 0.7 becomes 1, while x = 0.5
			// exactly falls to 0.
			if(forwardVector.x < -0.5f) forwardVector.x = -1;
			else if(forwardVector.x < 0) forwardVector.x = 0;
			else if(forwardVector.x > 0.5) forwardVector.x = 1;
			else if(forwardVector.x > 0) forwardVector.x = 0;
		}	
		// This forces a single cardinal direction. An x of ±1 sets y to 0; otherwise y becomes the
		// sign of z, with 0 counting as +1. For example, (0.7, 0.7) becomes (1, 0) and (0.3, -0.9)
		// becomes (0, -1).
		if(forwardVector.x == 1 || forwardVector.x == -1)
			forwardVector.y = 0;
		else if(forwardVector.y < 0)
			forwardVector.y = -1;
		else
			forwardVector.y =  1;
		Vector2 backVector = new Vector2(-forwardVector.x, -forwardVector.y);
		
		gDirection = gEntity.right*10f; // now - find rightVector
		Vector3 rightVect = new Vector3(leaderTile.position.x + gDirection.x, 0f, leaderTile.position.z + gDirection.z);
		Vector2 rightVector = new Vector2((rightVect.x - leaderTile.position.x)/10f,
											(rightVect.z - leaderTile.position.z)/10f);
		Debug.Log("RightVector BEFORE: " + rightVector);
		// force rightVector to normalize to be perpendicular to the forward vector
		if(forwardVector == new Vector2(1, 0))
			rightVector = new Vector2(0, -1);
		else if(forwardVector == new Vector2(-1, 0))
			rightVector = new Vector2(0, 1);
		else if(forwardVector == new Vector2(0, 1))
			rightVector = new Vector2(-1, 0);
		else
			rightVector = new Vector2(1, 0);
		// rightVector depends only on the snapped forwardVector: (1,0) gives (0,-1), (-1,0) gives
		// (0,1), (0,1) gives (-1,0), and (0,-1) gives (1,0). leftVector is its negation.
		Vector2 leftVector = new Vector2(-rightVector.x, -rightVector.y);

		// prefersRight sets which side the searches below try first. It turns false only when the
		// tile diagonally ahead on the right is missing and the one ahead on the left exists; with
		// neither present it stays true.
		bool prefersRight = true;
		// Grid lookups use (-round(z/10), round(x/10)), the same mapping as
		// ConvertWorldPosToTilePos. For example, a leader at x=30, z=-20 with forward (1,0) and
		// right (0,-1) tests world (40, -30), which is grid (3, 4).
		Transform testTile = getTileAtPosition(
			new Vector2(
				-Mathf.RoundToInt((leaderTile.position.z + forwardVector.y*10 + rightVector.y*10)/10),
				Mathf.RoundToInt((leaderTile.position.x + forwardVector.x*10 + rightVector.x*10)/10)
				)
			);
		if(!testTile) {
			testTile = getTileAtPosition(
				new Vector2(
					-Mathf.RoundToInt((leaderTile.position.z + forwardVector.y*10 + leftVector.y*10)/10),
					Mathf.RoundToInt((leaderTile.position.x + forwardVector.x*10 + leftVector.x*10)/10)
					)
				);
			if(testTile)
				prefersRight = false;
		}
		Debug.Log("forwardVector = " + forwardVector + ", rightVector = " + rightVector
			+ ", backVector: " + backVector + ", leftVector: " + leftVector
			+ ", prefersRight = " + prefersRight);
		// tilesBack is the row behind the leader being filled and is shared by all followers, so
		// it only grows. A later follower never lands on a nearer row than an earlier one, and
		// maxTilesBack limits the search to rows 0 to 4.
		bool foundLeaderTrans = false;
		int tilesBack = 0;
		int backupTilesBack = 0;
		int maxTilesBack = 5;
		
		for(int i=0; i<gPlayerInfoList.Length; i++) {
			if(gPlayerInfoList[i]) {
				// The first visible player gets leaderTile; this is the same player found above.
				// Hidden players and all later players go through the search.
				if(!foundLeaderTrans && !gPlayerInfoList[i].bEntityHidden) {
					gPlayerTileList[i] = leaderTile;
					foundLeaderTrans = true;
				}
				else {
					// backupTilesBack records the row this follower started on. The tile directly
					// behind is tried only after this follower has moved to a new row.
					backupTilesBack = tilesBack;
					testTile = null;
					// Slot 2 starts one row further back. With the leader in slot 0 and free
					// tiles, slot 1 (row 0) lands beside the leader on the preferred side, and
					// slot 2 (row 1) lands directly behind.
					if(i==2) tilesBack++;
					while(!testTile && tilesBack < maxTilesBack) {
						Debug.LogWarning("tilesBack: " + tilesBack + ", leaderTile: " + leaderTile);
						// try 2 in a row if testing a new row
						if(tilesBack > backupTilesBack) {
							testTile = getTileAtPosition(new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10)/10)
								));
							Debug.Log("testGridPos = " + new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10)/10))
								+  ", LT.z:" + leaderTile.position.z + ", " + Mathf.Round((leaderTile.position.z + backVector.y*tilesBack*10)/10));
							if(testTile) Debug.Log("testTile = " + testTile + ", " + IsTileTaken(testTile));
						}
						// Each row tries, in order: directly behind (new rows only), the row's
						// preferred side, its other side, then beside the leader on each side. A
						// step runs only when the previous candidate is null or taken, and the
						// null test comes first, so IsTileTaken never receives null.
						if(!testTile || IsTileTaken(testTile)) {
							testTile = getTileAtPosition(new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
									+ (prefersRight ? rightVector.y : leftVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? rightVector.x : leftVector.x)*10)/10)
								));
							Debug.Log("testGridPos = " + new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
									+ (prefersRight ? rightVector.y : leftVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? rightVector.x : leftVector.x)*10)/10)
								));
						}
						if(!testTile || IsTileTaken(testTile)) {
							testTile = getTileAtPosition(new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
									+ (prefersRight ? leftVector.y : rightVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? leftVector.x : rightVector.x)*10)/10)
								));
							Debug.Log("testGridPos = " + new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
									+ (prefersRight ? leftVector.y : rightVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? leftVector.x : rightVector.x)*10)/10)
								));
						}
						// These fallbacks ignore tilesBack, so tiles beside the leader remain open
						// to any follower whose back-row candidates fail.
						if(!testTile || IsTileTaken(testTile)) {
							testTile = getTileAtPosition(new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z
									+ (prefersRight ? rightVector.y : leftVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + (prefersRight ? rightVector.x : leftVector.x)*10)/10)
								));
							Debug.Log("testGridPos = " + new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z
									+ (prefersRight ? rightVector.y : leftVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + (prefersRight ? rightVector.x : leftVector.x)*10)/10)
								));
							if(testTile) Debug.Log("testTile = " + testTile + ", " + IsTileTaken(testTile));
						}
						if(!testTile || IsTileTaken(testTile)) {
							testTile = getTileAtPosition(new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z
									+ (prefersRight ? leftVector.y : rightVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + (prefersRight ? leftVector.x : rightVector.x)*10)/10)
								));
							Debug.Log("testGridPos = " + new Vector2(
								-Mathf.RoundToInt((leaderTile.position.z
									+ (prefersRight ? leftVector.y : rightVector.y)*10)/10),
								Mathf.RoundToInt((leaderTile.position.x + (prefersRight ? leftVector.x : rightVector.x)*10)/10)
								));
							if(testTile) Debug.Log("testTile = " + testTile + ", " + IsTileTaken(testTile));
						}
						// A rejected candidate is cleared so the loop goes on to the next row.
						// Once tilesBack reaches 5 the loop ends and this slot gets null.
						if(!testTile || IsTileTaken(testTile)) {
							testTile = null;
							tilesBack++;
						}
					}
					Debug.Log("Player " + i + " tile = " + testTile);
					// Storing the tile here makes IsTileTaken reject it for later followers and
					// for the escort.
					gPlayerTileList[i] = testTile;
				}
			}
		}
		
		// The escort search starts one row past the last follower row. Without an escort or a
		// filled leader slot, gEscortTile keeps its previous value.
		if(gEscort) {
			if(foundLeaderTrans)
				gEscortTile = GetEscortTile(leaderTile, tilesBack+1, backVector, rightVector, leftVector, prefersRight);
		}
	}
	/// <summary>
	/// Searches from tilesBack rows behind the leader up to row 4, trying directly behind, then the
	/// preferred side, then the other side on each row, and returns null if nothing is free. It has
	/// no beside-the-leader fallback. For example, when the followers ended at row 1, rows 2, 3 and
	/// 4 are tried.
	/// </summary>
	public virtual Transform GetEscortTile(Transform leaderTile, int tilesBack, Vector2 backVector, Vector2 rightVector, Vector2 leftVector, bool prefersRight) {
		Transform escortTile = null;
		int loopTilesBack = tilesBack;
		int maxTilesBack = 5;
		Vector2 testGridPos;
		
		while(!escortTile && tilesBack < maxTilesBack) {
			// tilesBack never drops below loopTilesBack, so this test passes on every row.
			if(tilesBack >= loopTilesBack) {
				testGridPos = new Vector2(
					-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10)/10),
					Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10)/10)
					);
				escortTile = getTileAtPosition(testGridPos);
			}
			if(!escortTile || IsTileTaken(escortTile)) {
				testGridPos = new Vector2(
					-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
						+ (prefersRight ? rightVector.y : leftVector.y)*10)/10),
					Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? rightVector.x : leftVector.x)*10)/10)
					);
				escortTile = getTileAtPosition(testGridPos);
			}
			if(!escortTile || IsTileTaken(escortTile)) {
				testGridPos = new Vector2(
					-Mathf.RoundToInt((leaderTile.position.z + backVector.y*tilesBack*10
						+ (prefersRight ? leftVector.y : rightVector.y)*10)/10),
					Mathf.RoundToInt((leaderTile.position.x + backVector.x*tilesBack*10 + (prefersRight ? leftVector.x : rightVector.x)*10)/10)
					);
				escortTile = getTileAtPosition(testGridPos);
			}
			if(!escortTile || IsTileTaken(escortTile)) {
				escortTile = null;
				tilesBack++;
			}
		}
		return escortTile;
	}
	/// <summary>
	/// Treats a tile as taken when gDungeon says it isn't selectable, or when it is unraised water,
	/// holds an entity, has an active destructible, or is already in gPlayerTileList. testTile must
	/// be non-null. The TileInfo checks are skipped when the tile has no TileInfo.
	/// </summary>
	public virtual bool IsTileTaken(Transform testTile) {
		TileInfo testTileInfo = testTile.GetComponent(typeof(TileInfo)) as TileInfo;
		if(!gDungeon.positionSelectable(testTile, true) ||
			(testTileInfo && testTileInfo.bWater && !testTileInfo.bWaterRaised) ||
			(testTileInfo && testTileInfo.getEntity()) ||
			(testTileInfo && testTileInfo.gDestructable && testTileInfo.gDestructable.gameObject.active))
		{
			Debug.Log("Tile is taken: "
				+ gDungeon.positionSelectable(testTile, true) + ", tileInfo: " + testTileInfo
				+ ", isWater: " + (testTileInfo && testTileInfo.bWater) + ", Raised:" + (testTileInfo && testTileInfo.bWaterRaised)
				+ ", Entity?" + (testTileInfo ? "" + testTileInfo.getEntity() : "null")
				+ ", Destructable?" + (testTileInfo ? "" + testTileInfo.gDestructable : "null"));
			return true;
		}
		// A null slot never matches a non-null tile, so empty slots block nothing.
		for(int i=0; i<gPlayerTileList.Length; i++) {
			if(testTile == gPlayerTileList[i])
				return true;
		}
		return false;
	}
	/// <summary>
	/// Handles a tap on thisTile, with targetObj as the object on it, if any. It returns false when
	/// the tap is refused and true once it has acted. The branch depends on the tile: the entity's
	/// own tile, the tile already in gSelection (a confirming second tap), or any other tile.
	/// </summary>
	public virtual bool SelectTile(Transform thisTile, Transform targetObj) {
		if(!gEntity) {
			myGUI.SetAttackEnabled(false, null, null, null, false);
			return false;
		}
		
		EntityInfo gEntityInfo = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
		PlayerInfo gEntityPlayerInfo = gEntity.GetComponent(typeof(PlayerInfo)) as PlayerInfo;
		EntityInfo gOtherInfo = null;
		statusEffects entityToCureEffect;
		
		if(!gEntityInfo) {
			myGUI.SetAttackEnabled(false, null, null, null, false);
			return false;
		}
		
		// breadcrumb patching - draw if target is available
		int i;
		bool directPath = (targetObj ? true : false);
		CachedPath tmpPath = null;
		
		// In a normal player turn, a tap with no target must match a path cache entry that is
		// valid, unblocked and in range. A tile missing from the cache is refused too. Taps with a
		// target, and taps in free move, skip this check.
		if(bPlayerTurn && !bFreeMove) {
			if(!directPath) {
				for(i=0; i<gEntityInfo.gPathCache.length; i++) {
					tmpPath = gEntityInfo.gPathCache[i] as CachedPath;
					if(tmpPath.pathTransform == thisTile) {
						if(tmpPath.pathValid && !tmpPath.pathBlocked && !tmpPath.pathOutOfRange)
							directPath = true;
						break;
					}
				}
			}
			
			// not within this entity's movement range - don't select it
			if(!directPath)
				return false;
		}
		
		// The attack panel closes first, so each branch reopens it only where it applies.
		myGUI.SetAttackEnabled(false, null, null, null, false);
		// tutorial - don't continue until attack selected
		bool keepGoing = true;
		// While a tutorial event waits, only the expected target or the expected tile gets
		// through, and both send the same input code to the event. A matching target narrows the
		// wait to itself by clearing the second slot, and selection then goes on as usual.
		if(myGUI.GetCurrentEvent() && bPlayerTurn) {
			if(myGUI.GetCurrentEvent().WaitingForAttack())
				bTutorialAttack = true;
			
			// tutorial - if expecting a specific targetTransform or doorTransform selection
			if((waitForSelectionTarget || waitForSelectionTarget2 || myGUI.GetCurrentEvent().EventRunning())) {
				// ignore selections not near target
				Debug.Log("targets: " + waitForSelectionTarget + ", " + waitForSelectionTarget2
					+ ", curTarget: " + targetObj);
				
				// doors are an annoyance
				if(targetObj) {
					if(targetObj == waitForSelectionTarget || targetObj == waitForSelectionTarget2) {
				        Debug.Log("Selected a door!");
						waitForSelectionTarget = targetObj;
						waitForSelectionTarget2 = null;
						myGUI.GetCurrentEvent().ProcessInput(9);
						keepGoing = false;
					}
				}
				if(keepGoing) {
					if(thisTile && thisTile == waitForSelectionTarget) {
						myGUI.GetCurrentEvent().ProcessInput(9);
					}
					else
						return false;
				}
			}
		}
		
		if(!targetObj)
			cameraScript.ToggleEnemyHealthBars(false);
		// if this is the same tile as we're currently on
		if(gEntityInfo.GetTile() == thisTile) {
			// enemy - keep cycling/ cancel out of menus
			if(gEntityInfo.IsEnemy) {
				// defend if possible
				if(gEntityInfo.bCanDefend && !gEntityInfo.HasDefendStatus()) {
					// An enemy on its own tile uses its last attack on itself if it can defend and
					// isn't already defending. Otherwise, control cycles to the next entity.
					gEntityInfo.setCurrentAttackIndex(gEntityInfo.getNumAttacks() - 1);
					gEntityInfo.MakeAttack(gEntity, thisTile, 0);
				}
				else
					cycleEntity(true);
			}
			// if ally, try clearing attack first
			else {
				// Only the integer of range.y is checked. An area attack with a maximum range of 0
				// can only hit its own tile, so it fires at once after gAoECounter is reset.
				int range = (int)gEntityInfo.getRange().y;
				// if AoE attack with range 0, target our own tile
				if(gEntityInfo.GetAttackArea() > 0 && range == 0 && !gEntityInfo.HasAttacked()) {
					gAoECounter = 0;
					gEntityInfo.MakeAttack(gEntity, thisTile, 0);
					ClearSelection();
				}
				// if we're keeping selected on ourselves, assume we want to head back; OR cure where appropriate
				else if((gEntityInfo.getCurrentAttackShape() == AttackShapes.Self || gEntityInfo.getCurrentAttack().healing)
						&& !gEntityInfo.HasAttacked()) {
					// Using a self or healing attack on one's own tile takes two taps. The first
					// (gOther not yet the entity) opens the attack panel and caches the tile; the
					// second, with gOther == gEntity, attacks. A cure with nothing to cure and no
					// damage, or a use IsSmartSelect rejects, is cancelled instead.
					entityToCureEffect = gEntityInfo.getCurrentAttack().statusEffect.statusType;
					// if cure and nothing to cure, return error
					if(entityToCureEffect == statusEffects.CURE
						&& !gEntityInfo.HasStatusEffect() && gEntityInfo.getCurrentAttack().damageMax <= 0) {
						ClearSelection();
						myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 245));
						return true;
					}
					else if(IsSmartSelect(gEntityInfo, gEntityInfo)) {
						ClearSelection();
						return true;
					}
					else if(gOther == gEntity) {
						gEntityInfo.MakeAttack(gEntity, thisTile, 0);
						return true;
					}
					else {
						ClearSelection();
						gOther = gEntity;
						myGUI.SetAttackEnabled(true, gEntityInfo.getCurrentAttack(), gEntityInfo, gEntityInfo, true);
						cachedTile = thisTile;
						cachedTargetObj = targetObj;
						return true;
					}
				}
				else {
					// With any other attack, tapping one's own tile just clears the selection.
					ClearSelection();
					if(gEntityPlayerInfo) {
						PlayPlayerSelectSound(gEntityPlayerInfo);
						gEntityPlayerInfo.gPreviousSelection = null;
					}
				}
			}
			return true;
		}
		
		// else, select a new thing if possible
		else if(thisTile == gSelection) {
			// A second tap on gSelection confirms it. It rejects a cure on an ally with no status
			// effect, clears when the target is an entity and the maximum range is 0, and blocks a
			// locked door with no key in the inventory; otherwise TakePath follows the path.
			gOtherInfo = !gOther ? null : gOther.GetComponent(typeof(EntityInfo)) as EntityInfo;
			// cure entity selection, if possible
			if(bPlayerTurn && gOtherInfo && !gOtherInfo.IsEnemy) {
				entityToCureEffect = gEntityInfo.getCurrentAttack().statusEffect.statusType;
				if(entityToCureEffect == statusEffects.CURE && !gOtherInfo.HasStatusEffect()) {
					PlayErrorSound();
					myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 245));
					return true;
				}
			}
			DoorInfo gOtherDoorInfo = !gOther ? null : gOther.GetComponent(typeof(DoorInfo)) as DoorInfo;
			if(gOtherInfo)
				if(gEntityInfo.getRange().y == 0) {
					ClearSelection(true);
					return true;
				}
			// no ranged attack - attempt to walk to target
			if((gOtherDoorInfo && gOtherDoorInfo.keyID != 0
				&& myGUI.gInventory.HasDoorKey(gOtherDoorInfo.keyID) == null)) {
				PlayErrorSound();
				myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 246));
				ClearSelection(true);
			}
			else
				TakePath();
			return true;
		}
		// no entity selected, check if tile is selectable
		else {
			// A new tile must pass positionSelectable. gOther is reset and is set again only for
			// an active, visible targetObj other than the entity.
			ObjectInfo gInfo = thisTile.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
			Vector2 gridPos = gInfo.getPosition();
			if(!gDungeon) gDungeon = this.GetComponent(typeof(Dungeon)) as Dungeon;
			// valid - select it
			if(gDungeon.positionSelectable(thisTile, false)) {
				gOther = null;
				DestructableInfo gDest = null;
				DynamicInfo gDynamic = null;
				if(targetObj && targetObj.gameObject.activeSelf && gEntity != targetObj) {
					gOtherInfo = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
					gDest = targetObj.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
					gDynamic = targetObj.GetComponent(typeof(DynamicInfo)) as DynamicInfo;
					// something else - if smart selecting a companion, allow this to happen automatically
					if(targetObj != gEscort && IsSmartSelect(gEntityInfo, gOtherInfo)) {
						StartCoroutine(setEntity(targetObj, false));
						return true;
					}
					// unless they are escort, which isn't available right now
					else if(targetObj == gEscort && IsSmartSelect(gEntityInfo, gOtherInfo)) {
						return false;
					}
					// if target is enemy and not visible, ignore it
					EnemyBehavior gEnemyScript = targetObj.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
					// A hidden enemy counts as no target: gOther stays null and the tap selects
					// only the tile.
					if(gEnemyScript && !gEnemyScript.bEnemyVisible) {
						gOtherInfo = null;
						gDynamic = null;
					}
					else {
						// for repeat calls, cache
						cachedTile = thisTile;
						cachedTargetObj = targetObj;
						gOther = targetObj; // we need to check names on this for onGUI enemy names
						// breadcrumb patching
						directPath = false;
						tmpPath = null;
						// Targets are looked up in gTargetCache, not gPathCache. Here directPath
						// only tells the attack panel whether the target is reachable; it never
						// refuses the tap.
						if(bPlayerTurn) {
							for(i=0; i<gEntityInfo.gTargetCache.length; i++) {
								tmpPath = gEntityInfo.gTargetCache[i] as CachedPath;
								if(tmpPath.pathTransform == thisTile) {
									if(tmpPath.pathValid && !tmpPath.pathBlocked && !tmpPath.pathOutOfRange)
										directPath = true;
									break;
								}
							}
							myGUI.SetAttackEnabled(true, gEntityInfo.getCurrentAttack(), gEntityInfo, gOtherInfo, directPath);
						}
						if(gEnemyScript)
							cameraScript.ToggleEnemyHealthBars(true);
						else
							cameraScript.ToggleEnemyHealthBars(false);
					}
				}
				MakeSelection(thisTile);
				
				// Remembers the target if there is one; otherwise it remembers the selected tile.
				if(gEntityPlayerInfo) gEntityPlayerInfo.gPreviousSelection = (!gOther ? gSelection : gOther);
				
				// A destructible counts as valid even when TargetValid rejects the entity info.
				bool isValid = TargetValid(gEntityInfo, gOtherInfo, false);
				if(!isValid) {
					isValid = (gDest != null);
				}
				bool targetIsValid = isValid;
				
				// don't go to a queued tile if a ranged attack is available
				if(gEntity && targetIsValid && !CheckForRangedAttack(gEntityInfo, gDynamic)) {
					Seeker gSeeker = gEntity.GetComponent(typeof(Seeker)) as Seeker;
					if(gSeeker) {
						Vector3 startPos = new Vector3(gEntity.transform.position.x, 0f, gEntity.transform.position.z);
						Vector3 targetPos = new Vector3(gSelection.transform.position.x, 0f, gSelection.transform.position.z);
						if(gOther) EnableNodeAtPosition(targetPos, true,
							4, gOther.GetComponent(typeof(EntityInfo)) as EntityInfo, true);
						
						// movement cache sets gSeeker.grid based on player
						gSeeker.grid = (gEntityInfo.IsFlying ? 3 : (gEntityInfo.IsEnemy ? 0 : 1));
						
						gSeeker.StartPath(startPos, targetPos);
					}
				}
				// no path
				else if(!targetIsValid)
					drawMovePath(null);
				
				return true;
			}
			else
				return false;
		}
	}
	/// <summary>
	/// The ?: covers the whole OR chain, so any matching rule yields false. The rejected cases are
	/// an enemy source on a destructible, healing a destructible, healing an enemy, damaging one's
	/// own side, a smart-select ally, and a source that has already attacked. For example, an
	/// ally's damage attack on an enemy matches none of them and is valid.
	/// </summary>
	public virtual bool CheckTargetValidity(EntityInfo sourceInfo, EntityInfo targetInfo, DestructableInfo destructable, bool isHealing, bool hasAttacked)
	{
		return (destructable && sourceInfo.IsEnemy ||
			(destructable && !sourceInfo.IsEnemy && isHealing) ||
			(targetInfo && isHealing && targetInfo.IsEnemy) ||
			(targetInfo && !isHealing && sourceInfo.IsEnemy == targetInfo.IsEnemy) ||
			IsSmartSelect(sourceInfo, targetInfo) || hasAttacked
			? false : true);
	}
	/// <summary>
	/// Returns true when the source's current attack would do nothing useful to an allied target
	/// during the player's turn; SelectTile then switches to or deselects that ally. Enemy targets,
	/// a missing target or the enemy's turn give false. A non-healing attack or a source that has
	/// already attacked gives true.
	/// </summary>
	public virtual bool IsSmartSelect(EntityInfo sourceEntity, EntityInfo targetEntity) {
		if(!bPlayerTurn || !targetEntity || targetEntity.IsEnemy)
			return false;
		else if(!sourceEntity.getCurrentAttack().healing || sourceEntity.HasAttacked())
			return true;
		else if(sourceEntity.getCurrentAttackShape() == AttackShapes.Self) {
			if(sourceEntity == targetEntity)
				return false; // no damage to take
			else
				return true; // not me
		}
		else {
			statusEffects status = sourceEntity.getCurrentAttack().statusEffect.statusType;
			// Other healing attacks depend on their status type. A shield the target already has,
			// a cure on a target with no status effect, and plain healing on a target at full
			// health all count as useless.
			switch(status) {
				case statusEffects.SHIELD:
					if(targetEntity.HasEffect(sourceEntity.getCurrentAttack().statusEffect))
						return true;
					break;
				case statusEffects.CURE:
					if(!targetEntity.HasStatusEffect())
						return true;
					break;
				default:
					if(targetEntity.getHealth() >= targetEntity.getHealthMax())
						return true;
					break;
			}
		}
		return false;
	}
}
