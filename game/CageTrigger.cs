/*
 * Counts how many cage objectives hold an entity when one is stepped on and reports progress as a
 * (count/total) message. Once every objective is filled, it either explodes the reanimator or
 * tries to activate the LightningCage, depending on the cage phase. Awake needs a GameObject named
 * Cages that carries LightningCage.
 */
using System;
using UnityEngine;

[Serializable]
public class CageTrigger : TriggerInfo
{
    public Transform gEntity;
    private LightningCage gLightningCage;
    public CageTrigger()
    {
    }

    public override void Awake()
    {
        GameObject obj2 = GameObject.Find("Cages");
        this.gLightningCage = (LightningCage)obj2.GetComponent(typeof(LightningCage));
        base.Awake();
    }

    public override void Trigger(Transform targetObj)
    {
        EntityInfo info = (EntityInfo)(!targetObj ? null : targetObj.GetComponent(typeof(EntityInfo)));
        // Dead entities are ignored. A null target clears this trigger's occupant, and nothing
        // further happens.
        if (info && (info.getHealth() <= 0))
            return;
        this.gEntity = targetObj;
        if ((this.gObjectiveList.Length > 0) && this.gEntity)
        {
            int i = default(int);
            CageTrigger component = null;
            int num2 = default(int);
            for (i = 0; i < this.gObjectiveList.Length; i += 1)
            {
                // An objective counts as filled while its gEntity is set, and every objective must
                // carry a CageTrigger. Example: two of three filled gives a message ending in
                // (2/3).
                component = (CageTrigger)this.gObjectiveList[i].GetComponent(typeof(CageTrigger));
                if (component.gEntity != null)
                    num2 += 1;
            }
            if (num2 != this.gObjectiveList.Length)
                this.gDM.myGUI.AddMessage(((((DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x4b) + " (") + num2) + "/") + this.gObjectiveList.Length) + ")");
            else
            {
                if (this.gLinkedTriggers.Length > 0)
                {
                    // If the first linked trigger has already fired, only a message is shown and
                    // the cage is left alone.
                    component = (CageTrigger)this.gLinkedTriggers[0].GetComponent(typeof(CageTrigger));
                    if (component.bTriggered)
                    {
                        this.gDM.myGUI.AddMessage(((((DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x4c) + " (") + num2) + "/") + this.gObjectiveList.Length) + ")");
                        return;
                    }
                }
                // Phase 3 ends in ExplodeReanimator. Below 3, a successful Activate and a refused
                // one show different messages; above 3, the refusal message is always shown.
                if (this.gLightningCage.gCagePhase == 3)
                {
                    this.gLightningCage.ExplodeReanimator();
                    this.gDM.myGUI.AddMessage(((((DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 80) + " (") + num2) + "/") + this.gObjectiveList.Length) + ")");
                }
                else
                {
                    if ((this.gLightningCage.gCagePhase < 3) && this.gLightningCage.Activate())
                        this.gDM.myGUI.AddMessage(((((DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 0x51) + " (") + num2) + "/") + this.gObjectiveList.Length) + ")");
                    else
                        this.gDM.myGUI.AddMessage(((((DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 82) + " (") + num2) + "/") + this.gObjectiveList.Length) + ")");
                }
            }
        }
    }
}
