/*
 * Damage handling for an entity that cannot drop below 1 HP. Once its health is 0 or less, further
 * calls change nothing.
 */
using System;
using UnityEngine;
[System.Serializable]

public class ConsortInfo : EntityInfo
{
	public ConsortInfo()
	{
	}
	
	public override void TakeDamage (int damage, bool playImpact)
	{
		if (curHealth <= 0) 
		{ 
			return;
		}

		
		curHealth -= damage;
		if (curHealth <= 0) 
		{
			//keep at least one HP for consort!
			curHealth = 1;
			gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 83) );
		}
		UpdateHealthBar();		
		if (damage > 0) 
		{
			animation.CrossFade("Got Hit");
			animation.PlayQueued("Idle01");
			if (bGotHitEmitter) 
			{
				if (playImpact)
				{
					for (int i = 0; i < gGotHitEmitters.Length; i++) gGotHitEmitters[i].Emit();
				}
			}
		}
		// Negative damage heals, capped at getHealthMax.
		if (curHealth > getHealthMax()) 
		{
			curHealth = getHealthMax();
		}
	}
	
}
