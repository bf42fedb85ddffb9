/*
 * On Awake, registers this transform with the SpawnManager on the Spawners object, which later
 * reparents and enables it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SpawnHelper : MonoBehaviour
{
	public virtual void Awake()
	{
		GameObject spawnersOBJ = GameObject.Find("Spawners");
		SpawnManager spawnManager = (SpawnManager)spawnersOBJ.GetComponent(typeof(SpawnManager));
		spawnManager.AddSpawnedEntity(transform);
	}
}
