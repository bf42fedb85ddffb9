using UnityEngine;

public class ReanimatedInfo : MonoBehaviour
{
	private Reanimator gReanimator;
	
	//===================================================
	// Called first befor eplugins and scripts have been
	// fully initiallized!
	//===================================================
	public virtual void Awake()
	{
		var reanimator 			= GameObject.Find("Reanimator");
		gReanimator 			= reanimator.GetComponent(typeof(Reanimator)) as Reanimator;
	}
	//===================================================
	// Move this object back to the origin and return it
	// to the reanimator's pool
	//===================================================
	public virtual void OnDisable()
	{
		if(transform.position != new Vector3(0,0,0))
		{
			transform.position = new Vector3(0,0,0);
			//add to object pool
			gReanimator.Return(this.gameObject);
		}
	}
}
