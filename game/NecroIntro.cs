/*
 * Stages the phylactery's rising as a scripted scene. SetupIntro sinks the phylactery underground
 * and moves the first four players next to it. StartNecroIntro is a coroutine: it waits until
 * input is free and blocks it, pans the intro camera, and turns lightning on in pairs a second
 * apart. It then plays the rise sound, shakes the camera, knocks the players back, sets off the
 * impact and raises the phylactery. It then unblocks input and starts FinalizeIntro, which puts
 * the players in their final places, selects the fourth player, and turns off the camera and the
 * lightning. Awake needs "Dungeon", "Phylactery" and the child objects Impact, Sparks, Shaft and
 * Lightning_0 to Lightning_7, and gPlayerInfoList needs at least four entries.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NecroIntro : MonoBehaviour {
	
	private ExplodeAllTheThings gImpact;
	private Transform gSparks;
	private Transform gShaft;
	private Transform[] gLightning;
	private GameObject gPhylactery;
	private DungeonMaster gDM;
	
	private EntityInfo[] gPlayerInfoList;
	
	public Camera gIntroCam;
	
	public bool bIntroDone=false;
	
	public AudioClip gRiseSound;
	
	public void Awake () {
		GameObject mGO = GameObject.Find("Dungeon");
		gDM = mGO.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		
		Transform gBurst = transform.Find("Impact");
		gImpact = gBurst.GetComponent(typeof(ExplodeAllTheThings)) as ExplodeAllTheThings;
		gSparks = transform.Find("Sparks");
		gShaft = transform.Find("Shaft");
		
		gPhylactery = GameObject.Find("Phylactery");
		
		gLightning = new Transform[8];
		for (int q=0;q<gLightning.Length;q++) gLightning[q] = transform.Find("Lightning_"+q);
	}
	
	public void SetupIntro () {
		
		gPhylactery.animation.Stop();
		gPhylactery.transform.position = new Vector3(gPhylactery.transform.position.x,-20,gPhylactery.transform.position.z);
		
		gImpact.EnableTiles();
		
		gDM.RefreshPlayerInfoList();
		EntityInfo targetInfo = null;
		targetInfo = gDM.gPlayerInfoList[0];
		
		// Each move frees the node at the old spot, moves the player, updates its stored position,
		// then blocks the node at the new spot. Freeing has to come first, while the transform
		// still holds the old position.
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		// The four players form a 2 by 2 block at x 60 to 70 and z -100 to -90, 10 units (one
		// tile) apart, all facing 180 degrees.
		targetInfo.transform.position = new Vector3(70,0,-100);
		targetInfo.transform.eulerAngles = new Vector3(0,180,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[1];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(60,0,-100);
		targetInfo.transform.eulerAngles = new Vector3(0,180,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[2];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(60,0,-90);
		targetInfo.transform.eulerAngles = new Vector3(0,180,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[3];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(70,0,-90);
		targetInfo.transform.eulerAngles = new Vector3(0,180,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
	}
	
	public IEnumerator StartNecroIntro () {
		
		while (gDM.gBlockInput) yield return new WaitForSeconds(0.1f);
		gDM.SetBlockInput(true);
		
		gIntroCam.enabled = true;
		var camPos = gIntroCam.transform.position;
		camPos.z = -125;
		
		// The 20-second move outlasts the 12 seconds of waits below, so the camera is still moving
		// when FinalizeIntro disables it.
		iTween.MoveTo(gIntroCam.gameObject,iTween.Hash("position",camPos,"time",20.0f,"easeType",iTween.EaseType.easeInOutQuad));
		Debug.Log("StartNecroIntro()");
		yield return new WaitForSeconds(1.0f);
		
		// The lightning turns on in pairs: 0 and 3, then 1 and 2, then 4 and 7, then 5 and 6, one
		// second apart.
		gSparks.gameObject.SetActiveRecursively(true);
		gLightning[0].gameObject.SetActiveRecursively(true);
		gLightning[3].gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(1.0f);
		
		gLightning[1].gameObject.SetActiveRecursively(true);
		gLightning[2].gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(1.0f);
		
		gLightning[4].gameObject.SetActiveRecursively(true);
		gLightning[7].gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(1.0f);
		
		gLightning[5].gameObject.SetActiveRecursively(true);
		gLightning[6].gameObject.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(1.0f);
		
		gShaft.gameObject.SetActiveRecursively(true);
		AudioSource.PlayClipAtPoint(gRiseSound,transform.position,PlayerPrefsScript.soundVol);
		
		yield return new WaitForSeconds(1.0f);
		
		iTween.ShakePosition(gIntroCam.gameObject,iTween.Hash("x",2.0f,"y",2.0f,"time",6.0f));
		
		// The impact point is at ground level, straight below this object.
		var hitPoint = new Vector3(transform.position.x,0,transform.position.z);
		
		var tList = gDM.gPlayerInfoList;
		for (var q=0;q<tList.Length;q++) {
			iTween.LookTo(tList[q].gameObject,hitPoint,0.5f);
			// Each player turns to the impact point, is knocked back from it, plays "Got Hit", and
			// then goes back to Idle01 once that clip ends.
			tList[q].KnockbackFrom(hitPoint,1);
			tList[q].animation.Play("Got Hit");
			tList[q].animation.PlayQueued("Idle01",QueueMode.CompleteOthers);
		}
		
		gImpact.Explode();
		
		var dstPos = gPhylactery.transform.position;
		dstPos.y = 0;
		// The phylactery rises from y -20 to 0 over 5 seconds; the 6-second wait below covers both
		// this and the camera shake.
		iTween.MoveTo(gPhylactery,iTween.Hash("position",dstPos,"time",5.0f,"easeType",iTween.EaseType.easeInQuad));
		
		yield return new WaitForSeconds(6.0f);
		
		gDM.SetBlockInput(false);
		
		StartCoroutine(FinalizeIntro());
	}
	
	public IEnumerator FinalizeIntro () {
		gPhylactery.animation.Play();
		// The height is forced to 0 in case the rising tween has not quite finished.
		gPhylactery.transform.position = new Vector3(gPhylactery.transform.position.x,0,gPhylactery.transform.position.z);
		
		gImpact.RemoveTiles();
		
		gDM.RefreshPlayerInfoList();
		EntityInfo targetInfo = null;
		targetInfo = gDM.gPlayerInfoList[0];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		// The final places are the corners of a square from x 50 to 80 and z -110 to -80. The
		// angles 315, 45, 135 and 225 turn each player toward the centre at (65, -95).
		targetInfo.transform.position = new Vector3(80,0,-110);
		targetInfo.transform.eulerAngles = new Vector3(0,315,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[1];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(50,0,-110);
		targetInfo.transform.eulerAngles = new Vector3(0,45,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[2];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(50,0,-80);
		targetInfo.transform.eulerAngles = new Vector3(0,135,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		targetInfo = gDM.gPlayerInfoList[3];
		gDM.EnableNodeAtPosition(targetInfo.transform.position,true,4,targetInfo);
		targetInfo.transform.position = new Vector3(80,0,-80);
		targetInfo.transform.eulerAngles = new Vector3(0,225,0);
		targetInfo.setPosition(targetInfo.transform.position);
		gDM.EnableNodeAtPosition(targetInfo.transform.position,false,4,targetInfo);
		
		yield return new WaitForSeconds(0.01f);
		// After a short wait, the fourth player becomes the selected entity.
		StartCoroutine(gDM.setEntity(gDM.gPlayerInfoList[3].transform,true));
		
		gIntroCam.enabled = false;
		
		for (var q=0;q<gLightning.Length;q++) gLightning[q].gameObject.SetActiveRecursively(false);
	}
	
}
