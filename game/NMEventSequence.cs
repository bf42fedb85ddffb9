/*
 * Ties a NecroIntro to an event sequence: it sets up the intro before the base event begins, and
 * on ending starts or finalizes it depending on eventRunning.
 */
using UnityEngine;

[System.Serializable]
public class NMEventSequence : EventSequence {
	public override void EndEvent() {
		// Read before base.EndEvent is called.
		if (eventRunning)
			StartCoroutine(gNecroIntro.StartNecroIntro());
		else
			StartCoroutine(gNecroIntro.FinalizeIntro());
		
		base.EndEvent();
	}

	public override void BeginEvent(GameObject eventObject) {
		gNecroIntro.SetupIntro();
		
		base.BeginEvent(eventObject);
	}
	
	/// <summary>
	/// Both overrides use this without a null check, so it must be assigned.
	/// </summary>
	public NecroIntro gNecroIntro;
}
