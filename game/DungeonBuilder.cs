/*
 * A Unity component that only stores inspector-editable dungeon settings and two GameObject
 * references; it has no methods.
 */
using UnityEngine;

[System.Serializable]
public class DungeonBuilder : MonoBehaviour {
	public string gLevelID;
	public int gSaveIndex;
	public int gDungeonWidth;
	public int gDungeonHeight;
	
	public GameObject gDungeonPrefab;
	public GameObject gOrphan;
}
