using UnityEngine;

[System.Serializable]
public class DisableObject : MonoBehaviour
{
	public virtual void DisableSelf(string stateName)
	{
		// called via events with a "# arg", typically for animations finishing
		Animator animatorComp = gameObject.GetComponent<Animator>();
		
		Debug.Log("Deactivating " + animatorComp.speed + ", " + animatorComp.GetInteger(stateName));
		
		// Check and see if we have the animation state to disable ourself
		if(animatorComp.GetInteger(stateName) <= 0)
			gameObject.SetActive(false);
	}
}
