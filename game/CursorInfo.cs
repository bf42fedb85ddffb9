/*
 * Moves the cursor object up by a fixed wall height while it points at a wall or secret door that
 * does not block sight, and back down otherwise. SetCurrentWall stores whichever of the two
 * components the given transform carries and clears the other. It then calls Update at once, so
 * the height changes without waiting a frame. bAboveWall makes the offset apply only once per
 * change, and SetHidden toggles the renderer apart from the height logic.
 */
using UnityEngine;

[System.Serializable]
public class CursorInfo : MonoBehaviour 
{
	//Private variables
	private WallInfo gCurrentWall;
	private SecretDoorInfo gCurrentSecret;
	private bool bAboveWall;
	private float gWallHeight;
	private bool bCursorHidden;

	//Initialization
	public CursorInfo()
	{
		// Offset in world units, so a cursor at y 0 rises to y 16 while raised.
		gWallHeight = 16;
	}

	public virtual void Awake()
	{
		gameObject.layer = 19;
	}

	//Update - Raises the cursor to roof level while it is over a wall that does not block sight
	public virtual void Update()
	{
		bool IsCursorInteresting = false;

		if (gCurrentWall && !gCurrentWall.GetBlockingSight() || gCurrentSecret && !gCurrentSecret.GetBlockingSight()){
			IsCursorInteresting =  true;
		}

		if (IsCursorInteresting && !bAboveWall){ //"Invisble wall" at roof level while pointing at unblocking wall
			bAboveWall = true;
			var newPosition = transform.position;
			newPosition.y = transform.position.y + gWallHeight;
			transform.position = newPosition;
		}
		else if (!IsCursorInteresting && bAboveWall){
			bAboveWall = false;
			Vector3 newPosition = transform.position;
			newPosition.y = transform.position.y - gWallHeight;
			transform.position = newPosition;
		}
	}

	public virtual void SetCurrentWall(Transform thisWall)
	{
		if (thisWall){
			WallInfo wallInfo = thisWall.GetComponent(typeof(WallInfo)) as WallInfo;
			if (wallInfo){
				gCurrentWall = wallInfo;
				gCurrentSecret = null;
				Update(); //Raise "wall"
				return;
			}
			SecretDoorInfo secretInfo = thisWall.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			if (secretInfo){
				gCurrentWall = null;
				gCurrentSecret = secretInfo;
				Update();
				return;
			}
		}

		gCurrentWall = null;
		gCurrentSecret = null;
		Update(); // Lower "wall" if hidden
	}

	public virtual bool IsHidden()
	{
		return bCursorHidden;
	}

	public virtual void SetHidden(bool hidden)
	{
		bCursorHidden = hidden;
		if (bCursorHidden && transform.renderer.enabled)
		{
			transform.renderer.enabled = false;
		}
		else if (!bCursorHidden && !transform.renderer.enabled)
		{
			transform.renderer.enabled = true;
		}
	}

}
