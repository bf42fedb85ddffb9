/*
 * Ties a scene object to a dungeon grid cell and forwards selection and ranged-attack completion
 * to the DungeonMaster given through setDM.
 */
using UnityEngine;

[System.Serializable]
public class ObjectInfo : MonoBehaviour
{

	private const int TILE_SIZE = 10;

	[HideInInspector]
	public Vector2 gGridPos;
	[HideInInspector]
	public DungeonMaster gDM;
	[HideInInspector]
	public Dungeon gDungeon;
	[HideInInspector]
	public bool gInitiallyVisible;
	public bool gObjectiveBool;

	public virtual void  setPosition ( Vector3  objPos  ){
		// World to grid: the row is -z/10 and the column is x/10, each rounded. For example, world
		// (30, 0, -44) gives grid (4, 3).
		setPosition(new Vector2((int)Mathf.Round(- objPos.z / TILE_SIZE), (int)Mathf.Round(objPos.x / TILE_SIZE)));	
		
	}

	public virtual void  setPosition ( Vector2  gridPos  ){
		gGridPos = gridPos;
	}

	public virtual Vector2  getPosition (){
		return gGridPos;
	}

	public virtual void  setDM ( DungeonMaster DM , Dungeon Dungeon  ){
		gDM = DM;
		gDungeon = Dungeon;
	}

	public virtual DungeonMaster  getDM (){
		return gDM;
	}

	/// <summary>
	/// Delegates to the TileInfo on the object's tile when there is one; otherwise it selects the
	/// bare tile only if selectTarget is set. Returns false with no DM, no tile, or a tile without
	/// TileInfo when selectTarget is false.
	/// </summary>
	public virtual bool  OnObjectSelected ( bool selectTarget  ){
		if(gDM != null){
			Transform tileAtPosition = gDM.getTileAtPosition(gGridPos);
			if(tileAtPosition != null) {
				TileInfo tileInfo = (TileInfo)(tileAtPosition.GetComponent(typeof(TileInfo)));
				if(tileInfo){
					return tileInfo.OnObjectSelected(selectTarget);	
				}
				else if(selectTarget){
					return gDM.SelectTile(tileAtPosition, null);					
				}
			}
		}
		
		return false;
	}
	
	public virtual void  FinalizeRangedAttack ( Transform attackTarget  ){
		if(gDM)
			gDM.FinalizeAttack(attackTarget);
	}

}
