/*
 * Moves a projectile each frame toward a destination flattened to its own height, then passes the
 * target to the parent's ObjectInfo to finish the ranged attack. Call SetDestination first; after
 * arrival Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileBehavior : MonoBehaviour {
	private Vector3 gDestination;
	private int nSpeed;
	private bool bReached;
	private Transform gTarget;

	public virtual void  SetDestination ( Vector3 destination ,   int speed ,   Transform thisTarget  ){
		gDestination=new Vector3(destination.x,transform.position.y,destination.z);
		
		gTarget = thisTarget;
		nSpeed=speed;
		bReached=false;
	}
// Function to check if we've reached our destination yet.
	// Most likely for calling from the calling game object
	public virtual bool  DestinationReached ( ){
		return bReached;
	}
	public virtual void  Update ( ){
		if (!bReached) {			
			Vector3 newPos = Vector3.MoveTowards(transform.position,gDestination,Time.deltaTime *nSpeed);
			transform.position = newPos;						
			// Zero or negative speed would never move, so it snaps to the destination at once.
			if (newPos == gDestination || nSpeed <= 0) {
				transform.position = gDestination;		
				bReached =true;
				//Get the tower holding the arrow
				ObjectInfo objInfo = transform.parent.GetComponent(typeof(ObjectInfo)) as ObjectInfo;			
				objInfo.FinalizeRangedAttack(gTarget);
			}
		}
	}
	
}
