/*
 * Gold reward on a dungeon tile. SpawnGold adds to its amount, parents it under the tile and saves
 * the total with the DungeonMaster. Selecting it pays the gold, shows floating text, clears the
 * saved reward, and then destroys it.
 */
using UnityEngine;

#pragma warning disable
[System.Serializable]
public class DungeonReward : ObjectInfo {
public int gRewardAmount;
public  DungeonReward () {
}
public virtual void SpawnGold (TileInfo tileInfo, int amount) {
if(!gDM) {
GameObject dungeonGO = GameObject.Find("Dungeon");
gDM = dungeonGO.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
}
// Amounts add up, so spawning twice on one tile stacks the gold.
gRewardAmount = gRewardAmount + (amount);
transform.parent = tileInfo.transform;
gDM.SaveReward(tileInfo.gGridPos, gRewardAmount);
}
public override bool OnObjectSelected (bool selectTarget) {
if(!gDM) {
GameObject dungeonGO = GameObject.Find("Dungeon");
gDM = dungeonGO.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
}
// Turns the world position into grid coordinates, so x=30, z=-20 gives (2, 3).
Transform tile = gDM.getTileAtPosition(new Vector2(-transform.position.z / (10), transform.position.x / (10)));
TileInfo tileInfo = tile ? tile.GetComponent(typeof(TileInfo)) as TileInfo : null;
if(tile && tileInfo && (tileInfo.gInitiallyVisible) == true && selectTarget != false) {
gDM.myGUI.gInventory.AddGold(gRewardAmount);
string goldString = "+" + (gRewardAmount) + " Gold";
if(gDM.GetTextManager()) gDM.GetTextManager().DisplayCombatText(tile, goldString, Color.yellow, true) ;
if(tileInfo) {
tileInfo.gReward = null;
gDM.SaveReward(tileInfo.gGridPos, 0);
// Removes only the first entry that matches the tile's name.
for (int i = 0; i < gDM.sSpawnedRewards.length; i++) {
if(Equals(gDM.sSpawnedRewards[i], tileInfo.gameObject.name)) {
gDM.sSpawnedRewards.RemoveAt(i);
break;
}
}
}
gDM.statGoldAccrued = gDM.statGoldAccrued + (gRewardAmount);
AudioSource.PlayClipAtPoint(audio.clip, transform.position, PlayerPrefsScript.soundVol);
Object.DestroyImmediate(gameObject);
return true;
}
else {
// Returns false and does nothing if the tile is missing, is not initially visible, or selectTarget
// is false.
return false;
}
}
}
#pragma warning restore
