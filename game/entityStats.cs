/*
 * Serializable base stats for an entity; the constructor sets defaults for name, ID, portrait,
 * health and movement, leaving the rest zero or false.
 */
using UnityEngine;



[System.Serializable]

public class entityStats{



 public string entityName;

 public int entityNameID;

 public int portraitIndex;

 public int healthMax;

 public int movement;

 public int strength;

 public int defense;

 public bool magicUser;



    public entityStats()

    {

        entityName = "Unknown";

        entityNameID = -1;

        portraitIndex = 29;

        healthMax = 10;

        movement = 5;

    }



}
