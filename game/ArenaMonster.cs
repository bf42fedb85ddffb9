/*
 * Serializable record of one arena monster: its transform, a ranged flag and a point value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ArenaMonster
{
    public Transform monster;
    public bool ranged;
    public int pointValue;
}
