/*
 * Hides a static object's renderer while it blocks the camera and shows it again when it stops.
 * The blocking flag makes repeated calls in the same state do nothing.
 */
using UnityEngine;

[System.Serializable]
public class StaticInfo : ObjectInfo
{
	public	bool				bHideWhenBlocking = true;
	private bool				gBlockingSight = false;
	public string				objectName = "Unknown";
	public int					portraitIndex;
	public bool					bAddBlocker = true;
		
	public virtual void OnDrawGizmos()
	{
		// Objects without a renderer get a faint 4x4 wire square so they can be seen in the
		// editor.
		if( !renderer )
		{
			Color gizmoColor = Color.white;
			gizmoColor.a = 0.5f;
			Gizmos.color = gizmoColor;
			
			Gizmos.DrawWireCube( transform.position, new Vector3( 4, 0.1f, 4 ) );
		}
	}
	
	public virtual void  OnUnblockingCamera (){
		if( gBlockingSight )
		{
			gBlockingSight = false;
			SetTransparency();
		}
	}
	
	public virtual bool  OnBlockingCamera (){
		// Returns true only when the object switches to blocking. With bHideWhenBlocking off, it
		// never hides.
		if( !gBlockingSight && bHideWhenBlocking )
		{
			gBlockingSight = true;
			SetTransparency();
			return true;
		}
		
		return false;
	}
	
	public virtual void SetTransparency()
	{
		// Objects that weren't initially visible are never toggled here.
		if( renderer && gInitiallyVisible )
			renderer.enabled = !gBlockingSight;
	}
}
