/*
 * Spawns floating combat text. Awake registers the manager with the DungeonMaster on the Dungeon
 * object and keeps this object's camera. DisplayCombatText instantiates a new uGUI text prefab on
 * each call, parents it under the manager, and hands it the target, text and colour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class OverheadTextManager : MonoBehaviour
{

	Camera gRenderCamera;
	DungeonMaster gDM;
	OverheadTextScript[] gOverheadTextPool = new OverheadTextScript[0];
	public GameObject textPrefab;
	OverheadTextUgui[] gOverheadTextUguiPool = new OverheadTextUgui[0];
	public GameObject textPrefabUgui;

	public virtual void  Awake (){
		GameObject DungeonMasterObject = GameObject.Find("Dungeon");
		if(DungeonMasterObject){
			gDM = (DungeonMaster)(DungeonMasterObject.GetComponent(typeof(DungeonMaster)));
			if(gDM)
				gDM.SetTextManager(this);
		}
		
		gRenderCamera = camera;
	}

	/// <summary>
	/// Runs after all Update calls, so the pooled OverheadTextScript entries position themselves
	/// after objects have moved; null or inactive entries are skipped.
	/// </summary>
	public virtual void  LateUpdate (){
		//Update PT Pool
		OverheadTextScript gOverheadText = null;
		for(int i=0; i < gOverheadTextPool.Length; i++) { 
			gOverheadText = gOverheadTextPool[i];
			if(gOverheadText && gOverheadText.IsActive())
				gOverheadText.UpdateText();
		}
	}

	public virtual void  DisplayCombatText ( Transform combatObject , string combatText , Color combatColor , bool bIsNumber  ){
		OverheadTextUgui gOverheadTextUgui = null;
		GameObject thisText = null;
		thisText = (GameObject)GameObject.Instantiate(textPrefabUgui);
		thisText.transform.SetParent(transform);
		gOverheadTextUgui = (OverheadTextUgui)thisText.GetComponent(typeof(OverheadTextUgui));
		gOverheadTextUgui.InitText(combatObject, combatText, combatColor, bIsNumber);
	}

}
