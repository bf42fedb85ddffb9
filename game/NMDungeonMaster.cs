/*
 * Adapts the dungeon master to a level that holds a phylactery. Start marks the tiles of doors,
 * players, enemies and chests as taken out of pathing, and a phylactery enemy takes out every
 * non-water tile in its gTileArray instead of one tile. FinalizeAttack resolves the current
 * entity's attack, always unblocks input at the end, and hands any area step to FinalizeAoEAttack.
 * A flag passed between the two methods makes the phylactery take at most one hit per attack.
 * DrawMoveIndicatorTiles also switches the phylactery's glow between red and white, so Awake must
 * have found it first.
 */
using UnityEngine;
using Prime31;

[System.Serializable]
public class NMDungeonMaster : DungeonMaster {
	/// <summary>
	/// Found by the scene name "Phylactery"; DrawMoveIndicatorTiles uses it on every call without a
	/// null check.
	/// </summary>
	private GameObject gPhylactery;

	public override void Awake() {
		gPhylactery = GameObject.Find("Phylactery");
		base.Awake();
	}

	public override void Start() {
		PathTile = ((Instantiate(Resources.Load("PathTiles")) as GameObject).GetComponent(typeof(PathTiles)) as PathTiles).PathTile;	// the move and target tiles' pool, as the base Start loads it
		if (!bConsoleControls && gCursor)  gCursor.gameObject.active = false;
	
		// Held false while the nodes below are set up, and set back to true just before
		// CheckForFreeMove runs.
		bStartOver = false;
	
		int i;
		Vector3 v;
		EntityInfo eScript = null;
		
		i = 0;
		// An open door is opened in place; a closed one takes its tile out of pathing with the
		// same false-flag call used for players, enemies and chests. An object carrying both
		// DoorInfo and SecretDoorInfo goes through both checks.
		while (i < gDoorList.length) {
			DynamicInfo dyScript = (DynamicInfo)gDoorList[i];
			v = dyScript.GetTile().transform.position;
			
			DoorInfo dScript = dyScript.gameObject.GetComponent(typeof(DoorInfo)) as DoorInfo;
			if (dScript) {
				if (dScript.bOpen)		dScript.OpenDoor(false);
				else					EnableNodeAtPosition(v, false, 4, null);
			}
			
			SecretDoorInfo sdScript = dyScript.gameObject.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			if (sdScript) {
				if (sdScript.bOpen)		sdScript.OpenDoor();
				else					EnableNodeAtPosition(v, false, 4, null);
			}
			
			i++;
		}

		i = 0;
		// Players are handled before enemies, so all player tiles are set when the enemies check
		// their targets below.
		while (i < gPlayerList.length) {
			Transform p = (Transform)gPlayerList[i];
			eScript = p.GetComponent(typeof(EntityInfo)) as EntityInfo;
			Debug.Log("Getting Player: " + i + ", " + eScript);
			v = eScript.GetTile().transform.position;
			
			EnableNodeAtPosition(v, false, 4, eScript);
			i++;
		}

		PhylacteryInfo phylStatus = null;
		TileInfo tileInfo = null;

		i = 0;
		while (i < gEnemyList.length) {
			Transform e = (Transform)gEnemyList[i];
			eScript = e.GetComponent(typeof(EntityInfo)) as EntityInfo;
			phylStatus = e.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
			
			Debug.Log("Getting Enemy: " + i + ", " + eScript);
			
			// A phylactery covers several tiles. Each of its tiles is blocked with the entity as
			// owner, but tiles without TileInfo and water tiles are skipped.
			if (phylStatus) {
				int p = 0;
				while(p < phylStatus.gTileArray.Length) {
					v = phylStatus.gTileArray[p].position;
					tileInfo = phylStatus.gTileArray[p].GetComponent(typeof(TileInfo)) as TileInfo;
					if (tileInfo && !tileInfo.bWater)
						EnableNodeAtPosition(v, false, 4, eScript);
					
					p++;
				}
			}
			else {
				Debug.Log("EntityInfo: " + eScript + ", GetTile" + eScript.GetTile());
				v = eScript.GetTile().transform.position;
				
				EnableNodeAtPosition(v, false, 4, eScript);
			}
			
			// Each enemy with an EnemyBehavior rechecks its targets against an array copy of the
			// full player list.
			EnemyBehavior enBehav = e.GetComponent(typeof(EnemyBehavior)) as EnemyBehavior;
			if (enBehav)
				enBehav.CheckEnemyTargets((Transform[])gPlayerList.ToBuiltin(typeof(Transform)), false);
			
			i++;
		}
		
		i = 0;
		while (i < gChestList.length) {
			DynamicInfo cScript = (DynamicInfo)gChestList[i];
			v = cScript.GetTile().transform.position;
			
			EnableNodeAtPosition(v, false, 4, null);
			
			i++;
		}
		
		// The start event fires only on a fresh level, that is, when no save was loaded and no
		// chapter intro is pending.
		if (eventAtStart && !gameWasLoaded && !bDoChapterIntro) {
			myGUI.BeginEvent(eventToTrigger);
		}
	
		bStartOver = true;
		bFirstLoop = true;
		CheckForFreeMove(false);
		
		// The first player, if there is one, becomes the selected entity.
		if (gPlayerList.length > 0)
			StartCoroutine(setEntity((Transform)gPlayerList[0], true));
			
		bInitialSetup = false;
	}
	
	/// <summary>
	/// Turns targets to face the attacker before the blow lands. The direct target turns if it is
	/// not the phylactery and not the attacker itself. In the area loop, an entity also has to be
	/// on the opposite side.
	/// </summary>
	public override void PrepareAttack(Transform sourceObj, Transform targetObj) {
		if (!sourceObj)
			return;
		
		EntityInfo eScriptSource = sourceObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
		EntityInfo eScriptTarget = null;
		PhylacteryInfo phylStatus = null;
	
		Vector3 lookDir;
		
		if (!eScriptSource)
			return;
	
		if (targetObj) {
			eScriptTarget = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
			phylStatus = targetObj.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
			
			if (!phylStatus && eScriptTarget && eScriptTarget != eScriptSource) {
				// The look point takes the target's own height, so the target turns only around
				// its vertical axis.
				lookDir = new Vector3(eScriptSource.transform.position.x, eScriptTarget.transform.position.y, eScriptSource.transform.position.z);
				iTween.LookTo(eScriptTarget.gameObject, lookDir, 0.5f);
			}
		}
		
		for (int i = gAoEArray.length - 1; i >= 0; i--) {
			Transform p = (Transform)gAoEArray[i];
			// World to grid conversion with tiles 10 units apart: row is -z/10 and column is x/10.
			// For example, world (30, 0, -50) gives grid (5, 3).
			Vector2 gridPos = new Vector2(-p.position.z / 10, p.position.x / 10);
			Transform t = getTileAtPosition(gridPos);
			Transform te = (t.GetComponent(typeof(TileInfo)) as TileInfo).getEntity();
			if (te != null) {
				eScriptTarget = te.GetComponent(typeof(EntityInfo)) as EntityInfo;
				phylStatus = te.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
				
				if (!phylStatus && eScriptTarget && eScriptTarget != eScriptSource && eScriptTarget.IsEnemy != eScriptSource.IsEnemy) {
					lookDir = new Vector3(eScriptSource.transform.position.x, eScriptTarget.transform.position.y, eScriptSource.transform.position.z);
					iTween.LookTo(eScriptTarget.gameObject, lookDir, 0.5f);
				}
			}
		}
	}
	
	/// <summary>
	/// The attacker is always the current gEntity. Whatever happens, input is unblocked at the end.
	/// </summary>
	public override void FinalizeAttack(Transform targetObj) {
		if (gEntity && targetObj) {
			EntityInfo eScriptSource = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
			EntityInfo eScriptTarget = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
			PhylacteryInfo phylStatus = targetObj.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
			bool bPhylacteryAttacked = false;
			
			DestructableInfo destructStatus = targetObj.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
			
			if (eScriptSource && (eScriptTarget || destructStatus)) {
				attackStats myAtt = eScriptSource.getCurrentAttack();
				
				/*** Attack Hits! ***/
				int percAcc = myAtt.attackAccuracy;
				// Random.Range with int arguments gives 0 to 99. A hit needs percent >= 100 -
				// accuracy, so an accuracy of 75 hits on 25 to 99, which is 75 of 100 values; 100
				// always hits and 0 never does.
				int percent = (int)Mathf.Round(Random.Range(0, 100));
				bool bHit = percent >= 100 - percAcc;
				
				// Set whether the roll hits or misses, so the area step never hits the phylactery
				// again in the same attack.
				if (phylStatus)		bPhylacteryAttacked = true;
				
				// A destructible object is always hit. It loses durability and gets no damage or
				// status roll.
				if (bHit || destructStatus) {
					// The effect spawns at the selection if there is one, otherwise at the target,
					// and keeps the prefab's own height and rotation.
					if (myAtt.impactEffect != null)
						Instantiate(myAtt.impactEffect, new Vector3((gSelection != null ? gSelection.position.x : targetObj.position.x), myAtt.impactEffect.transform.position.y, (gSelection != null ? gSelection.position.z : targetObj.position.z)), myAtt.impactEffect.transform.rotation);
					
					int bonusDamage = 0;
					if (destructStatus) {
						StartCoroutine(destructStatus.TakeDurabilityDamage());
					}
					else {
						// Traps get no bonus. Only half the bonus is added to the minimum: damage
						// 4-10 with a bonus of 6 becomes 7-16.
						bonusDamage = gActiveTrap ? 0 : eScriptSource.GetBonusDamage();
						// An attack with a damageMax of 0 deals nothing, but it still rolls for
						// its status effect.
						if (myAtt.damageMax > 0) {
							int moddedDamMin = myAtt.damageMin + (bonusDamage / 2);
							int moddedDamMax = myAtt.damageMax + bonusDamage;
							
							// For a trap the last argument is the source's IsEnemy; otherwise it
							// is true. The x of the result is the amount shown, tallied and
							// applied.
							Vector2 damageToApply = eScriptTarget.ModifyDamage(moddedDamMin, moddedDamMax, myAtt.healing, false, gActiveTrap ? eScriptSource.IsEnemy : true);

							if (bGodMode && bPlayerTurn)
								damageToApply = new Vector2(1000, 1000);
								
							eScriptTarget.AddOverheadParticle(damageToApply.x.ToString(), !myAtt.healing ? Color.red : Color.green, true);
							myGUI.AddHitMessage(eScriptSource.stats.entityName, eScriptTarget.stats.entityName, myAtt.attackName, myAtt.attackColor, damageToApply, myAtt.healing);
							
							// Only the first matching branch counts, so any amount dealt to an
							// enemy is tallied as dealt, even healing.
							if (eScriptTarget.IsEnemy)	statDamageDealt = (int)(statDamageDealt + damageToApply.x);
							else if (myAtt.healing)		statDamageHealed = (int)(statDamageHealed + damageToApply.x);
							else						statDamageTaken = (int)(statDamageTaken + damageToApply.x);
							
							// Healing is applied as negative damage.
							eScriptTarget.TakeDamage((int)(!myAtt.healing ? damageToApply.x : -damageToApply.x), myAtt.impactEffect ? false : true);
							ForceDisplayStats();
						}
						
						int statusMod = myAtt.statusEffect.hitChance;
						percent = (int)Mathf.Round(Random.Range(0, 100));
						bHit = percent >= 100 - statusMod;
						
						if (bHit) {
							// The status strength is 66% of the bonus, truncated: a bonus of 6
							// gives 3.
							StatusEffect stat = new StatusEffect(myAtt.statusEffect, (int)(bonusDamage * 0.66f));
							eScriptTarget.AddStatusEffect(stat, eScriptSource);
						}
					}

					FinalizeAoEAttack(myAtt, eScriptSource, bPhylacteryAttacked);
				}
				else {
					// On Android, apart from devices whose model name contains OUYA or Amazon,
					// missing an enemy that has exactly 1 health unlocks an achievement.
					if (eScriptTarget && eScriptTarget.IsEnemy && eScriptTarget.getHealth() == 1 && Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
						
					// The miss text is entry 54 of the MESSAGE table; the area loop shows the same
					// text.
					eScriptTarget.AddOverheadParticle(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54), Color.white, false);
					myGUI.AddMissMessage(eScriptSource.stats.entityName, eScriptTarget.stats.entityName, myAtt.attackName, myAtt.attackColor);
					
					eScriptTarget.BlockDamage();
					
					FinalizeAoEAttack(myAtt, eScriptSource, bPhylacteryAttacked);
				}
			}
		}
		
		myGUI.BlockInput(false);
		gBlockInput = false;
	}
	
	/// <summary>
	/// Lets the base class's two-argument call through, with no phylactery hit recorded yet.
	/// </summary>
	public override void FinalizeAoEAttack(attackStats attack, EntityInfo sourceScript) {
		FinalizeAoEAttack(attack, sourceScript, false);
	}
	
	public virtual void FinalizeAoEAttack(attackStats attack, EntityInfo sourceScript, bool bPhylacteryAttacked) {
		// Single, Self and Charge attacks have no area step.
		if (attack.attackShape == AttackShapes.Single || attack.attackShape == AttackShapes.Self || attack.attackShape == AttackShapes.Charge)
			return;
			
		GetSpecialAttackArea(sourceScript);

		for (int i = gAoEArray.length - 1; i >= 0; i--) {
			// Guards against gAoEArray having become shorter than i while the loop runs.
			if (gAoEArray.length <= i)
				break;
				
			Transform p = (Transform)gAoEArray[i];
			Vector2 gridPos = new Vector2(-p.position.z / 10, p.position.x / 10);
			Transform t = getTileAtPosition(gridPos);
			Transform te = (t.GetComponent(typeof(TileInfo)) as TileInfo).getEntity();
			if (te != null) {
				EntityInfo eScriptTarget = te.GetComponent(typeof(EntityInfo)) as EntityInfo;
				PhylacteryInfo phylStatus = te.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
				
				// Once the phylactery has been counted, any later tile of it in the area is
				// skipped; the first one found sets the flag even if that hit then misses.
				if (bPhylacteryAttacked && phylStatus)
					continue;
					
				if (phylStatus)
					bPhylacteryAttacked = true;
					
				if (eScriptTarget != null) {
					// Only these three pairings are resolved. Any other pairing, such as an enemy
					// healing an enemy, is passed over without a roll.
					if (sourceScript.IsEnemy && !eScriptTarget.IsEnemy && !attack.healing ||		// enemy hits player
						!sourceScript.IsEnemy && eScriptTarget.IsEnemy && !attack.healing ||		// player hits enemy
						!sourceScript.IsEnemy && !eScriptTarget.IsEnemy && attack.healing) {		// player heals player
						
						int percent = (int)Mathf.Round(Random.Range(0, 100));
						bool bHit = percent >= 100 - attack.aoeStats.aoeSuccessChance;
						
						if (bHit) {
							if (attack.impactEffect != null)
								Instantiate(attack.impactEffect, new Vector3(te.position.x, attack.impactEffect.transform.position.y, te.position.z), te.rotation);
							
							int bonusDamage = gActiveTrap ? 0 : sourceScript.GetBonusDamage();
							if (attack.damageMax > 0) {
								int moddedDamMin = attack.damageMin + (bonusDamage / 2);
								// aoeDamageModifier is a percentage applied with integer division:
								// 7-16 at 50 becomes 3-8.
								moddedDamMin = moddedDamMin * attack.aoeStats.aoeDamageModifier / 100;
								int moddedDamMax = attack.damageMax + bonusDamage;
								moddedDamMax = moddedDamMax * attack.aoeStats.aoeDamageModifier / 100;
								
								Vector2 damageToApply = eScriptTarget.ModifyDamage(moddedDamMin, moddedDamMax, attack.healing, sourceScript.IsEnemy);
								
								eScriptTarget.AddOverheadParticle(damageToApply.x.ToString(), !attack.healing ? Color.red : Color.green, true);
								myGUI.AddHitMessage(sourceScript.stats.entityName, eScriptTarget.stats.entityName, attack.attackName, attack.attackColor, damageToApply, attack.healing);
								eScriptTarget.TakeDamage((int)(!attack.healing ? damageToApply.x : -damageToApply.x), false);
							}
							
							if (attack.aoeStats.aoeAppliesStatus) {
								int statusHit = attack.statusEffect.hitChance;
								percent = (int)Mathf.Round(Random.Range(0, 100));
								bHit = percent >= 100 - statusHit;
								
								if (bHit) {
									// Here the status strength is the bonus divided by 1.5: a
									// bonus of 6 gives 4, where the single-target path gives 3.
									StatusEffect stat = new StatusEffect(attack.statusEffect, (int)(bonusDamage / 1.5f));
									eScriptTarget.AddStatusEffect(stat, sourceScript);
								}
							}
						}
						else {
							// A miss in the area step triggers the same achievement check as a
							// single-target miss, but it does not call BlockDamage.
							if (eScriptTarget && eScriptTarget.IsEnemy && eScriptTarget.getHealth() == 1 && Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
								PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
							
							string messagesToAdd = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 54);
							eScriptTarget.AddOverheadParticle(messagesToAdd, Color.white, false);
							
							myGUI.AddMissMessage(sourceScript.stats.entityName, eScriptTarget.stats.entityName, attack.attackName, attack.attackColor);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns every indicator tile to the pool, then redraws them, but only on the player's turn
	/// with an entity selected. One pooled tile is drawn for each valid, unblocked, in-range entry
	/// in the move cache, then in the target cache.
	/// </summary>
	public override void DrawMoveIndicatorTiles() {
		int i;
		EntityInfo regScript = null;
		CachedMoveTile t;
		TileInfo tScript = null;
		bool bGlowIt = false;
		
		foreach (Transform obj in IndicatorLayer.transform) {
			ReturnTileToPool(obj.gameObject);
		}
		
		if (bPlayerTurn && gEntity)		regScript = gEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
		if (regScript) {
			int pathIndic = 0;
			CachedPath[] cPathArray = (CachedPath[])regScript.gPathCache.ToBuiltin(typeof(CachedPath));
			
			for (i = 0; i < cPathArray.Length; i++) {
				if (cPathArray[i].pathValid && !cPathArray[i].pathBlocked && !cPathArray[i].pathOutOfRange) {
					Transform pathTile = getTileAtPosition(new Vector2(-cPathArray[i].pathTarget.z / 10, cPathArray[i].pathTarget.x / 10));
					if (pathTile) {
						tScript = pathTile.GetComponent(typeof(TileInfo)) as TileInfo;
						
						pathIndic = gPathIndexMove;
						// A move tile with a detected trap uses the trap tile. If PathTile has no
						// entry at the trap index, the enemy tile is used instead.
						if (TestTileForDetectedTraps(tScript)) {
							pathIndic = gPathIndexTrap;
							if (pathIndic >= PathTile.Length)		pathIndic = gPathIndexEnemy;
						}
						
						t = GetTileFromPool(pathIndic);
						if (t != null) {
							// The tile keeps the height of its PathTile prefab, so indicators
							// float at a fixed level above the board.
							t.tileObject.transform.position = new Vector3(pathTile.position.x, PathTile[pathIndic].transform.position.y, pathTile.position.z);
							t.tileObject.transform.rotation = pathTile.rotation;
							t.tileObject.transform.parent = IndicatorLayer;
							t.tileObject.active = true;
							t.tileObject.name = "PathTile_" + i;
							t.inUse = true;
						}
					}
				}
			}
	
			cPathArray = (CachedPath[])regScript.gTargetCache.ToBuiltin(typeof(CachedPath));
			for (i = 0; i < cPathArray.Length; i++) {
				if (cPathArray[i].pathValid && !cPathArray[i].pathBlocked && !cPathArray[i].pathOutOfRange) {
					Transform targetTile = getTileAtPosition(new Vector2(-cPathArray[i].pathTarget.z / 10, cPathArray[i].pathTarget.x / 10));
					if (targetTile) {
						tScript = targetTile.GetComponent(typeof(TileInfo)) as TileInfo;
						Transform tObj = tScript.GetTileObject();
						EntityInfo eScript = tObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
						PhylacteryInfo phylScript = tObj.GetComponent(typeof(PhylacteryInfo)) as PhylacteryInfo;
						DestructableInfo dScript = tObj.GetComponent(typeof(DestructableInfo)) as DestructableInfo;
						
						pathIndic = gPathIndexMove;
						// Enemy and destructible targets get the enemy tile, and a phylactery
						// among them makes it glow red. Friendly entities get the friendly tile,
						// and empty targets get the move tile.
						if ((eScript && eScript.IsEnemy) || dScript) {
							if (phylScript)	bGlowIt = true;
							pathIndic = gPathIndexEnemy;
						}
						else if (eScript)									pathIndic = gPathIndexFriendly;
						
						t = GetTileFromPool(pathIndic);
						if (t != null) {
							t.tileObject.transform.position = new Vector3(targetTile.position.x, PathTile[pathIndic].transform.position.y, targetTile.position.z);
							t.tileObject.transform.rotation = targetTile.rotation;
							t.tileObject.transform.parent = IndicatorLayer;
							t.tileObject.active = true;
							t.tileObject.name = "PathTile_" + i;
							t.inUse = true;
						}
					}
				}
			}
		}
		
		float f = 0f;
		
		// This runs on every call, so with nothing targeting it the phylactery goes back to white.
		// The old clip's normalizedTime is copied to the new one, so the pulse carries on from the
		// same point.
		if (bGlowIt && !gPhylactery.animation.IsPlaying("Glowing Phylactery Red")) {
			f = gPhylactery.animation["Glowing Phylactery White"].normalizedTime;
			gPhylactery.animation.Play("Glowing Phylactery Red");
			gPhylactery.animation["Glowing Phylactery Red"].normalizedTime = f;
		}
		else if (!bGlowIt && !gPhylactery.animation.IsPlaying("Glowing Phylactery White")) {
			f = gPhylactery.animation["Glowing Phylactery Red"].normalizedTime;
			gPhylactery.animation.Play("Glowing Phylactery White");
			gPhylactery.animation["Glowing Phylactery White"].normalizedTime = f;
		}
	}
	
	/// <summary>
	/// Gold drops are turned off on this level.
	/// </summary>
	public override void CheckForGoldDrop(EntityInfo entityInfo) {
		return;
	}
	
	/// <summary>
	/// Every dead entity loses its status effects, but only a player's death leads to messages and
	/// game-over checks.
	/// </summary>
	public override void KillEntity(Transform deadEntity) {
		EntityInfo entityInfo = deadEntity.GetComponent(typeof(EntityInfo)) as EntityInfo;
		int i;
		
		if (entityInfo) {
			entityInfo.RemoveAllStatusEffects();
				
			if (!entityInfo.IsEnemy)  {
				bool escort = false;
				if (deadEntity == gEscort) {
					escort = true;
					gEscort = null;
				}
					
				myGUI.AddMessage(entityInfo.stats.entityName + " has died!", Color.red);
			
				// The game is over when no entity in gPlayerList has health above 0.
				bool gameOver = true;
				for (i = 0; i < gPlayerList.length; i++) {
					EntityInfo checkEntity = ((gPlayerList[i] as Transform).GetComponent(typeof(EntityInfo)) as EntityInfo);
					
					if (checkEntity.getHealth() > 0)	gameOver = false;
				}
				
				// The checks run in order: the whole party dead, then bResetOnDeath, then the
				// escort's death. Only the last two set bGameOver here.
				if (gameOver)
					myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 85), true);
				else if (bResetOnDeath) {
					bGameOver = true;
					myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 86), true);
				}	
				else if (escort) {
					bGameOver = true;
					myGUI.RegularNotification(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 96), true);
				}
			}
		}
	}
}
