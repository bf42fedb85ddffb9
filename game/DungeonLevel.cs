/*
 * Serializable per-level data: XP threshold, stat bonuses and an optional ability unlock index.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DungeonLevel
{
	public int xpRequired;
	public int addStrength;
	public int addDefense;
	public int addHP;
	public bool unlocksAbility;
	public int abilityIndex;
}
