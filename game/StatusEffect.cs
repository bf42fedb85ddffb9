/*
 * Serializable status effect data; the second constructor copies an effect, raising both damage
 * bounds by bonus.
 */
using UnityEngine;



[System.Serializable]

public class StatusEffect {



 public int statusID;

 public statusEffects statusType;

 public int hitChance;

 public int minDamage;

 public int maxDamage;

 public int turnDuration;



 public StatusEffect()
 {

 }



 public StatusEffect(StatusEffect baseEffect, int bonus)
 {

  statusID = baseEffect.statusID;

  statusType = baseEffect.statusType;

  hitChance = baseEffect.hitChance;

  // Base damage 2 to 4 plus bonus 3 gives 5 to 7.
  minDamage = baseEffect.minDamage  + bonus;

  maxDamage = baseEffect.maxDamage  + bonus;

  turnDuration = baseEffect.turnDuration;

 }



}
