/*
 * Serializable settings for one level trigger. eventType decides which groups of fields matter,
 * and the general-purpose fields carry extra values for events such as traps.
 */
using UnityEngine;

[System.Serializable]
public class TriggerEvent
{
	public	TriggerTypes	eventType;
	public	GameObject[]	eventObject;							// Can be an Array || Spell Effectors, Traps
	public	GameObject		cutsceneObject;							// For PRE/POST on specific events like bossfight //  ||Traps
	
	//	TRIGGER_HALT
	public Transform		teleportLocation;						// Not Used, Will Be Useful For Later Events
	public string			notificationText;						// Not Used, Will Be Useful For Later Events
	
	//	OBJECTIVE_UPDATE (Updates The Mission Text)
	public GameObject[]		objectiveList;							// List Of Objectives To Accomplish


	//	GENERAL PURPOSE Variables
	public bool				boolean1;	// ||Traps
	public float			float1;		// ||Traps
	public int				int1;		// ||Traps

	
	//	SPAWN_ENEMY_ARMY
	public Transform[]		spawnTiles;								// Tile Spot Spawns
	
	//
	//	Constructor
	//
	public TriggerEvent()
	{
		// The arrays start with one empty slot rather than null, so element 0 exists before
		// anything is assigned in the inspector.
		eventObject		= new GameObject[1];
		objectiveList	= new GameObject[1];
		spawnTiles		= new Transform[1];
		notificationText= string.Empty;
	}
}
