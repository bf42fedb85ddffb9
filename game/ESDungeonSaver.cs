using UnityEngine;

/// <summary>
/// This example show you how you can save a dungeon that evolves a little after the first visit (creatures killed, tiles destroyed etc...).
/// </summary>

[System.Serializable]
public class ESDungeonSaver : ESComponent {

	public string objectName;
	public DungeonMaster gDM;
	public ACDungeon gACD;

	// The Awake function is called before the Start function
	public override void Awake () {

		// We tell the ESMasterObject about this dungeon if it's there
		GameObject t_MOControl = GameObject.Find("EasySave Master Object");
		if (t_MOControl != null) {
			ESMasterObject MOControl = t_MOControl.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			MOControl.dungeonObject = this.gameObject;
		}

		InitInfos();
	}

	// Get all informations on the dungeon
	public override void InitInfos(){
		objectName = this.gameObject.name;
		gDM = this.gameObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		gACD = this.gameObject.GetComponent(typeof(ACDungeon)) as ACDungeon;
	}
	
	// When we save
	// EasySave is the good Function to Save Data - If the tag don't exist, he will create it!
	public override void EasySave (SaveMessage saveMessage) {
		string path;
		if(saveMessage.iIndex == 0) // Quick save
			path = "DTSQ_" + saveMessage.iLevelNum + ".txt";
		else if(saveMessage.iIndex == 1) //Auto save
			path = "AutoEasySave.txt";
		else // Manual save
			path = "UserEasySave.txt";

		// ALL THIS PART IF FOR SAVE INFORMATIONS FROM THE DUNGEON!
		InitInfos();

		// The visited places of the minimap are saved if there is visited places
		if(gDM.gFogVisibilitySave != null)
			ES2.Save(gDM.gFogVisibilitySave, path + "?tag=" + "Dungeon" + objectName + "gFogVisibilitySave");
		//And dungeon water level
		if(gDM.gWaterLevelSave != null)
			ES2.Save(gDM.gWaterLevelSave, path + "?tag=" + "Dungeon" + objectName + "gWaterLevelSave");
		//Save reward map too
		ES2.Save(gDM.gRewardSave, path + "?tag=" + "Dungeon" + objectName + "gRewardSave");
		//Save main stats
		ES2.Save(gDM.statDamageDealt, path + "?tag=" + "Dungeon" + objectName + "statDamageDealt");
		ES2.Save(gDM.statDamageTaken, path + "?tag=" + "Dungeon" + objectName + "statDamageTaken");
		ES2.Save(gDM.statDamageHealed, path + "?tag=" + "Dungeon" + objectName + "statDamageHealed");
		ES2.Save(gDM.statXPEarned, path + "?tag=" + "Dungeon" + objectName + "statXPEarned");
		ES2.Save(gDM.statSecretsFound, path + "?tag=" + "Dungeon" + objectName + "statSecretsFound");
		ES2.Save(gDM.statGoldAccrued, path + "?tag=" + "Dungeon" + objectName + "statGoldAccrued");
		//Who is currently in the group?
		ES2.Save(gDM.allowGroupMove, path + "?tag=" + "Dungeon" + objectName + "allowGroupMove");
		
		//ALL THIS PART IF FOR SAVE INFORMATIONS FROM THE ACDUNGEON!
		if(gACD){
			//Who's here, where, and what kind of state are they in?
			GhostInfo gGhostInfo = gACD.gAegonGhost.GetComponent(typeof(GhostInfo)) as GhostInfo;
			Debug.Log ("Saving AC Dungeon Stuff..." + gACD.gAegonGhost + ", " + gGhostInfo.gPossessTransform);
			ES2.Save(gACD.gGhostHealth, path + "?tag=" + "ACDungeon" + objectName + "gGhostHealth");
			if(gGhostInfo.gPossessTransform){
				ES2.Save(new Vector2(UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Round(-gGhostInfo.gPossessTransform.position.z/10)), UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Round(gGhostInfo.gPossessTransform.position.x/10))), path + "?tag=" + "ACDungeon" + objectName + "gGhostPossessedTile");

			}
		}
	}
	
	// When we load
		// EasyLoad is the good function to Load Data
	public override void EasyLoad (SaveMessage saveMessage) {
		InitInfos();
		// When the dungeon is reloaded
		string path;
		if(saveMessage.iIndex == 0) // Quick save
			path = "DTSQ_" + saveMessage.iLevelNum + ".txt";
		else if(saveMessage.iIndex == 1) // Auto save
			path = "AutoEasySave.txt";
		else // Manual save
			path = "UserEasySave.txt";
		Debug.Log ("Loading Dungeon Stuff...");
		//The fog visibility map that shows what parts of the map we've seen (load).
		if(ES2.Exists(path + "?tag=" + "Dungeon" + objectName + "gFogVisibilitySave"))
			gDM.gFogVisibilitySave = ES2.LoadArray<bool>(path + "?tag=" + "Dungeon" + objectName + "gFogVisibilitySave");
		//Water level. Might be different.
		if(ES2.Exists(path + "?tag=" + "Dungeon" + objectName + "gWaterLevelSave"))
			gDM.gWaterLevelSave = ES2.LoadArray<bool>(path + "?tag=" + "Dungeon" + objectName + "gWaterLevelSave");
		//Load reward map too
		gDM.gRewardSave = ES2.LoadArray<int>(path + "?tag=" + "Dungeon" + objectName + "gRewardSave");
		//Load main stats
		gDM.statDamageDealt = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statDamageDealt");
		gDM.statDamageTaken = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statDamageTaken");
		gDM.statDamageHealed = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statDamageHealed");
		gDM.statXPEarned = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statXPEarned");
		gDM.statSecretsFound = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statSecretsFound");
		gDM.statGoldAccrued = ES2.Load<int>(path + "?tag=" + "Dungeon" + objectName + "statGoldAccrued");
		//Is the group or the ghost active?
		gDM.allowGroupMove = ES2.Load<bool>(path + "?tag=" + "Dungeon" + objectName + "allowGroupMove");
		
		//ALL THIS PART IF FOR LOAD INFORMATIONS FROM THE ACDUNGEON!
		if(gACD){
			Debug.Log ("Loading AC Dungeon Stuff...");
			//How much health does Aegon have?
			if(ES2.Exists(path + "?tag=" + "ACDungeon" + objectName + "gGhostHealth"))
				gACD.gGhostHealth = ES2.Load<int>(path + "?tag=" + "ACDungeon" + objectName + "gGhostHealth");
			//Is Aegon possessing some creature?
			if(ES2.Exists(path + "?tag=" + "ACDungeon" + objectName + "gGhostPossessedTile")){
				Vector2 t_tileInfo = ES2.Load<Vector2>(path + "?tag=" + "ACDungeon" + objectName + "gGhostPossessedTile");
				TileInfo tempTileInfo = gDM.GetTileInfoAtPosition(t_tileInfo);
				Transform tempEntity = tempTileInfo.getEntity();
				Debug.Log ("Loading possessed stuff: " + tempTileInfo + ", " + tempEntity);
				gACD.gGhostPossessedTile = tempTileInfo;
			}
		}
	}
	
	public override void Main () {
	
	}
}
