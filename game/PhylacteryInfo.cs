using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhylacteryInfo : EntityInfo
{
	NecroIntro					gIntroScript;
	ExplodeAllTheThings			gImpact;
	public GeneratorInfo[]		gGenerator;
	public Transform[]			gLightning;
	public Transform[]			gTileArray;

	public bool[]				bGeneratorUsed = new bool[8];

	public GameObject			gBlastBone;
	public GameObject			gBlastLightning;
	public GameObject			gBlastEffect;
	public Vector2				gBlastDamage = new Vector2(10,20);

	//==============================================
	//==============================================
	public override void Awake()
	{
		//Put Phylactery into idle mode as its first frame
		foreach (AnimationState state in animation)
		{
			state.normalizedTime = 0.5f;
		}


		var dungeonMaster 			= GameObject.Find("Dungeon");
		gDM 						= dungeonMaster.GetComponent(typeof(DungeonMaster)) as DungeonMaster;

		var intro					= GameObject.Find("Lightning Rod");
		gIntroScript 				= intro.GetComponent(typeof(NecroIntro)) as NecroIntro;

		Transform impact = gIntroScript.transform.Find("Impact");
		gImpact						= impact.GetComponent(typeof(ExplodeAllTheThings)) as ExplodeAllTheThings; 


		AllocateStatusArrays();

		curMovement					= stats.movement;
		
		if(curHealth == 0)
			curHealth				= stats.healthMax;

		setPosition(transform.position);
		gDM.registerEntity(transform);
	}
	public override void Start()
	{
		
		for(int i = 0; i < bGeneratorUsed.Length; i++)
		{
			if(bGeneratorUsed[i])
			{
				gGenerator[i].ConsumeGenerator();
			}
		}			
	}
	//==============================================
	// Apply the given damage then decide whether 
	// we should process damage or not
	//==============================================
	public override void TakeDamage(int damage, bool playImpact)
	{
		//------------------------------------------
		// If the damage dealt is going to kill us
		//------------------------------------------
		if(damage >= curHealth)
		{
			//------------------------------------------
			// Check to see if all the generators are active
			//------------------------------------------
			bool allgenerators = true;
			for(int i = 0; i < bGeneratorUsed.Length; i++)
			{
				if(!bGeneratorUsed[i])
				{
					allgenerators = false;
					break;
				}
			}
			//------------------------------------------
			// If all the generators are active, then
			// we're able to be defeated so end the
			// battle now
			//------------------------------------------
			if(allgenerators)
			{
				StartCoroutine(EndItNow());
				return;
			}
			//------------------------------------------
			// Otherwise reduce the damage so we're left
			// with 1 health
			//------------------------------------------
			else
				damage = curHealth - 1;
		}

		base.TakeDamage(damage, playImpact);
	}

	//==============================================
	//==============================================	
	public virtual IEnumerator EndItNow()
	{
		gDM.SetBlockInput(true);
		curHealth = 1;

		gIntroScript.gIntroCam.enabled = true;
		gIntroScript.gIntroCam.transform.localPosition = new Vector3(0,4,-36);
		iTween.ShakePosition(gIntroScript.gIntroCam.gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 3.0f));
		yield return new WaitForSeconds(2.0f);
		
		gDM.SetBlockInput(true);
	
		gImpact.Explode();
		

		Component[] renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach(Component ren in renderers)
			(ren as Renderer).enabled = false;
		
 		yield return new WaitForSeconds(1.0f);
		
		gDM.SetBlockInput(true);
		gIntroScript.gIntroCam.enabled = false;


		var outro = GameObject.Find("Outro");
		gDM.myGUI.BeginEvent(outro);
	}
	//==============================================
	// Set the grid position of this entity's object
	//==============================================
	public override void setPosition(Vector2 gridPos)
	{
		TileInfo tileScript;
		Vector2 actualPos = default(Vector2);
		Debug.Log("Phylactery setting position info!");
		
		for(int i = 0; i < gTileArray.Length; i++)
		{
			if(gTileArray[i])
			{
				tileScript = gTileArray[i].GetComponent(typeof(TileInfo)) as TileInfo;
				tileScript.setEntity(transform);
				actualPos = tileScript.getPosition();
			}
		}

		//Because we're inconsistent with x/y pos and row/col, we must switch these up
		gGridPos 					= new Vector2(actualPos.y, actualPos.x);
			
		gTile						= gDM.getTileAtPosition(gGridPos);
		
		Debug.LogWarning("Phylactery set to " + gTile);
	}
	//==================================================
	// Add a status effect only if this isn't one of the
	// prohibited stati
	//==================================================
	public override void AddStatusEffect(StatusEffect effect, EntityInfo sourceScript)
	{
		var 			currentEffect	= effect.statusType;

		if(currentEffect == statusEffects.STUN || currentEffect == statusEffects.KNOCKBACK)
			return;
		
		base.AddStatusEffect(effect, sourceScript);
	}
	//=============================================
	// This GUI Element is soemthing the player has
	// selected so decide what to do with it
	//=============================================
	public override bool OnObjectSelected(bool selectTarget)
	{
		if(gDM)
		{
			var entity = gDM.GetEntity();
			EntityInfo selectedEntity;
			selectedEntity		= entity ? entity.GetComponent(typeof(EntityInfo)) as EntityInfo : null;

			if(selectedEntity)
			{
				Transform tileObject = null;
				CachedPath[] cachedTargetPath 	= (CachedPath[])selectedEntity.gTargetCache.ToBuiltin(typeof(CachedPath));
				CachedPath bestPath = null;

				for(int i = 0; i < cachedTargetPath.Length; i++)
				{
					if(cachedTargetPath[i].pathValid && !cachedTargetPath[i].pathBlocked && !cachedTargetPath[i].pathOutOfRange)
					{
						for(int j = 0; j < gTileArray.Length; j++)
						{
							if(gTileArray[j] == cachedTargetPath[i].pathTransform)
							{
								//keep the shortest path to any of our tiles
								if(bestPath == null || (cachedTargetPath[i].pathPoints != null && bestPath.pathPoints != null && cachedTargetPath[i].pathPoints.Length < bestPath.pathPoints.Length))
									bestPath = cachedTargetPath[i];
								break;
							}
						}
					}
				}
				
				if(bestPath == null)
					tileObject = gDM.getTileAtPosition( gGridPos );
				else
					tileObject = bestPath.pathTransform;

				 
				if(tileObject != null)
				{
					TileInfo selectedTile 		= tileObject.GetComponent(typeof(TileInfo)) as TileInfo;
					Debug.Log(selectedTile + ", " + selectedTile.gInitiallyVisible);
					//if this is mouseover then do not select an entity. Select the 
					//tile this entity belongs to instead
					if(selectedTile && selectedTile.gInitiallyVisible)
					{
						return gDM.SelectTile(tileObject, transform);
					}
				}
			}		
		}
		return false;
	}
	//==============================================
	// This function is called when the player is
	// in the guielements mode to play animations
	// in dungeons.
	//==============================================
	public override void UnPauseAnimations()
	{
		foreach (AnimationState state in animation)
		{
			state.speed = 1;
		}
	}
	//==============================================
	// Boss' turn - check to see if we should enrage,
	// pick a generator to toggle
	//==============================================
	public virtual IEnumerator TakeTurn(Transform[] targetList)
	{
		//------------------------
		// If we're above a certain health, target
		//------------------------
		if(curHealth > getHealthMax()-50)
		{
			StartCoroutine( BlastTarget(targetList) );
			yield return new WaitForSeconds(2.5f);
			gDM.cycleEntity(true);//true = boss turn
		}
		//------------------------
		// Below a certain health? Cast a generator!
		//------------------------
		else
		{
			bool useOuter 	= false;
			bool useInner	= false;
			int innerCount	= 0;

			for(int i = 0; i < bGeneratorUsed.Length; i++)
			{
				if(!bGeneratorUsed[i])
				{
					if(i >= bGeneratorUsed.Length /2)
					{	
						useInner = true;
						innerCount++;
					}
					else
					{
						useOuter = true;
						break;
					}
				}
			}
			
			//if there are no generators to use, target
			if(!useInner && !useOuter)
			{
				Debug.Log("Out of generators! Oh nose!");
				StartCoroutine( BlastTarget(targetList) );
				yield return new WaitForSeconds(2.5f);
				gDM.cycleEntity(true);
				yield break;
			}
			
			//pick valid generators
			int index = !useOuter ? Random.Range(bGeneratorUsed.Length/2, bGeneratorUsed.Length) : Random.Range(0, bGeneratorUsed.Length/2);


			while(!ValidGenerator(index, useInner, innerCount))
				index = !useOuter ? Random.Range(bGeneratorUsed.Length/2, bGeneratorUsed.Length) : Random.Range(0, bGeneratorUsed.Length/2);
			
			Debug.LogWarning("useOuter? " + useOuter + ", useInner ? " + useInner + ", index? " + index);
			bGeneratorUsed[index] = true;
			Debug.Log("Phylactery Take Turn");

			//Turn the generator on and wait a few seconds
			gLightning[index].gameObject.SetActiveRecursively(true);
			gDM.SnapCamera(gGenerator[index].transform.position, 2f);
			yield return new WaitForSeconds(2.5f);
			//spark it
			StartCoroutine( gGenerator[index].Spark(useInner, innerCount) );
			yield return new WaitForSeconds(2.5f);
			//get some health
			gGenerator[index].ConsumeGenerator();
			curHealth += 100;

			gLightning[index].gameObject.SetActiveRecursively(false);
			gDM.ShakeCamera(1.0f);
			yield return new WaitForSeconds(1.5f);
			
			//cycle entity
			gDM.cycleEntity(true);
		}

	}
	//==============================================
	// When the Phylactery unleashes an ATTACK!!
	//==============================================
	public virtual IEnumerator BlastTarget(Transform[] targetList)
	{
		EntityInfo entityScript;
		int i = Random.Range(0, targetList.Length);
		
		gDM.SnapCamera(targetList[i].position, 1.0f);
		
		gBlastBone.transform.position = targetList[i].position;
		gBlastEffect.transform.position = targetList[i].position;
		
		gBlastLightning.SetActiveRecursively(true);
		gBlastEffect.SetActiveRecursively(true);
		yield return new WaitForSeconds(1.0f);
		
		entityScript = targetList[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
		
		gDM.ShakeCamera(0.5f);
		DealBlastDamage(entityScript);
		
		yield return new WaitForSeconds(1.0f);
		
		gBlastLightning.SetActiveRecursively(false);
		gBlastEffect.SetActiveRecursively(false);
	}
	//==============================================
	// Handle calculation and output of the blast
	//==============================================
	public virtual void DealBlastDamage(EntityInfo targetScript)
	{
		Vector2 damage			= targetScript.ModifyDamage((int)gBlastDamage.x, (int)gBlastDamage.y, false, true, true);
		targetScript.AddOverheadParticle(damage.x.ToString(), Color.red, true);
		gDM.myGUI.AddHitMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 95), targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, 57), Color.red, damage, false );
		targetScript.TakeDamage((int)damage.x, true);
		gDM.ForceDisplayStats();
	}
	//==============================================
	// If we've not used the generator yet then we
	// can try to use it
	//==============================================
	public virtual bool ValidGenerator(int index, bool useInner, int innerCount)
	{
		if(!bGeneratorUsed[index])
		{
			if(useInner && (innerCount == 3))
			{
				var genInfo = gGenerator[index].GetComponent(typeof(GeneratorInfo)) as GeneratorInfo;
				if(genInfo && genInfo.GetLinkCount() == 2)
					return false;
			}
			return true;
		}
		return false;
	}
}
