/*
 * Holds an inspector-set array of path tile GameObjects; it has no per-frame behaviour.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PathTiles : MonoBehaviour
{

	public GameObject[] PathTile;

	public virtual void  Start (){
		
	}

	public virtual void  Update (){
	
	}

}
