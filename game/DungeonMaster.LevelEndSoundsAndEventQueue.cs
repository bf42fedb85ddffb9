using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Prime31;

public partial class DungeonMaster {

    public virtual void  EndLevel()
    {		
		int currentLevel;
		if(Application.loadedLevel>PlayerPrefsScript.numLevels)
			currentLevel=Application.loadedLevel-PlayerPrefsScript.numLevels;
		else
			currentLevel=Application.loadedLevel;

		//DESTINY ISLAND
		switch(currentLevel){
		case 1:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.destiny_island__mushrooms, 1);
			break;			
		case 2:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.destiny_island__mushrooms, 1);
			break;	
		case 3://chapter 1 complete

			if(!PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap1")){
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Chap1",true);
				if(steamManagerGO!=null)
					steamManagerGO.SendMessage("UnlockAchievement",(object)0);	// a bare 0 would be taken for SendMessageOptions
				if(Application.platform==RuntimePlatform.Android)
					if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement(GPGManager.destiny_island__mushrooms,true);
			}
			break;
			
		//RAILHEAD RUN			
		case 4:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.railhead_run__mushrooms, 1);
			
			break;
		
		case 5:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.railhead_run__mushrooms, 1);
			
			break;
			
		
		case 6://chapter 2 complete
		
			if(!PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap2")){
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Chap2",true);
				if(steamManagerGO!=null)
					steamManagerGO.SendMessage("UnlockAchievement",1);
				if(Application.platform==RuntimePlatform.Android)
					if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement(GPGManager.railhead_run__mushrooms,true);
			}
			break;
		
		//HUNTER'S EDGE		
		case 7:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.hunters_edge__mushrooms, 1);
			
			break;
		
		case 8:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.hunters_edge__mushrooms, 1);
			
			break;
			
			
		
		case 9://chapter 3 complete
		
			if(!PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap3")){
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Chap3",true);
				if(steamManagerGO!=null)
					steamManagerGO.SendMessage("UnlockAchievement",2);
				if(Application.platform==RuntimePlatform.Android)
					if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement(GPGManager.hunters_edge__mushrooms,true);
			}
			break;
		

		//WHISPERWOOD	
		case 10:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.whisperwood__mushrooms, 1);
			
			break;
		
		case 11:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.whisperwood__mushrooms, 1);
			
			break;
		
		case 12://chapter 4 complete
		
			if(!PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap4")){
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Chap4",true);
				if(steamManagerGO!=null)
					steamManagerGO.SendMessage("UnlockAchievement",3);
				if(Application.platform==RuntimePlatform.Android)
					if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement(GPGManager.whisperwood__mushrooms,true);
			}
			break;
		
		case 13:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.talisman_of_ascension__mushrooms, 1);
			
			break;

		case 14:
			if(Application.platform==RuntimePlatform.Android)
				if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
					PlayGameServices.incrementAchievement(GPGManager.talisman_of_ascension__mushrooms, 1);
			
			break;
		
		case 15:

			if(!PlayerPrefsScript.GetBool("ACHIEVEMENT_Chap5")){
				PlayerPrefsScript.SetBool("ACHIEVEMENT_Chap5",true);
				if(steamManagerGO!=null)
					steamManagerGO.SendMessage("UnlockAchievement",4);
				if(Application.platform==RuntimePlatform.Android)
					if(!SystemInfo.deviceModel.Contains("OUYA")&&!SystemInfo.deviceModel.Contains("Amazon"))
						PlayGameServices.unlockAchievement(GPGManager.talisman_of_ascension__mushrooms,true);
			}	
			break;
		
		}

        bGameOver=true;
		if(gDungeon.bChallenge)
			PlayerPrefsScript.SetBool("challengeCompleted"+(Application.loadedLevel-17),true);	// LoadChallengeMap(n) loads 17+n
		gDungeon.SaveBetweenLevelData();
		
		DungeonBuilder db = (DungeonBuilder)GetComponent(typeof(DungeonBuilder));
		if(db){
			int saveIndex=db.gSaveIndex;
			
			myGUI.EndLevelPanel(false,
								statDamageDealt, 
								statDamageTaken, 
								statDamageHealed, 
								statXPEarned, 
								statGoldAccrued, 
								statSecretsFound,
								System.Convert.ToInt32(totalSecrets[saveIndex]));
			
  
		}else{
			myGUI.EndLevelPanel(false,
								statDamageDealt, 
								statDamageTaken, 
								statDamageHealed, 
								statXPEarned, 
								statGoldAccrued, 
								statSecretsFound,
								-1);
				
		}
    }
	
    public virtual void  LoadNextLevel()
    {	
		int currentLevel;
		if(Application.loadedLevel>PlayerPrefsScript.numLevels)
			currentLevel=Application.loadedLevel-PlayerPrefsScript.numLevels;
		else
			currentLevel=Application.loadedLevel;
		
        Debug.Log("LoadNextLevel() - Loading Next Level");
        gDungeon.SaveBetweenLevelData();
		GameObject g=GameObject.Find("EZ GUI");
		
		if(PlayerPrefs.GetInt("lastLevelCleared")<currentLevel)
			PlayerPrefs.SetInt("lastLevelCleared",currentLevel);
		
		int levelToLoad=Application.levelCount-1;
		
		System.GC.Collect();

        Debug.Log("LoadNextLevel() - Loading Next Level: "+levelToLoad+", loadedLevel: "+Application.loadedLevel+", leveCount-2: "+(Application.levelCount-2)+"playerPrefsScript.numLevels: "+PlayerPrefsScript.numLevels);
		if(Application.loadedLevel<Application.levelCount-2&&Application.loadedLevel!=PlayerPrefsScript.numLevels){
			Debug.Log("Loading next level...");
			Application.LoadLevel(levelToLoad);
		}else{
			Debug.Log("Loading main menu level: "+PlayerPrefs.GetInt("mainMenuLevelNum"));
			Application.LoadLevel(PlayerPrefs.GetInt("mainMenuLevelNum"));
		}
    }	
	
    public virtual bool  GetDoubleTime()
    {
		return bDoubleTime;
    }
	
    public virtual void  SetDoubleTime(bool onOff)
    {
		bDoubleTime=onOff;
    }
	
	
    public virtual void  SetSelectionTargets(Transform target1, Transform target2)
    {
		waitForSelectionTarget=null;
		waitForSelectionTarget2=null;
		if(target1)
			waitForSelectionTarget=target1;
		
		if(target2)
			waitForSelectionTarget2=target2;
    }
	
	// Tutorial hooks: the Tutorial master fills these in, the others need nothing here.
    public virtual void  SetTargetObject(GameObject targetObj) {}
    public virtual void  SetActiveEventSequence(EventSequence targetEvent) {}
    public virtual void  EndEvent() {}
    public virtual void  LootChest() {}
	
	
    public virtual void  GodMode(bool onOff)
    {
        bGodMode = onOff;
    }
	
    public virtual void PlayErrorSound(){
		audio.volume=PlayerPrefsScript.soundVol;
        if(gameSoundEffects.error){
			audio.PlayOneShot(gameSoundEffects.error);
		}
    }
	
    public virtual void PlaySelectionSound(){
		audio.volume=PlayerPrefsScript.soundVol;
        if(gameSoundEffects.inGameSelection){
			audio.PlayOneShot(gameSoundEffects.inGameSelection);
		}
    }
	
    public virtual void PlaySelectTargetSound(){
		audio.volume=PlayerPrefsScript.soundVol;
        if(gameSoundEffects.targetSelected){
			audio.PlayOneShot(gameSoundEffects.targetSelected);
		}
    }	
	
    public virtual void PlayEnemiesSpotted(){
		audio.volume=PlayerPrefsScript.soundVol;
        if(gameSoundEffects.enemiesSpotted){
			audio.PlayOneShot(gameSoundEffects.enemiesSpotted);
		}
    }		
	
	public virtual void PlaySound(AudioClip soundToPlay){
		audio.volume=PlayerPrefsScript.soundVol;
		audio.PlayOneShot(soundToPlay);
	}	

    public virtual Transform GetgOther()
    {
        return gOther;
    }

	public virtual Transform GetGSelection(){
		return gSelection;	
	}
	
	public virtual Transform getgCameraTarget(){
		return gCameraTarget;
	}	
	
    
	public virtual void SetQueueTimer(float time){
		gQueueTimer=time;
		NextEventFromQueue();
    }	
	
	public virtual void AmbushSmoke(GameObject[] enemyList)
	{
		PauseGame(true);
		bQueueTimer=true;
		for(int i=0; i<enemyList.Length; i++) {
			Instantiate(gSmokeParticle, enemyList[i].transform.position, Quaternion.identity);
		}
	}
	
	public virtual void AmbushSpawnEnemies(GameObject[] enemyList)
	{
        Debug.Log("AMBUSH STARTED!");
		for(int i=0; i<enemyList.Length; i++) {
			EnableEntity(enemyList[i].transform);
			cameraScript.AddHealthBar(enemyList[i].transform, true);
		}
		NextEventFromQueue();
		PauseGame(false);
		ClearSelection();
	}
	
	public virtual void StartEscort(GameObject escortObject)
	{
		if(escortObject){
			EnableEntity(escortObject.transform);
			
			cameraScript.AddHealthBar(escortObject.transform, false);
		}
		NextEventFromQueue();
		PauseGame(false);
		ClearSelection();
	}	
	
#if false // Older Teleport, left out: it loads a checkpoint with members that exist nowhere; DungeonMaster.9.cs's takes the Transform[3] that TriggerInfo sends
	public override IEnumerator Teleport(Transform[] transforms)
	{
		//transforms[0] is the transform to teleport to, [1] is the identification transform
		SetBlockInput(true);
		
		Transform tmpEntity=gEntity;
		Transform tmpID=null;
		if(transforms.Length>0)
			tmpEntity=transforms[0];
		
		if(transforms.Length>1)
			tmpID=transforms[1];
		
		
		gDungeon.LoadDungeon(gDungeon.currentCheckpoint);
		yield return new WaitForSeconds(0.1f);
		SetEntityPosition(tmpEntity);
		if(tmpID)
			SetIdentificationEntity(tmpID);
		
		gDungeon.MoveTrapObject();
		gDungeon.DestroyAllExplosions();
		CheckEnemySight(true);
		CheckFogOfWar();
		SetBlockInput(false);
		ClearSelection();
	}	
#endif
	
    public virtual void  AddEventToQueue(GameObject eventGameObject, string startEventFunction, object objectToPass)
    {
		if(eventQueueRunning){
	        eventQueueManager.Push(eventGameObject);
	        eventQueueManager.Push(startEventFunction);
	        eventQueueManager.Push(objectToPass);
		}else{
			eventQueueRunning=true;
			
			bQueueTimer=false;
			
			if(objectToPass!=null)
				eventGameObject.SendMessage(startEventFunction, objectToPass);
			else
				eventGameObject.SendMessage(startEventFunction);
		}			
    }	
	
    public virtual void AddEventToFrontOfQueue(GameObject eventGameObject, string startEventFunction, object objectToPass)
    {
		if(eventQueueRunning){
	        eventQueueManager.Unshift(objectToPass);
	        eventQueueManager.Unshift(startEventFunction);
	        eventQueueManager.Unshift(eventGameObject);
		}else{
			eventQueueRunning=true;
			
			bQueueTimer=false;
			
			if(objectToPass!=null)
				eventGameObject.SendMessage(startEventFunction, objectToPass);
			else
				eventGameObject.SendMessage(startEventFunction);
		}
    }	
	
    public virtual void NextEventFromQueue()
    {
        if(eventQueueManager.length>0)
        {
			GameObject eventGameObject;
			string startEventFunction;
			object objectToPass;
			
			eventGameObject=eventQueueManager.Shift() as GameObject;
			startEventFunction=eventQueueManager.Shift() as string;
			objectToPass=eventQueueManager.Shift();
			if(eventQueueManager.length>0)
				eventQueueRunning=true;
			else
				eventQueueRunning=false;
			
			if(objectToPass!=null)
				eventGameObject.SendMessage(startEventFunction, objectToPass);
			else
				eventGameObject.SendMessage(startEventFunction);
		}else
			eventQueueRunning=false;
    }	
	
	public virtual bool IsEventRunning(){
		return eventQueueRunning;	
	}
	
	

	
    public virtual void PlayPlayerSelectSound(PlayerInfo playerInfo){
		return;
		
    }
	
	public virtual void PlayPlayerConfirmWalkSound(PlayerInfo playerInfo){
		return;
    }
	
	public virtual void EnemiesAtStartup(GameObject[] gObjectiveList){
		Array disabledList=new Array();
		
		if(!gDungeon)
			gDungeon=(Dungeon)GetComponent(typeof(Dungeon));
		
		int d;
		if(disabledObjsToCheckAtStartup!=null){
			for(d=0; d<disabledObjsToCheckAtStartup.Length; d++){
				disabledList.Add(disabledObjsToCheckAtStartup[d]);
			}
		}
		
		for(d=0; d<gObjectiveList.Length; d++){
			Debug.Log("Pushing: "+gObjectiveList[d]+" to the EnemiesAtStartup list");
			disabledList.Add(gObjectiveList[d]);
		}
		
		disabledObjsToCheckAtStartup=(GameObject[])disabledList.ToBuiltin(typeof(GameObject));
	}
	
	
	public virtual void LoadFromDisabledList(SaveMessage saveMessage)
	{
        if(disabledObjsToCheckAtStartup==null)
			return;
		
		for(int e=0; e<disabledObjsToCheckAtStartup.Length; e++){
			disabledObjsToCheckAtStartup[e].SetActive(true);
			
			ESEnemySaver objData=(ESEnemySaver)disabledObjsToCheckAtStartup[e].GetComponent(typeof(ESEnemySaver));
			
			if(objData){
				if(!objData.EasyLoad(saveMessage)){
					disabledObjsToCheckAtStartup[e].SetActive(false);	
				}
			}else{
				disabledObjsToCheckAtStartup[e].SetActive(false);
			}
		}
	}		
	

	public IEnumerator TurnToFaceTarget(DoorInfo otherDoor)
    { 
		Vector3 L = new Vector3(otherDoor.transform.position.x, gEntity.position.y,otherDoor.transform.position.z) ;
		Vector3 toDirOther = otherDoor.transform.position - gEntity.position;
		toDirOther.y = 0;
		float angle = Vector3.Angle (gEntity.forward, toDirOther);
		if (angle >= 15) {
			iTween.LookTo (gEntity.gameObject, L, 0.5f);
			SetBlockInput (true);
			yield return new WaitForSeconds (0.5f);
		} else {
			iTween.LookTo (gEntity.gameObject, L, 0.1f);
			yield return new WaitForSeconds (0.1f);
		}
		otherDoor.OpenDoor(true);
		CheckEnemySight(true);
		CheckFogOfWar();
		SetBlockInput(false);
		ClearSelection();
		NextEventFromQueue();
    } 	
	
    public IEnumerator CheckStillAttacking()
    { 
		var bStillAttacking=false;
		
		if (gEntity) {
			EntityInfo gEntityInfo = (EntityInfo)gEntity.GetComponent (typeof(EntityInfo));
			
			if (!gEntityInfo.IsEnemy) {
				
				bStillAttacking = true;			
				for (var i=0; i <gPlayerList.length; i ++) {
					Transform enemyToShow = gPlayerList [i] as Transform;			

					EntityInfo enemyToShowInfo = (EntityInfo)enemyToShow.GetComponent (typeof(EntityInfo));			
					if (!enemyToShowInfo.HasAttacked ()) {
						bStillAttacking = false;
					}
				}
			}
		}
		
		if (bStillAttacking) {
			yield return new WaitForSeconds ((float)1);
			myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 248));
		}
    }  
	
    public IEnumerator CheckStatus3(EntityInfo entityInfo)
    {
		//DAMAGE
		Vector2 vDamage=new Vector2(0,0);
		Vector2 vIceDamage=new Vector2(0,0);
		Vector2 vPoisonDamage=new Vector2(0,0);
		bool bStunned=false;
		StatusEffect[] statusEffectList=(StatusEffect[])entityInfo.GetCurrentStatus().ToBuiltin(typeof(StatusEffect));
		Array statusArray=entityInfo.GetCurrentStatus();
		for(int i=statusEffectList.Length-1; i>=0; i--){
			Vector2 tempDamage=new Vector2(0,0);
			bool bBypassShield=false;
			switch (statusEffectList[i].statusID){
				case 19:
				case 20:
				case 21:
					bBypassShield = true;
					break;
				default:
					break;
			}
			if(statusEffectList[i].statusType==statusEffects.FIRE||
				statusEffectList[i].statusType==statusEffects.ICE||
				statusEffectList[i].statusType==statusEffects.POISON)
			{
				var minDamage=statusEffectList[i].minDamage;
				var maxDamage=statusEffectList[i].maxDamage;
				tempDamage=entityInfo.ModifyDamage(minDamage, maxDamage, false, bBypassShield, (!entityInfo.IsEnemy));	
			}
			
			if(statusEffectList[i].statusType==statusEffects.FIRE){
				vDamage.x+=tempDamage.x;
				vDamage.y+=tempDamage.y;
			}else if(statusEffectList[i].statusType==statusEffects.ICE){
				vIceDamage.x+=tempDamage.x;
				vIceDamage.y+=tempDamage.y;
			}else if(statusEffectList[i].statusType==statusEffects.POISON){
				vPoisonDamage.x+=tempDamage.x;
				vPoisonDamage.y+=tempDamage.y;
			}else if(statusEffectList[i].statusType==statusEffects.STUN){
				bStunned=true;
			}	
		}
		
		if(vDamage.x>0||vDamage.y>0)
		{
			entityInfo.AddOverheadParticle(vDamage.x.ToString(), new Color(255,177,0), true);
			myGUI.AddStatusMessage(entityInfo.stats.entityName, vDamage, statusEffects.FIRE);
			entityInfo.TakeDamage((int)vDamage.x, false);
			bYieldForStatus = true;
			yield return new WaitForSeconds(0.5f);
			while (entityInfo && entityInfo.gameObject.activeSelf && entityInfo.animation.IsPlaying("Got Hit") == true) {
				yield return new WaitForSeconds(0.5f);
			}
			bYieldForStatus = false;			
		}
		
		if((vIceDamage.x>0||vIceDamage.y>0)&&entityInfo.getHealth()>0)
		{
			entityInfo.AddOverheadParticle(vIceDamage.x.ToString(), new Color(0,0,255), true);	
			myGUI.AddStatusMessage(entityInfo.stats.entityName, vIceDamage, statusEffects.ICE);
			entityInfo.TakeDamage((int)vIceDamage.x, false);	
			bYieldForStatus = true;
			yield return new WaitForSeconds(0.5f);
			while (entityInfo && entityInfo.gameObject.activeSelf && entityInfo.animation.IsPlaying("Got Hit") == true) {
				yield return new WaitForSeconds(0.5f);
			}
			bYieldForStatus = false;		
		}
		
		if((vPoisonDamage.x>0||vPoisonDamage.y>0)&&entityInfo.getHealth()>0)
		{
			entityInfo.AddOverheadParticle(vPoisonDamage.x.ToString(), new Color(195,0,251), true);
			myGUI.AddStatusMessage(entityInfo.stats.entityName, vPoisonDamage, statusEffects.POISON);
			entityInfo.TakeDamage((int)vPoisonDamage.x, false);
			bYieldForStatus = true;
			yield return new WaitForSeconds(0.5f);
			while (entityInfo && entityInfo.gameObject.activeSelf && entityInfo.animation.IsPlaying("Got Hit") == true) {
				yield return new WaitForSeconds(0.5f);
			}			
			bYieldForStatus = false;
		}
		
		if(bStunned&&entityInfo.getHealth()>0)
		{
			entityInfo.AddOverheadParticle("Stun!", new Color(255,255,255), false);
			myGUI.AddStatusMessage(entityInfo.stats.entityName, new Vector2(0,0), statusEffects.STUN);
			entityInfo.SetStunned(true);
			bYieldForStatus = true;
			yield return new WaitForSeconds(0.5f);
			bYieldForStatus = false;		
		}
    }
}
