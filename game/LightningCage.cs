/*
 * Runs a staged cage puzzle indexed by gCagePhase, which starts at 0 and selects one Cage entry,
 * one cage object and one water trigger. Only the current phase's triggers and highlights are
 * shown. Activate locks the cage when its outside tiles are empty and a possessed entity stands
 * inside, and it marks the outside path nodes unusable; Deactivate undoes that. AdvancePhase and
 * ExplodeReanimator consume the phase's pyramids and move on, so every array needs an entry for
 * each phase reached.
 */
using System;
using UnityEngine;

[Serializable]
public class LightningCage : MonoBehaviour
{
    /// <summary>
    /// Index into gTileList, gCageList and gRaiseWater; CageTrigger, GhostBehavior and GhostInfo
    /// compare it with 3 to choose their behaviour.
    /// </summary>
    public int gCagePhase;
    public GameObject[] gCageList;
    public Cage[] gTileList;
    public TriggerInfo[] gRaiseWater;
    public bool bCageActive;
    private DungeonMaster gDM;
    public LightningCage()
    {
    }

    public virtual void Awake()
    {
        GameObject obj2 = GameObject.Find("Dungeon");
        this.gDM = (DungeonMaster)obj2.GetComponent(typeof(DungeonMaster));
        this.gCagePhase = 0;
    }

    public virtual void Start()
    {
        this.SetTileHighlights();
        // A cage marked active in the scene is enabled at start for phase 0.
        if (this.bCageActive)
            this.EnableCage();
    }

    public virtual void AdvancePhase()
    {
        for (int i = 0; i < this.gTileList[this.gCagePhase].pyramidList.Length; i += 1)
            this.gTileList[this.gCagePhase].pyramidList[i].Consume();
        // Only AdvancePhase raises water; ExplodeReanimator skips this step.
        this.gRaiseWater[this.gCagePhase].Trigger(null, true);
        this.gCagePhase += 1;
        this.SetTileHighlights();
    }

    public virtual void ExplodeReanimator()
    {
        for (int i = 0; i < this.gTileList[this.gCagePhase].pyramidList.Length; i += 1)
            this.gTileList[this.gCagePhase].pyramidList[i].Consume();
        this.gCagePhase += 1;
        this.SetTileHighlights();
    }

    /// <summary>
    /// The loop stops before the last Cage entry, so that entry is never switched on or off.
    /// Example: with four entries at phase 1, entries 0 and 2 are hidden, entry 1 is shown and
    /// entry 3 is untouched; at phase 3 or beyond, entries 0 to 2 are all hidden.
    /// </summary>
    public virtual void SetTileHighlights()
    {
        int i = default(int);
        int j = default(int);
        for (i = 0; i < (this.gTileList.Length - 1); i += 1)
        {
            if (i != this.gCagePhase)
            {
                for (j = 0; j < this.gTileList[i].triggerList.Length; j += 1)
                    this.gTileList[i].triggerList[j].gameObject.SetActiveRecursively(false);
                for (j = 0; j < this.gTileList[i].highlightList.Length; j += 1)
                    this.gTileList[i].highlightList[j].SetActiveRecursively(false);
            }
            else
            {
                for (j = 0; j < this.gTileList[i].triggerList.Length; j += 1)
                    this.gTileList[i].triggerList[j].gameObject.SetActiveRecursively(true);
                for (j = 0; j < this.gTileList[i].highlightList.Length; j += 1)
                    this.gTileList[i].highlightList[j].SetActiveRecursively(true);
            }
        }
    }

    public virtual bool Activate()
    {
        TileInfo component = null;
        bool flag = false;
        Transform transform = null;
        PossessedInfo info2 = null;
        int i = default(int);
        if (!this.bCageActive)
        {
            // Any object on an outside tile blocks activation.
            for (i = 0; i < this.gTileList[this.gCagePhase].externalList.Length; i += 1)
            {
                component = (TileInfo)this.gTileList[this.gCagePhase].externalList[i].GetComponent(typeof(TileInfo));
                if (component)
                {
                    transform = component.GetTileObject();
                    if (transform)
                        flag = true;
                }
            }
            if (!flag)
            {
                // With the outside clear, the cage now needs an active possessed entity on an
                // inside tile; finding one clears the flag and ends the search.
                flag = true;
                for (i = 0; i < this.gTileList[this.gCagePhase].internalList.Length; i += 1)
                {
                    component = (TileInfo)this.gTileList[this.gCagePhase].internalList[i].GetComponent(typeof(TileInfo));
                    if (component)
                    {
                        transform = component.GetTileObject();
                        if (transform)
                        {
                            info2 = (PossessedInfo)transform.GetComponent(typeof(PossessedInfo));
                            if (info2 && info2.gameObject.active)
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // A cage that is already active returns false without changes.
        if (!flag && !this.bCageActive)
        {
            this.EnableCage();
            return true;
        }
        return false;
    }

    public virtual void EnableCage()
    {
        this.gCageList[this.gCagePhase].SetActiveRecursively(true);
        this.bCageActive = true;
        for (int i = 0; i < this.gTileList[this.gCagePhase].externalList.Length; i += 1)
            this.gDM.EnableNodeAtPosition(this.gTileList[this.gCagePhase].externalList[i].position, false, 4, null);
    }

    public virtual void Deactivate()
    {
        // Does nothing when the cage is not active, so a second call changes nothing.
        if (this.bCageActive)
        {
            this.gCageList[this.gCagePhase].SetActiveRecursively(false);
            this.bCageActive = false;
            for (int i = 0; i < this.gTileList[this.gCagePhase].externalList.Length; i += 1)
                this.gDM.EnableNodeAtPosition(this.gTileList[this.gCagePhase].externalList[i].position, true, 4, null);
        }
    }

    /// <summary>
    /// Returns the first outside tile of the current phase, in list order, that shares startPos.x
    /// and lies at a greater z, or startPos if none does. The x match uses exact float equality.
    /// </summary>
    public virtual Vector3 GetTrapPoint(Vector3 startPos)
    {
        int i = default(int);
        for (i = 0; i < this.gTileList[this.gCagePhase].externalList.Length; i += 1)
        {
            Vector3 position;
            if (this.gTileList[this.gCagePhase].externalList[i].position.x == startPos.x)
            {
                position = this.gTileList[this.gCagePhase].externalList[i].position;
                if (position.z <= startPos.z)
                    continue;
                return this.gTileList[this.gCagePhase].externalList[i].position;
            }
        }
        return startPos;
    }
    /// <summary>
    /// One phase's tile groups: triggers and highlights shown while the phase is current, outside
    /// and inside tiles checked by Activate, and pyramids consumed when the phase is left.
    /// </summary>
    [Serializable]
    public class Cage
    {
        public CageTrigger[] triggerList;
        public Transform[] externalList;
        public Transform[] internalList;
        public GameObject[] highlightList;
        public PyramidInfo[] pyramidList;
        public Cage()
        {
        }
    }
}
