/*
 * Runs the base dungeon's Awake setup, then turns the shared fog-of-war flag off.
 */
using UnityEngine;

public class SDDungeon : Dungeon
{
	public override void Awake()
	{
		base.Awake();
		PlayerPrefsScript.bFogOfWar = false;
	}
}
