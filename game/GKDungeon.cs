/*
 * Dungeon that turns fog of war off once its base Awake has run.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;
[Serializable]
public class GKDungeon : Dungeon {
	public override void Awake() {
		base.Awake();
		PlayerPrefsScript.bFogOfWar = false;
	}


}
