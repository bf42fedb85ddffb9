/*
 * Keeps a grid object's tile registration in step with its grid position. setPosition takes the
 * object off its old tile's entity slot, stores the new grid position, then registers it on the
 * new tile. The tile found there is cached for SetTile and GetTile, and selection goes through the
 * tile at the stored position.
 */
using UnityEngine;

[System.Serializable]
public class DynamicInfo : ObjectInfo
{
	public string objectName = "Name";
	public int objectNameID = -1;
	public int portraitIndex = 0;
	public bool showThroughStatic = false;
	protected Transform gTile;
	
	public override void setPosition(Vector3 objPos)
	{
		// World x and negated z are divided by 10 and rounded, so world (17, 0, -34) maps to grid
		// (3, 2).
		setPosition(new Vector2(Mathf.Round(-objPos.z / 10), Mathf.Round(objPos.x / 10)));
	}
	
	public override void setPosition(Vector2 gridPos)
	{
		Transform gridTile = null;
		TileInfo tileInfo = null;
		DoorInfo doorInfo = GetComponent(typeof(DoorInfo)) as DoorInfo;
		TrapInfo trapInfo = GetComponent(typeof(TrapInfo)) as TrapInfo;
		
		// A repeated position is ignored, except during the initial setup, which always proceeds.
		if(gridPos == gGridPos && !gDM.bInitialSetup)
		{
			Debug.LogWarning("gridPos is the same as recorded gGridPos - aborting setPosition!");
			return;
		}
		
		// remove entity from current position
		if(gDM)
		{
			gridTile = gDM.getTileAtPosition(gGridPos);
			if(gridTile)
			{
				gTile = null;
				tileInfo = gridTile.GetComponent(typeof(TileInfo)) as TileInfo;
				if(tileInfo && tileInfo.gEntity && tileInfo.gEntity == transform)
				{
					// An open door leaves the tile's entity slot as it is.
					if(!doorInfo || !doorInfo.bOpen)
						tileInfo.setEntity(null);
				}
			}
		}
		
		gGridPos = gridPos;
		bool bActive = true;
		
		//do not put entity on tile unless active
		EntityInfo entityInfo = GetComponent(typeof(EntityInfo)) as EntityInfo;
		// An entity with zero or less health gets its position stored but is not placed on a tile.
		if(entityInfo && entityInfo.getHealth() <= 0)
			bActive = false;
		
		// get new position
		if(gDM)
		{
			if(bActive)
			{
				gridTile = gDM.getTileAtPosition(gGridPos);
				
				if(gridTile)
				{
					gTile = gridTile;
					tileInfo = gridTile.GetComponent(typeof(TileInfo)) as TileInfo;
					// Open doors and traps still cache gTile, but never claim the tile's entity
					// slot.
					if(!doorInfo || !doorInfo.bOpen)
						if(!trapInfo)
							tileInfo.setEntity(transform);
				}
			}
		}
	}
	
	public virtual void SetTile(Transform thisTile)
	{
		gTile = thisTile;
	}
	
	public virtual Transform GetTile()
	{
		return gTile;
	}
	
	public override bool OnObjectSelected(bool selectTarget)
	{
		if(gDM != null)
		{
			Transform tileTransform = gDM.getTileAtPosition(gGridPos);
			if(tileTransform != null)
			{
				TileInfo tileInfo = tileTransform.GetComponent(typeof(TileInfo)) as TileInfo;
				// Only tiles marked initially visible can be selected, and only when selectTarget
				// is true; every other path returns false.
				if(tileInfo && tileInfo.gInitiallyVisible)
				{
					if(selectTarget)
						return gDM.SelectTile(tileTransform, transform);
				}
			}
		}
		
		return false;
	}
}
