/*
 * Lets a level-up call queue eventToTrigger on the DungeonMaster, addressed to the GUI object's
 * "BeginEventQueued" handler, and can deactivate this object afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelMonitorScript : MonoBehaviour
{
    public bool disableAfterEvent;
    public GameObject eventToTrigger;
    protected DungeonMaster gDM;

    public virtual void Start()
    {
        GameObject gameObject = GameObject.Find("Dungeon");
        gDM = (DungeonMaster) gameObject.GetComponent(typeof(DungeonMaster));
    }

    public virtual void LevelUpAegon()
    {
        // gDM is set in Start, so this needs Start to have run first.
        gDM.AddEventToQueue(gDM.myGUI.gameObject, "BeginEventQueued", eventToTrigger);
        if (disableAfterEvent) gameObject.active = false;
    }

    public virtual void Main()
    {
    }
}
