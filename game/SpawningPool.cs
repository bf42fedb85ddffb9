/*
 * Serializable pair of two-slot arrays holding source door and target tile transforms.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;
[Serializable]
public class SpawningPool {
	public	Transform[] sourceDoor;
	public	Transform[] targetTile;
	
	public	SpawningPool() {
		sourceDoor = new Transform[2];
		targetTile = new Transform[2];
	}
}
