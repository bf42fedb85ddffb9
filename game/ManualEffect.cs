using UnityEngine;
using System.Collections;

// An attack effect that sits in the scene and is switched on by the attack (ActivateManualEffect) instead of
// being spawned: it shows for effectTime, then hides again.
[System.Serializable]
public class ManualEffect : MonoBehaviour
{
	public float effectTime = 1.0f;
	
	public virtual IEnumerator Activate()
	{
		gameObject.SetActive(true);
		yield return new WaitForSeconds(effectTime);
		gameObject.SetActive(false);
	}
}
