/*
 * Keeps one character either as a single merged object or as a separate player and ghost pair, and
 * swaps which objects are active. Awake zeroes and hides the pair before base.Awake runs, and
 * LoadGhostsnStuff restores their active state from save data, hiding the merged object if either
 * half comes back active. FinalizeSplit and FinalizeMerge, started through their Fire wrappers,
 * move control between the two forms. gGhostHealth carries the ghost's health across these swaps:
 * StartReanimate stores it, and FinalizeSplit and SpawnGhost put it back. StartReanimate also
 * hides the ghost inside a random enemy, and SpawnGhost later releases it where an entity died.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ACDungeon : Dungeon
{
	//For Aegon, this gAegonBody is inactive, and is swapped with the active gAegonPlayer and gAegonGhost,
	//when they are to split or merge
	public GameObject gAegonMerged;
	public GameObject gAegonPlayer;
	public GameObject gAegonGhost;
	public GameObject gPossessEffect;
	/// <summary>
	/// Stored ghost health. It is applied only when above 0, so 0 leaves the ghost's current health
	/// alone. FinalizeMerge can raise it to a phase threshold.
	/// </summary>
	public int gGhostHealth;
	public Transform gGhostPossessedTransform;
	public TileInfo gGhostPossessedTile;
	/// <summary>
	/// gCage, gRod and gReanimator are looked up by object name in Awake, so the scene needs
	/// objects named "Cages", "Lightning Rod" and "Reanimator".
	/// </summary>
	LightningCage gCage;
	GameObject gRod;
	
	public GameObject gStrikePrefab;
	Reanimator gReanimator;
	
	public override void Awake ()
	{
		EntityInfo entityInfo;
		//first off we want to initialize the dungeon rooms
		//we also want to deactivate both our characters, which will be loaded thru LoadGhostsnStuff in Dungeon
		if (gAegonGhost && gAegonPlayer)
		{
			entityInfo = gAegonGhost.GetComponent(typeof(EntityInfo)) as EntityInfo;
			entityInfo.setHealth(0);
			gAegonGhost.SetActive(false);
			entityInfo = gAegonPlayer.GetComponent(typeof(EntityInfo)) as EntityInfo;
			entityInfo.setHealth(0);
			gAegonPlayer.SetActive(false);
		}

		GameObject cageObj = GameObject.Find("Cages");	
		gCage = cageObj.GetComponent(typeof(LightningCage)) as LightningCage;
		gRod = GameObject.Find("Lightning Rod");
		GameObject reanimator = GameObject.Find("Reanimator");
		gReanimator = reanimator.GetComponent(typeof(Reanimator)) as Reanimator;
		//because our ghost and player were dead/inactive, Dungeon's awake did not register them in it's dungeon rooms
		// meaning this dungeon did not load right...so we re-call Awake for Dungeon!
		acDungeon = gameObject.GetComponent(typeof(ACDungeon)) as ACDungeon;
		base.Awake();
		PlayerPrefsScript.bFogOfWar = false;
	}

	public override void Start()
	{
		// Runs only when a possessed tile was set. The ghost's possess target is taken from the
		// entity on that tile.
		if (gGhostPossessedTile)
		{
			GhostInfo ghostInfo = gAegonGhost.GetComponent(typeof(GhostInfo)) as GhostInfo;
			Debug.Log("loading ghost to possessed transform: " + gGhostPossessedTile + ", " + gGhostPossessedTile.getEntity());
			ghostInfo.gPossessTransform = gGhostPossessedTile.getEntity();
		}
	}

	
	public virtual void LoadGhostsnStuff (SaveMessage saveMessage)
	{
		Debug.Log("LoadGhostsnSutff()");
		if (gAegonGhost && gAegonPlayer && saveMessage != null) 
		{
			Debug.LogWarning("Processing ACDungeon Awake!");
			string fileName = null;
			// Picks the save file from iIndex. 0 gives a per-level name (level 3 gives
			// "DTSQ_3.txt"), 1 gives the auto save, and any other value gives the user save.
			if (saveMessage.iIndex == 0) 
				fileName = "DTSQ_"+saveMessage.iLevelNum+".txt";
			else if (saveMessage.iIndex == 1) fileName = "AutoEasySave.txt";
			else fileName = "UserEasySave.txt";
			
			// The ghost stays hidden unless the game was loaded. On a load, the stored
			// "Entity<name>IsActive" key sets its active state before EasyLoad restores the rest.
			// Without that key it is hidden.
			if (!gDM.gameWasLoaded) gAegonGhost.SetActive(false);
			else if (ES2.Exists(fileName+"?tag=Entity"+gAegonGhost.name+"IsActive"))
			{
				GhostInfo ghostInfo = gAegonGhost.GetComponent(typeof(GhostInfo)) as GhostInfo;
				gAegonGhost.SetActive(ES2.Load<bool>(fileName+"?tag=Entity"+gAegonGhost.name+"IsActive"));
				gAegonGhost.SendMessage("EasyLoad", saveMessage);
			}
			else
			{
				GhostInfo ghostInfo = gAegonGhost.GetComponent(typeof(GhostInfo)) as GhostInfo;
				Transform[] enemyList = gDM.GetEnemyList();
				for (int i=0; i<enemyList.Length; i++) print ("enemyList["+i+"]: "+enemyList[i]);
				gAegonGhost.SetActive(false);
			}
			
			if (!gDM.gameWasLoaded) gAegonPlayer.SetActive(false);
			else if (ES2.Exists(fileName+"?tag=Entity"+gAegonPlayer.name+"IsActive"))
			{
				EntityInfo entityInfo = gAegonPlayer.GetComponent(typeof(EntityInfo)) as EntityInfo;
				// The player half takes the merged object's position and rotation before it is
				// activated and loaded.
				gAegonPlayer.transform.position = gAegonMerged.transform.position;
				gAegonPlayer.transform.rotation = gAegonMerged.transform.rotation;
				gAegonPlayer.SetActive(ES2.Load<bool>(fileName+"?tag=Entity"+gAegonPlayer.name+"IsActive"));
				gAegonPlayer.SendMessage("EasyLoad", saveMessage);
			}
			else gAegonPlayer.SetActive(false);
			
			//always make sure to deactivate Aegon, and replace with Ghost and Possessed
			if (gAegonGhost.activeInHierarchy || gAegonPlayer.activeInHierarchy)
			{
				PossessedInfo possessedInfo = gAegonMerged.GetComponent(typeof(PossessedInfo)) as PossessedInfo;
				gAegonMerged.SetActive(false);
			}
			
		}
	}

	public virtual void FireFinalizeSplit ()
	{
		StartCoroutine(FinalizeSplit());
	}

    public virtual IEnumerator FinalizeSplit ()
	{

		gDM.SetBlockInput(false);
		
		EntityInfo entityInfo = gAegonGhost.GetComponent(typeof(EntityInfo)) as EntityInfo;
		// The ghost uses the same reset-then-enable order as FinalizeMerge and SpawnGhost:
		// position (0,0), then EnableEntity, then the stored health if positive.
		entityInfo.setPosition(new Vector2(0,0));
		gDM.EnableEntity(gAegonGhost.transform);//set Healthbar as well
		if (gGhostHealth > 0) entityInfo.setHealth(gGhostHealth);
		// The merged object leaves the entity lists because the pair replaces it.
		gDM.CleanEntityFromLists(gAegonMerged.transform);
		
		Transform curEntity = gAegonPlayer.transform;
		gDM.EnableNodeAtPosition(curEntity.position,false, 4, null);
		Debug.LogWarning("Snap camera back to "+curEntity);
		yield return new WaitForSeconds(0.1f); //need this wait for posessed system ai detection
		gDM.SnapCamera(curEntity.position);
		gAegonGhost.animation.PlayQueued("Idle01");
	}

	public virtual void FireFinalizeMerge ()
	{
		StartCoroutine(FinalizeMerge());
	}

    public virtual IEnumerator FinalizeMerge ()
	{
		// The player's pose is captured before the player is deactivated, so the effect and the
		// merged object appear where the player stood.
		Vector3 rotToUse = gAegonPlayer.transform.eulerAngles;
		Vector3 posToUse = gAegonPlayer.transform.position;
		gPossessEffect.transform.position = posToUse;
		gPossessEffect.SetActive(true);
		EntityInfo entityInfo = gAegonPlayer.GetComponent(typeof(EntityInfo)) as EntityInfo;
		entityInfo.setPosition(new Vector2(0,0));
		entityInfo.setHealth(0);
		gAegonPlayer.SetActive(false);
		gDM.CleanEntityFromLists(gAegonPlayer.transform);
      
		entityInfo = gAegonMerged.GetComponent(typeof(EntityInfo)) as EntityInfo;
		gAegonMerged.transform.position = posToUse;
		gAegonMerged.transform.eulerAngles = rotToUse;
		entityInfo.setPosition(new Vector2(0,0));
		gDM.EnableEntity(gAegonMerged.transform);
		gAegonMerged.animation.Play("Got Hit");
		gAegonMerged.animation.PlayQueued("Idle01");
		
		entityInfo = gAegonGhost.GetComponent(typeof(EntityInfo)) as EntityInfo;
		entityInfo.setPosition(new Vector2(0,0));
		entityInfo.setHealth(0);
		gAegonGhost.SetActive(false); //possessed info here (heatlhbar)
		gDM.CleanEntityFromLists(gAegonGhost.transform);
		

		// entityInfo now refers to the ghost, so this is the ghost's maximum health.
		int maxHealth = entityInfo.getHealthMax();
		gDM.ForceDisplayStats();
		yield return new WaitForSeconds(1.5f);
		PossessedBehavior mBehavior = gAegonMerged.GetComponent(typeof(PossessedBehavior)) as PossessedBehavior;
		gPossessEffect.SetActive(false);
		mBehavior.bJustMerged = true;
		// Threshold is maxHealth − (50 + 50·phase). With max 300 and phase 1 the threshold is 200.
		// A stored health of 180 is raised to 200 and the phase advance is flagged, while 250 is
		// left unchanged with no advance.
		if (gGhostHealth <= maxHealth-(50+50*gCage.gCagePhase))
		{
			gGhostHealth = maxHealth-(50+50*gCage.gCagePhase);
			mBehavior.bAdvancePhase = true;
		}
		// Control passes to the merged object.
		StartCoroutine(gDM.setEntity(gAegonMerged.transform, true));
	}

	public virtual void FireStartReanimate ()
	{
		StartCoroutine(StartReanimate());
	}
    public virtual IEnumerator StartReanimate ()
	{
		int iLocX;
		// Row 3 of the cage tiles is used throughout. Highlights light in groups 0–2, 3–4, 5–6,
		// then 7, one second apart, so highlightList needs at least eight entries.
		int iLocZ = 3;
		
		//lock down the screen
		gDM.SetBlockInput(true);
		gDM.myGUI.SetMainHUD(false,false,false);
		yield return new WaitForSeconds(0.5f);
		gDM.SetBlockInput(true);
		for (iLocX = 0; iLocX <= 2; iLocX++)
			gCage.gTileList[iLocZ].highlightList[iLocX].gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		
		for (iLocX = 3; iLocX <= 4; iLocX++)
			gCage.gTileList[iLocZ].highlightList[iLocX].gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);

		for (iLocX = 5; iLocX <= 6; iLocX++)
			gCage.gTileList[iLocZ].highlightList[iLocX].gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		
		gCage.gTileList[iLocZ].highlightList[7].gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		
		//turn off highlights
		for (iLocX = 0; iLocX < gCage.gTileList[iLocZ].highlightList.Length; iLocX++)
			gCage.gTileList[iLocZ].highlightList[iLocX].gameObject.SetActive(false);
		
		// The rod's "Impact" child is activated and exploded, together with a camera shake.
		Transform findEffects = gRod.transform.Find("Impact");
		ExplodeAllTheThings exs = findEffects.GetComponent(typeof(ExplodeAllTheThings)) as ExplodeAllTheThings;
		findEffects.gameObject.SetActive(true);
		exs.Explode();
		
		gDM.ShakeCamera(1.0f);
		gReanimator.Reanimate(gCage.gTileList[iLocZ].internalList, 4, new Vector3(0,180,0), false);
		
		//?deactivate ghost until reanimated
		GhostInfo ghostInfo = gAegonGhost.GetComponent(typeof(GhostInfo)) as GhostInfo;
		// The ghost's health is saved before being zeroed, so FinalizeSplit or SpawnGhost can
		// restore it later.
		gGhostHealth = ghostInfo.getHealth();
		ghostInfo.setPosition(new Vector2(0,0));
		ghostInfo.setHealth(0); //possessed info here (heatlhbar)
		gAegonGhost.SetActive(false);
		gDM.CleanEntityFromLists(gAegonGhost.transform);
		gDM.CleanEntityFromLists(gAegonMerged.transform);
		
		Transform[] transResult = gDM.GetEnemyList();
		// With int arguments the upper bound is exclusive, so any index from 0 to Length−1 can be
		// chosen as the ghost's host.
		int possessRand = Random.Range(0,transResult.Length);
		ghostInfo.gPossessTransform = transResult[possessRand];
		gGhostPossessedTransform = transResult[possessRand];
		Debug.LogWarning("Aegon is inside "+ghostInfo.gPossessTransform);
		
		//reset curEntity to player!
		Transform curEntity = gAegonPlayer.transform;
		gDM.EnableNodeAtPosition(curEntity.position,false, 4, null);
		gDM.myGUI.SetMainHUD(true,true,true);
		gDM.SetBlockInput(false);
		yield return new WaitForSeconds(1.2f); //need this wait for posessed system ai detection
		
		// If it is not the player's turn, control goes to the first enemy in the list. Otherwise
		// the camera snaps to the player.
		if (!gDM.bPlayerTurn) StartCoroutine(gDM.setEntity(gDM.GetEnemyList()[0], true));
		else
		{
			gDM.SnapCamera(curEntity.position);
		}
		
	}

	public virtual IEnumerator SpawnGhost (Transform deadEntity)
	{
		// The spawn point keeps the dead entity's x and z with y set to 0.
		Vector3 locToSpawn = new Vector3(deadEntity.position.x, 0, deadEntity.position.z);
		yield return new WaitForSeconds(0.01f);
		
		//reactivate ghost!!!
		EntityInfo entityInfo;
		entityInfo = gAegonGhost.GetComponent(typeof(EntityInfo)) as EntityInfo;
		string eName = entityInfo.stats.entityName;
		// Cleared because the ghost is no longer inside a host.
		gGhostPossessedTransform = null;
		entityInfo.setPosition(new Vector2(0,0));
		gAegonGhost.transform.position = locToSpawn;
		gDM.EnableEntity(gAegonGhost.transform);//set Healthbar as well
		if (gGhostHealth > 0) entityInfo.setHealth(gGhostHealth);
		
		yield return new WaitForSeconds(0.001f);

		//then damage all things near it by its resident health amt!
		Transform[] transResult = gDM.GetEnemyList();
		int iDeathDamage;
		for (int i=0; i<transResult.Length; i++)
		{
			// The ghost skips itself. Every other listed entity takes damage equal to its own max
			// health: one with max 120 shows "120" overhead in red, gets a hit message and takes
			// 120 damage.
			if (transResult[i] != gAegonGhost.transform)
			{
				entityInfo = transResult[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
				iDeathDamage = entityInfo.getHealthMax();
				entityInfo.AddOverheadParticle(iDeathDamage.ToString(), Color.red, true);
				gDM.myGUI.AddHitMessage(eName, entityInfo.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, 55), 
						                Color.red, new Vector2(iDeathDamage, 0), false);
				entityInfo.TakeDamage(iDeathDamage, true);	
			}
		}
		
		gDM.ClearSelection();
	}
}
