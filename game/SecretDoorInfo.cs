/*
 * Runs a secret door on a tile. Opening clears the door from its tile and enables the tile's path
 * node. Closing shows the door, puts it back on the tile and disables the node, unless an entity
 * stands there. EventOpenDoor and CloseDoor pass control back to DungeonMaster through
 * NextEventFromQueue. Each LateUpdate shows the door meshes in the upper half of the screen and
 * hides them in the lower half, and shows them all while an event runs.
 */
using UnityEngine;

[System.Serializable]
public class SecretDoorInfo : DynamicInfo
{
	private bool					gBlockingSight = false;
	
	public	AudioClip				crumbleSound;
	public bool 					bOpen = false;
	private bool					bDontPlaySound = false;
	
	private Component[ ]			doorRenderers;
	private Renderer[]				allRenderers;
		
	private TransparencyState		transparencyState;
	
	private	bool					bSetTransparency = false;

	private float					fFadeStepTime = 0.2f;
	private float					fFadeStepCounter = 1.0f;
	private bool					bMainMaterialSet = true;
	
	public virtual void Awake ()
	{
		// Both renderer arrays come from the same query under the "Door" child. One is kept as
		// Component[] and the other is typed as Renderer[].
		Transform doorMesh = (transform as Transform).Find("Door");
		Component[] rendererComms = doorMesh.GetComponentsInChildren(typeof(Renderer));
		doorRenderers = rendererComms;
		
		Component[ ] comms = doorMesh.GetComponentsInChildren(typeof(Renderer));
		allRenderers = new Renderer[ comms.Length ];
		
		int i = 0;
		foreach( Component comm in comms )
		{
			allRenderers[ i ] = comm as Renderer;
			i++;
		}
    		
		if( gDM == null )
		{
			GameObject dungeonObj = GameObject.Find("Dungeon");
			gDM = dungeonObj.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		}
		
		// A door placed already open suppresses the next crumble sound.
		if( bOpen == true )
			bDontPlaySound = true;
	}
	
	public virtual void LateUpdate()
	{
		SetTransparencyNew();
	}
	
	public virtual void Update ()
	{
	
	}
	
	public virtual void  EventOpenDoor (){
		OpenDoor();
		gDM.NextEventFromQueue();
	}

	public virtual void  OpenDoor ()
	{ 
		if( animation != null ) 
			animation.Play();
		
		Transform tempTile = GetTile();
		
		if (tempTile)
		{
			bOpen = true;
			
			TileInfo tileInfo = tempTile.GetComponent(typeof(TileInfo)) as TileInfo;
			tileInfo.setEntity( null );
			gDM.EnableNodeAtPosition( tempTile.position, true, 4, null );
			
			// With an animation, the object stays active and its collider shrinks to zero size.
			// Without one, the whole object is switched off.
			if( animation != null )
			{
				BoxCollider box = GetComponent(typeof(BoxCollider)) as BoxCollider;
				if( box )
					box.size = new Vector3( 0, 0, 0 );
			}
			else
				gameObject.SetActiveRecursively( false );
		}
	}
	
	public virtual void  CloseDoor (){
		bOpen = false;
		
		Transform tempTile = GetTile();
		Debug.Log( "CloseSecretDoor() " + tempTile );
		
		Renderer rend = null;
		for ( int i = 0; i < doorRenderers.Length; i++ ) 
		{
			rend = doorRenderers[i] as Renderer;
			// Show door when closing
			if( rend )
				rend.enabled = true;
		}
		
		if ( tempTile ) 
		{
			TileInfo tInfo = tempTile.GetComponent(typeof(TileInfo)) as TileInfo;
			
			// An entity on the tile stops the closing. The tile and node are left as they are, but
			// the event queue still advances.
			if( tInfo.getEntity() != null )
			{
				gDM.NextEventFromQueue();
				return;
			}
				
			BoxCollider gCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
			gCollider.enabled = true;
			gameObject.SetActiveRecursively(true);
			if( animation != null )
			{
				animation.Play( "Secret Door Close" );
			}

			// Restores the collider size that OpenDoor shrank to zero.
			gCollider.size = new Vector3( 10, 16, 10 );
	
			tInfo.setEntity( transform );
			gDM.EnableNodeAtPosition( tempTile.position, false, 4, null );
		}
		gDM.NextEventFromQueue();
	}
		
	/// <summary>
	/// Always refuses selection by returning false.
	/// </summary>
	public override bool  OnObjectSelected ( bool selectTarget ){
		return false;
	}

	public virtual void  DisableDoor (){
		gameObject.SetActiveRecursively( false );
		gDM.CheckFogOfWar();
		gDM.CheckEnemySight(true);
		
		gDM.CreateMoveTileCache();
	}

	public virtual void  EnableDoor (){
	}
	
	public virtual void PlayCrumblingDoorSound()
	{
		// A suppressed call only clears the flag, so just one sound is skipped.
		if( bDontPlaySound )
		{
			bDontPlaySound = false;
			return;
		}
		
		audio.volume = PlayerPrefsScript.soundVol;
		if( crumbleSound )
			audio.PlayOneShot( crumbleSound );
	}
		
	public virtual void SetTransparencyNew()
	{
		// Under fog of war, doors that weren't initially visible are left alone.
		if( !gInitiallyVisible && PlayerPrefsScript.bFogOfWar )
			return;
		
		int i;
		if( gDM.bEventRunning )
		{
			for( i = 0; i < allRenderers.Length; i++ )
			{
				allRenderers[ i ].enabled = true;
				allRenderers[ i ].gameObject.active = true;
			}
			return;
		}

		// Screen y grows upward from the bottom. On a 1080-pixel screen, a door at y 700 is shown
		// and one at y 300 is hidden.
		if( Camera.main.WorldToScreenPoint( transform.position ).y > Screen.height/2 )
		{
			for( i = 0; i < allRenderers.Length; i++ )
				allRenderers[ i ].enabled = true;
		}
		else
		{
			for( i = 0; i < allRenderers.Length; i++ )
				allRenderers[ i ].enabled = false;
		}
	}
	
	public virtual void SetTransparency()
	{
		Debug.Log( "SecretDoor SetTransparency()" );
		
		Transform tile = GetTile();
		if( tile )
		{
			TileInfo tInfo = tile.GetComponent( typeof( TileInfo ) ) as TileInfo;
			if( !tInfo.gInitiallyVisible && PlayerPrefsScript.bFogOfWar )
				return;
		}
		
		Renderer rend = null;
		for ( int i = 0; i < doorRenderers.Length; i++ ) 
		{
			rend = doorRenderers[i] as Renderer;
			if( rend )
			{
				// Door meshes are hidden while the door blocks sight. The tile's own renderer
				// follows the same rule below.
				rend.enabled = !gBlockingSight;
			}
		}
		
		if( GetTile() )
		{
			rend = GetTile().GetComponent(typeof(Renderer)) as Renderer;
			if( rend )
				rend.enabled = !gBlockingSight;
		}
	}
	
	public virtual void SetBlockingSight( object blockingSight )
	{
		// Convert.ToBoolean accepts a bool, "True"/"False" strings or numbers, where nonzero is
		// true.
		gBlockingSight = System.Convert.ToBoolean(blockingSight);
		
		bSetTransparency = true;
	}
	
	public virtual bool  GetBlockingSight (){
		return gBlockingSight;
	}
}
