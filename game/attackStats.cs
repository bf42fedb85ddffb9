using UnityEngine;



[System.Serializable]

public class attackStats {



 public string attackName;//Basic, Rapid Punch, Knockback

 public string attackTypeDescription;//Offensive, Defensive, Healing

 public string attackDescription;

 public int attackNameID;

 public int attackTypeDescriptionID;

 public int attackDescriptionID;



 [HideInInspector]

 public bool enabled; //Is this attack available to use?

 public int attackChance;//Chance to even be able to use this attack

 public int attackRangeMin;//Minimum attack range

 public int attackRangeMax;//Maximum attack range

 public int attackAccuracy;

 public int damageMin;

 public int damageMax;



 public AoEStats aoeStats;

 public StatusEffect statusEffect;



 public int iconIndex;//Location in the icon array of the attacks

 public GameObject projectile;//Missile shot at target

 public GameObject impactEffect;//Effect showed on impact of missile

 public int projectileSpeed;

 public Color attackColor;//Color of highlight on tiles displaying the range

 public AnimationClip attackAnim;//Animation playing when the attack is started



 public bool healing;

 public bool shakeCam;

 public GameObject activateEffect; //Effect played before the projectile is fired

 public AttackShapes attackShape; //Determines the shape of the attack

 public bool meleeBlast;//If true blast away from attack point, if false the blast goes back to the entity



 public GameObject trailRenderer;



 public attackStats()
 {
  projectileSpeed = 30;
  attackColor = Color.white;
 }

}
