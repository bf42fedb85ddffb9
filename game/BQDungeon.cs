/*
 * Runs the base dungeon setup, then turns off fog of war globally.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class BQDungeon: Dungeon
{
	public override void Awake()
	{
		base.Awake();
		PlayerPrefsScript.bFogOfWar = false;
	}
}
