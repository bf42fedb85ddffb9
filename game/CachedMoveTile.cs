/*
 * Serializable record holding a tile GameObject, an in-use flag and a tile type.
 */
using UnityEngine;

[System.Serializable]
public class CachedMoveTile {
	public GameObject tileObject;
	public bool inUse;
	public int tileType;
}
