/*
 * Keeps damage from killing the ghost: health never stays below 1, and a lethal hit at cage phase
 * 3 or later starts the TheEnd event instead, queuing a one-second timer and then EndLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class GhostInfo : EntityInfo
{
    private ACDungeon gACDungeon;
    private LightningCage gCage;
    public Transform gPossessTransform;
    public GhostInfo()
    {
    }

    public override void Awake()
    {
        GameObject obj2 = GameObject.Find("Dungeon");
        this.gACDungeon = (ACDungeon)obj2.GetComponent(typeof(ACDungeon));
        GameObject obj3 = GameObject.Find("Cages");
        this.gCage = (LightningCage)obj3.GetComponent(typeof(LightningCage));
        base.Awake();
    }

    public override void TakeDamage(int damage, bool playImpact)
    {
        // An entity already at zero or below ignores further damage.
        if (this.curHealth <= 0)
            return;
        this.curHealth -= damage;
        if (this.curHealth <= 0)
        {
            // Example: 5 health and 8 damage gives -3, which is reset to 1.
            this.curHealth = 1;
            if (this.gCage.gCagePhase >= 3)
            {
                GameObject obj2 = GameObject.Find("TheEnd");
                this.gDM.myGUI.BeginEvent(obj2);
                float seconds = 1f;
                this.gDM.AddEventToQueue(this.gDM.gameObject, "SetQueueTimer", seconds);
                this.gDM.AddEventToQueue(this.gDM.gameObject, "EndLevel", null);
            }
        }
        base.UpdateHealthBar();
        if (damage > 0)
        {
            base.animation.CrossFade("Got Hit");
            base.animation.PlayQueued("Idle01", QueueMode.CompleteOthers);
            if (this.bGotHitEmitter && playImpact)
            {
                for (int i = 0; i < this.gGotHitEmitters.Length; i += 1)
                    this.gGotHitEmitters[i].Emit();
            }
        }
        // Negative damage heals, and the result is capped at the maximum: 95 of 100 with damage
        // -10 ends at 100.
        if (this.curHealth > this.getHealthMax())
            this.curHealth = this.getHealthMax();
    }
}
