/*
 * Deactivates this object's parent and its children, and does nothing when there is no parent.
 */
using UnityEngine;

[System.Serializable]
public class DoorAnimScript : MonoBehaviour
{
	public virtual void DisableDoor ()
	{
		Transform parent = transform.parent;
		
		if(parent)
			parent.gameObject.SetActiveRecursively(false);
	}
}
