/*
 * Overrides the ghost's turn according to the LightningCage phase. After phase 3 it acts as an
 * ordinary enemy. At phase 3 it blocks input and glides the ghost and camera to a fixed point,
 * then hands off to ACDungeon.StartReanimate. Before phase 3 it drops the cage, sets up attacks
 * between itself and gAegonPlayer, and plays Merge. BeginMerge then saves the ghost's health and
 * moves it onto the player, ending in ACDungeon.FinalizeMerge.
 */
using System;
using UnityEngine;

[Serializable]
public class GhostBehavior : EnemyBehavior
{
    private LightningCage gCage;
    private ACDungeon gACDungeon;
    private DungeonMaster gDM;
    public GhostBehavior()
    {
    }

    public override void Awake()
    {
        GameObject obj2 = GameObject.Find("Dungeon");
        this.gACDungeon = (ACDungeon)obj2.GetComponent(typeof(ACDungeon));
        this.gDM = (DungeonMaster)obj2.GetComponent(typeof(DungeonMaster));
        GameObject obj3 = GameObject.Find("Cages");
        this.gCage = (LightningCage)obj3.GetComponent(typeof(LightningCage));
        base.Awake();
    }

    public override void MakeMoveFromList(Transform[] targetList)
    {
        if (this.gCage.gCagePhase > 3)
            base.MakeMoveFromList(targetList);
        else if (this.gCage.gCagePhase == 3)
        {
            // Input is blocked here and is not released in this method.
            this.gDM.SetBlockInput(true);
            Transform target = this.gDM.getgCameraTarget();
            Vector3 vector = new Vector3(105f, 10f, -110f);
            iTween.MoveTo(this.gACDungeon.gAegonGhost, iTween.Hash(new object[] { "position", vector, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "StartReanimate", "oncompletetarget", this.gACDungeon.gameObject }));
            // The camera target moves over the same x and z at ground height (y = 0), so both
            // moves arrive together after 1 second.
            iTween.MoveTo(target.gameObject, iTween.Hash(new object[] { "position", new Vector3(vector.x, 0f, vector.z), "time", 1f, "easetype", iTween.EaseType.linear }));
        }
        else
        {
            this.gCage.Deactivate();
            // Prepared in both directions, so each side is set to attack the other.
            this.gDM.PrepareAttack(base.transform, this.gACDungeon.gAegonPlayer.transform);
            this.gDM.PrepareAttack(this.gACDungeon.gAegonPlayer.transform, base.transform);
            base.animation.Play("Merge");
        }
    }

    public virtual void BeginMerge()
    {
        Vector3 position = this.gACDungeon.gAegonPlayer.transform.position;
        Transform target = this.gDM.getgCameraTarget();
        // Stored before the move, so ACDungeon keeps the ghost's health across the merge.
        this.gACDungeon.gGhostHealth = this.gEntityInfo.getHealth();
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", position, "time", 0.8f, "easetype", iTween.EaseType.linear, "oncomplete", "FinalizeMerge", "oncompletetarget", this.gACDungeon.gameObject }));
        iTween.MoveTo(target.gameObject, iTween.Hash(new object[] { "position", position, "time", 0.8f, "easetype", iTween.EaseType.linear }));
    }
}
