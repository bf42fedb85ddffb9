/*
 * Tracks a chest's gold, its loot and whether it has been looted. GDMLootChest queues the loot
 * event on the DungeonMaster, then the optional event sequence after it. setPosition moves the
 * chest between grid tiles: it releases the old tile's entity, claims the new tile, and adds any
 * reward on the new tile to the chest's gold.
 */
using UnityEngine;

[System.Serializable]
public class ChestInfo : DynamicInfo
{

	public int goldAmount;
	public DungeonItem[] lootInfo;
	public GameObject eventSequence;
		
	private bool bLooted;
		
	// Use this for initialization
	public virtual void Start()
	{
	}

	public virtual bool LootChest()
	{
	    // The first call marks the chest looted and returns true; every later call returns false.
	    if(!bLooted) {
	        bLooted = true;
	        return true;
	    } else
	        return false;
	}

	public virtual bool IsLooted()
	{
	    return bLooted;
	}

	public virtual void GDMLootChest()
	{
	    gDM.AddEventToQueue(gDM.gameObject, "LootChest", this);
	    if( eventSequence) {
	    	gDM.AddEventToQueue(gDM.gameObject, "BeginEventQueued", eventSequence);
	    }
	}

	public virtual void PlayOpenSound()
	{
	    audio.volume = PlayerPrefsScript.soundVol;
	    audio.Play();
	}

	public override void setPosition( Vector2 gridPos)
	{
	    Transform tileTrans = null;
	    TileInfo dInfo = null;
	    if(gDM) {
			  // This still reads the old gGridPos, which is overwritten only below.
			  tileTrans = gDM.getTileAtPosition(gGridPos);		
			  if(tileTrans) {
				  gTile = null;
				  dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
				  dInfo.setEntity(null);
			  }			
		}
	
	    gGridPos = gridPos;
		
	    if(gDM) {
			  tileTrans = gDM.getTileAtPosition(gGridPos);		
			  if(tileTrans) {
				  gTile = tileTrans;
				  dInfo = tileTrans.GetComponent(typeof(TileInfo)) as TileInfo;
				  dInfo.setEntity(GetComponent(typeof(Transform)) as Transform);
	
				Debug.Log("Chest " + gameObject.name + " is being set to: " + tileTrans);
	
				// For example, 10 gold plus a tile reward of 5 gives 15, and then the reward
				// object is destroyed.
				if(dInfo.gReward) {
					goldAmount += dInfo.gReward.gRewardAmount;
	                DestroyImmediate(dInfo.gReward.gameObject);
	                gDM.SaveReward(dInfo.gGridPos, 0);
	            }
			}
		}
	}


}
