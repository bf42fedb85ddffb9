/*
 * Breaks under repeated damage and frees the map tiles it occupies. Its animations stay frozen
 * from Start until a hit resumes them. Each TakeDurabilityDamage call removes one point. At zero
 * it waits a second if animated, then DestroyDestructable clears every tile registered through
 * AddContainingTile, re-enables their nodes, deactivates the object and rebuilds the move tile
 * cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DestructableInfo : DynamicInfo
{
	/// <summary>
	/// With the default of 1, the first hit destroys the object.
	/// </summary>
	public int durability = 1;
	
	private List<Transform> gTileArray = new List<Transform>();
	
	public virtual void Start ()
	{
		if(animation)
		{
			foreach (AnimationState state in animation)
			{
				state.speed = 0;
			}
		}
	}
	
	public virtual void PauseAnimation()
	{
		foreach (AnimationState state in animation)
		{
			state.speed = 0;
		}
	}
			
	// Called by the object that is inflicting damage to me
	public virtual IEnumerator TakeDurabilityDamage ()
	{
		durability--;
		
		if(durability <= 0)
		{
			gDM.myGUI.AddMessage( DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, (int)MESSAGES.DESTRUCTABLE_DESTROYED));
			// check for animation by destroying
			if(animation)
			{
				foreach (AnimationState state in animation)
				{
					state.speed = 1;
				}
				// Gives the destruction animation a second to play before the object is
				// deactivated.
				yield return new WaitForSeconds(1);
			}
			
			DestroyDestructable();
		}
		else
		{
			gDM.myGUI.AddMessage( DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, (int)MESSAGES.DESTRUCTABLE_DAMAGED));
			Hashtable ht = new Hashtable();
			ht.Add("x", 1.0f);
			ht.Add("y", 1.0f);
			ht.Add("time", 1.0f);
			
			if(animation)
			{
				foreach (AnimationState state in animation)
				{
					state.speed = 1;
				}
			}
		}
	}
	
	public virtual void DestroyDestructable()
	{
		durability = 0;
		
		Transform[] tileArray = gTileArray.ToArray();
		
		Transform tile = null;
		
		// Clean up the tile information
		for(int i = 0; i < tileArray.Length; i++)
		{
			tile = tileArray[i];
			
			// Skips tiles that were destroyed after being registered.
			if(tile)
			{	
				TileInfo tileInfo = tile.GetComponent<TileInfo>();
				tileInfo.setEntity(null);
				
				gDM.EnableNodeAtPosition( tile.position, true, 5, null );
			}
		}
				
		gameObject.SetActiveRecursively(false);
		
		gDM.CreateMoveTileCache();
	}
	
	public virtual void AddContainingTile (Transform tileTransform)
	{
		if(tileTransform)
			gTileArray.Add(tileTransform);
	}
	
	public virtual bool OnObjectSelectedAtPosition(Vector3 hitPos)
	{
		// World positions map to tile coordinates at 10 units per tile: a hit at x 25, z -34 gives
		// (3, 2), since -z/10 = 3.4 rounds to 3 and x/10 = 2.5 rounds to the even 2.
		if(gDM != null)
		{
			// The order of operations can be funky, use parens to clarify
			Transform tileTransform = gDM.getTileAtPosition( new Vector2( (int)Mathf.Round(-hitPos.z / 10), (int)Mathf.Round(hitPos.x / 10) ));
		
			if(tileTransform != null)
			{
				TileInfo tileInfo = tileTransform.GetComponent<TileInfo>();
				
				Debug.Log(tileInfo + ", " + tileInfo.gInitiallyVisible);
				
				// Only tiles flagged as initially visible can be selected.
				if(tileInfo && tileInfo.gInitiallyVisible)
				{
					return gDM.SelectTile(tileTransform, transform);
				}
			}
		}
		
		return false;
	}
}
