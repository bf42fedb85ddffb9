/*
 * Holds one attack's settings as inspector fields: range, accuracy, damage bounds, area and status
 * effects, icon indices, projectile prefab and speed (default 30), impact effect and a healing
 * flag; Update and Main are empty.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AttackScript : MonoBehaviour
{
	public string attackName;
	
	public bool enabled;
	
	public int attackRangeMin;
	
	public int attackRangeMax;
	
	public int attackAccuracy;
	
	public int damageMin;
	
	public int damageMax;
	
	public AoEStats aoeStats;
	
	public StatusEffect statusEffect;
	
	public int iconIndex;
	
	public int iconBGIndex;
	
	public int projectileSpeed = 30;
	
	public GameObject projectile;
	
	public GameObject impactEffect;
	
	public bool healing;
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
