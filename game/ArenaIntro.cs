using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The arena's wave intro. SetupIntro runs while ArenaMaster sets the wave up and notes where the wave's monster
// groups stand; BeginIntro, after the wave banner, shows each group with the camera and brings it back to the
// player whose turn it is.
[System.Serializable]
public class ArenaIntro : MonoBehaviour
{
	public float moveTime = 0.5f;
	public float lookTime = 1.5f;			// how long the camera stays on a group
	public float groupRadius = 30f;			// monsters this close to a group's first one belong to it
	
	public bool bIntroDone = false;
	
	private DungeonMaster gDM;
	private List<Vector3> groupPositions = new List<Vector3>();
	
	public virtual IEnumerator SetupIntro()
	{
		GameObject dungeonObject = GameObject.Find("Dungeon");
		gDM = dungeonObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		
		// the wave's monsters are spawned after this starts
		yield return null;
		
		groupPositions.Clear();
		GameObject monsters = GameObject.Find("Spawners/Monsters");
		if(!monsters)
			yield break;
		foreach(Transform monster in monsters.transform) {
			bool bInGroup = false;
			foreach(Vector3 groupPos in groupPositions)
				if(Vector3.Distance(groupPos, monster.position) < groupRadius)
					bInGroup = true;
			if(!bInGroup)
				groupPositions.Add(monster.position);
		}
	}
	
	public virtual IEnumerator BeginIntro()
	{
		if(bIntroDone || !gDM)
			yield break;
		bIntroDone = true;
		
		gDM.SetBlockInput(true);
		foreach(Vector3 groupPos in groupPositions) {
			gDM.SnapCamera(groupPos, moveTime);
			yield return new WaitForSeconds(moveTime + lookTime);
		}
		Transform entity = gDM.GetEntity();
		if(entity) {
			gDM.SnapCamera(entity.position, moveTime);
			yield return new WaitForSeconds(moveTime);
		}
		gDM.SetBlockInput(false);
	}
}
