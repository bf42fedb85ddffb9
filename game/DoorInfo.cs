using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DoorInfo : DynamicInfo
{
	public int keyID;							// 0 - Unlocked, >0 - receives that numbered key
	public GameObject linkedDoor;			// This will be used to link up to lever switches and make two doors open together
	public GameObject gEventObject;
	
	private Material gMainMaterial;
	private Material gAltMaterial;
	
	public Transform gDoorTransform;
	private bool gBlockingSight;					// Whether or not the door is showing masking view
	public bool bEndLevel;
	
	public string[] animationClips;
	
	public bool bOpen = false;	// Go ahead and STATE whether the door is open
	
	public AudioClip doorSound;
	
	public bool bMarkForOpening = false;
	
	// Temp PlayerPrefs
	[HideInInspector]
	public PlayerPrefsScript playerPrefsScript;

	public virtual void Start ()
	{
		if(gDM == null)
		{
			GameObject dungeon = GameObject.Find("Dungeon");
			gDM = dungeon.GetComponent<DungeonMaster>();
		}
		
		gMainMaterial 	= gDM.gMainDoorMaterial;
		gAltMaterial 	= gDM.gAltDoorMaterial;
		
		// Initialize the Collider
		gDoorTransform = transform.Find("Door");
		//  Create an Array of the animation names
		animationClips = new string[gDoorTransform.animation.GetClipCount()];
		int index = 0;
		
		foreach(AnimationState state in gDoorTransform.animation)
		{
			animationClips[index] = state.name;
			index++;
		}
		
		if(bMarkForOpening)
			bOpen = true;
	}
	
	// To accomplish effect of walls removing when you get close
	public virtual void LateUpdate ()
	{
		if(gDM.bEventRunning)
			return;
		
		if(Camera.main.WorldToScreenPoint(transform.position).y <= Screen.height/2)
			this.gDoorTransform.renderer.sharedMaterial = gAltMaterial;
		else
			this.gDoorTransform.renderer.sharedMaterial = gMainMaterial;
	}
	
	public virtual void EventOpenDoor()
	{
		OpenDoor(true);
		gDM.NextEventFromQueue();
	}
	
	public virtual void OpenDoor()
	{
		OpenDoor(true);
	}
	
	public virtual void OpenDoor(bool playSound)
	{
		// We can disable/enable the movementGraph nodes here
		bool dontDisplayEventMessage = bOpen;
				
		List<GameObject> doors = new List<GameObject>();
		
		doors.Add(gameObject);
		if(linkedDoor)
			doors.Add(linkedDoor);
					
		// Sound
		if(playSound && doorSound)
		{
			audio.volume = PlayerPrefsScript.soundVol;
			audio.PlayOneShot(doorSound);
		}
		
		for(int i = 0; i < doors.Count; i++)
		{
			DoorInfo doorInfo = doors[i].GetComponent<DoorInfo>();
			Debug.Log("OpenDoor() - " + doorInfo);
			// Fire the event
			if(doorInfo.gEventObject && !dontDisplayEventMessage)
			{
				gDM.myGUI.BeginEvent(doorInfo.gEventObject);
				dontDisplayEventMessage = true;
			}
			
			if(doorInfo.bEndLevel)
			{
				gDM.EndLevel();
			}
			
			// play animation - 0 is open
			if(doorInfo.gDoorTransform && doorInfo.gDoorTransform.animation)
				doorInfo.gDoorTransform.animation.Play(doorInfo.animationClips[0]);
			
			// Unblock tile
			// Find the Door's container(Tile)
			Transform tile = doorInfo.GetTile();
			
			if(tile)
			{
				TileInfo tileInfo = tile.GetComponent<TileInfo>();
				
				if(!doorInfo.bOpen)
					tileInfo.setEntity(null);
				
				gDM.EnableNodeAtPosition( tile.position, true, 4, null );
				if(doorInfo.gDoorTransform && doorInfo.gDoorTransform.animation)
				{
					Debug.Log("OpenDoor() - 1 Setting DoorCollider size to 0");
					BoxCollider collider = doorInfo.GetComponent<BoxCollider>();
					collider.enabled = false;
				}
				
			}
			
			doorInfo.bOpen = true;
		}
		
	}
	
	public virtual void QuickOpen()
	{
		bMarkForOpening = true;
	}
	
	public virtual void CloseDoor()
	{
		List<GameObject> doors = new List<GameObject>();
		
		doors.Add(gameObject);
		if(linkedDoor)
			doors.Add(linkedDoor);
				
		for(int i = 0; i < doors.Count; i++)
		{
			DoorInfo doorInfo = doors[i].GetComponent<DoorInfo>();
			
			// Find the Door's container(Tile)
			Transform tile = doorInfo.GetTile();
			
			doorInfo.bOpen = false;
			
			// Play close animation
			if(doorInfo.gDoorTransform && doorInfo.gDoorTransform.animation)
				doorInfo.gDoorTransform.animation.Play(doorInfo.animationClips[1]);
			
			// Enable the door collider
			BoxCollider collider = doorInfo.GetComponent<BoxCollider>();
			collider.enabled = true;
			
			if(tile)
			{	TileInfo tileInfo = tile.GetComponent<TileInfo>();
				tileInfo.setEntity(doorInfo.transform);
				gDM.EnableNodeAtPosition( tile.position, false, 4, null );
			}
		}
		
		gDM.NextEventFromQueue();
	}
	
	public virtual void LockDoor(int theKeyID)
	{
		// Setup for the action of linked doors (I.E. switch) so that other "OpenDoor" events
		// or lever events can happen
		if(linkedDoor)
		{
			DoorInfo linkedDoorInfo = linkedDoor.GetComponent<DoorInfo>();
			linkedDoorInfo.keyID = theKeyID;
		}
		
		this.keyID = theKeyID;
		gDM.NextEventFromQueue();
	}
	
	public virtual void UnlockDoor()
	{
		this.keyID = 0;
		gDM.NextEventFromQueue();
	}
	
	public virtual void SetTransparency()
	{
		if(!gDoorTransform || !gMainMaterial || !gAltMaterial)
			return;
			
		// Swap mesh to blocking if appropriate	
		if(gBlockingSight && gDoorTransform.renderer.sharedMaterial != gAltMaterial)
		{
			gDoorTransform.renderer.sharedMaterial = gAltMaterial;
		}
		else if(gBlockingSight == false && gDoorTransform.renderer.sharedMaterial != gMainMaterial)
		{
			gDoorTransform.renderer.sharedMaterial = gMainMaterial;
		}
	}
	
	public virtual void SetBlockingSight(object blockingSight)
	{
		// For jail doors don't have this occur
		if(this.objectName != "Jail Door")
		{
			gBlockingSight = (bool)blockingSight;
			
			SetTransparency();
		}
	}
	
	public virtual bool GetBlockingSight()
	{
		return gBlockingSight;
	}
}
