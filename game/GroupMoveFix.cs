/*
 * Whenever this component is disabled, turns group movement back on in the DungeonMaster found on
 * the "Dungeon" object during Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class GroupMoveFix : MonoBehaviour
{
    private DungeonMaster gDM;

    public virtual void Awake()
    {
        GameObject gameObject = GameObject.Find("Dungeon");
        gDM = (DungeonMaster) gameObject.GetComponent(typeof(DungeonMaster));
    }

    public virtual void OnDisable()
    {
        gDM.allowGroupMove = true;
    }
}
