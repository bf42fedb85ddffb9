/*
 * Chooses which of several player entities an escort moves toward. It requests a Seeker path to
 * each one in turn and keeps the best. FollowPlayer resets the state and scans index 0.
 * TestPossiblePath takes a path for the current index, compares it with the current best through
 * TestClosestTarget, and then scans the next target. After the last target, MoveToTarget selects
 * the chosen target or ends the turn. Each scan enables the target tile's grid node, and
 * TestPossiblePath disables it again.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EscortBehavior : MonoBehaviour
{
	[HideInInspector]
	public Transform		gTarget;
	
	[HideInInspector]
	public Transform		gPrevTarget;
	
	public bool				bGroupMove;
	
	public	bool			bMoved;
	
	private DungeonMaster			gDM;
	
	private bool					bHasTarget = false;
	private Transform[]				gTargetList;
	private int						nTargetIndex;
	private bool					bCurTargetBlocked = false;
	
	protected Vector3[]				gPath;
	
	public virtual void Awake()
	{
		GameObject dungeon = GameObject.Find("Dungeon");
		
		gDM = dungeon.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
	}
	
	public virtual void  FollowPlayer ( Transform[] playerList  ){
		bHasTarget = false;
		gTargetList = playerList;
		
		nTargetIndex = 0;
		gTarget = null;
		gPath = null;
		
		ScanPossiblePath();
	}
	
	public virtual void  ScanPossiblePath (){
		if( gTargetList == null || gTargetList.Length == 0 )
			return;
		
		Seeker seeker = GetComponent(typeof(Seeker)) as Seeker;
	    
	    Transform tempTarget = gTargetList[ nTargetIndex ];
	    EntityInfo eInfo = tempTarget.GetComponent(typeof(EntityInfo)) as EntityInfo;
	    Transform tempTargetTile = eInfo.GetTile();
	    	
	    Vector3		position;
	    Vector3		target;
	    	
	    // Height is set to zero so the path starts on the grid plane under the escort.
	    position = new Vector3( transform.position.x, 0, transform.position.z );
	    target = tempTargetTile.position;
	    
	    // Opens the target tile's node before the search so a path can end on it.
	    gDM.EnableNodeAtPosition( target, true, 0, null );
	    seeker.grid = 0;
	    seeker.StartPath (position,target);
	}
	
	public virtual void  TestPossiblePath ( Vector3[] testPath ,  Transform blockedTarget  ){
		// The first non-empty path becomes the current choice. An empty path leaves gTarget unset,
		// so the next target is taken on its own merits.
		if( !gTarget )
		{	
			if( testPath.Length > 0 )
			{
				bCurTargetBlocked = blockedTarget != null;
				gPath = testPath;
				gTarget = gTargetList[ nTargetIndex ];
			}
		}
		else
			TestClosestTarget( testPath, blockedTarget != null );
			
		EntityInfo eInfo = gTargetList[ nTargetIndex ].GetComponent(typeof(EntityInfo)) as EntityInfo;
   		Vector3 off = eInfo.GetTile().position;
  		gDM.EnableNodeAtPosition(off, false, 0, eInfo);
	    	
		nTargetIndex++;
		
		if( nTargetIndex >= gTargetList.Length )
		   MoveToTarget();
		else
			ScanPossiblePath();
	}
	
	public virtual void  TestClosestTarget ( Vector3[] testPath ,  bool testBlocked  ){
		Transform	testTarget;
				
		testTarget = gTargetList[ nTargetIndex ];
		
		bool	 curNotBlocked = !bCurTargetBlocked;
		bool	 testNotBlocked = !testBlocked;
		
		// An empty path counts as blocked, whatever its flag says.
		if( gPath.Length == 0 )
			curNotBlocked = false;
		if( testPath.Length == 0 )
			testNotBlocked = false;
			
		// Ranking: an unblocked path beats a blocked one, then a shorter path wins. For example, a
		// current length of 5 loses to a test length of 3.
		if( curNotBlocked && !testNotBlocked )
			return;			

		if( !curNotBlocked && testNotBlocked )
		{
			gPath = testPath;
			gTarget = testTarget;
			bCurTargetBlocked = !testNotBlocked;
			return;
		}
		
		if( testPath.Length == 0 )
			return;
		if( gPath.Length < testPath.Length )
			return;
		if( testPath.Length < gPath.Length )
		{
			gPath = testPath;
			gTarget = testTarget;
			bCurTargetBlocked = !testNotBlocked;
			return;
		}
		
		// On equal lengths the previous target is favoured: it is kept if current, or taken if
		// tested. Otherwise Random.value picks either one with even odds.
		if( gPrevTarget == gTarget )
			return;

		if( gPrevTarget == testTarget || Random.value >= 0.5f)
		{
			gPath = testPath;
			gTarget = testTarget;
			bCurTargetBlocked = !testNotBlocked;
		}
	}
	
	/// <summary>
	/// Returns typeof(void) when no target was found and the turn is ended, and null once a target
	/// is selected.
	/// </summary>
	public virtual System.Type  MoveToTarget (){
		if( !gTarget )
		{
			StartCoroutine( gDM.EndTurn() );
			return typeof(void);
		}
		else
		{
			ObjectInfo gInfo = gTarget.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
			
			bHasTarget = true;
			gPrevTarget = gTarget;
			
			gInfo.OnObjectSelected( true );
			return null;
		}
	}
	
	public virtual bool  HasTarget (){
		return bHasTarget;
	}
	
	public virtual Transform  GetCurrentTestTarget (){
		return gTargetList[ nTargetIndex ];
	}
}
