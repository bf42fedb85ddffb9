/*
 * Launched trap object: it sets its audio volume from the saved sound setting, finds the
 * DungeonMaster on the object named Dungeon, and in ApplyDamage hands itself and the target the
 * trap assigned to FinalizeTrapAttack.
 */
using UnityEngine;

[System.Serializable]
public class TrapObjectInfo : ObjectInfo
{
	[HideInInspector]
	public	PlayerPrefsScript	playerPrefsScript;
	
	public	attackStats		trapAttack;
	public	Transform		targetObj;
	
	//	Awake(): Initializes Trap Object
	public virtual void Awake()
	{
		audio.volume	= PlayerPrefsScript.soundVol;
	}
	
	//	Start(): Initializes Trap Object Data
	public virtual void Start()
	{
		GameObject dungeonObj	= GameObject.Find("Dungeon");
		if(dungeonObj)	gDM			= dungeonObj.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
	}
	
	//	ApplyDamage(): Duration Is Over. Inflict damage to Enemy Transform.
	public virtual void ApplyDamage()
    {
		if(gDM) gDM.FinalizeTrapAttack(gameObject.transform, targetObj);
    }
}
