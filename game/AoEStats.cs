using UnityEngine;



[System.Serializable]

public class AoEStats {

 public int attackArea;//Range of the AoE

 public int attackWidth;//Size of horizontal area

 public int aoeSuccessChance; //Chance an entity in range will be hit

 public int aoeDamageModifier; //Damage debuff for being hit by aoe instead of direct attack

 public GameObject aoeIndicatorTile; //Tile displaying how far the AoE reaches

 public bool aoeAppliesStatus;

}
