/*
 * Static object with a one-time used state. Start replays Consume when bUsed is already set, so a
 * used object loads spent; otherwise it hides the "Short" child. Consume explodes the "Impact"
 * child, hides "Fire02" and "Glow01", shows "Short" and disables the box collider.
 */
using System;
using UnityEngine;

[Serializable]
public class PyramidInfo : StaticInfo
{
	public bool bUsed;

	public PyramidInfo()
	{
		
	}

	public virtual void Start()
	{
		if (this.bUsed)
		{
			this.Consume();
		}
		else
		{
			Transform transform = base.transform.Find("Short");
			transform.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void Consume()
	{
		this.bUsed = true;
		Transform transform = base.transform.Find("Impact");
		// Without an "Impact" child only bUsed is set, and the visuals and collider are left as
		// they are.
		if (transform)
		{
			ExplodeAllTheThings explodeAllTheThings = (ExplodeAllTheThings)transform.GetComponent(typeof(ExplodeAllTheThings));
			explodeAllTheThings.Explode();
			Transform transform2 = base.transform.Find("Fire02");
			transform2.gameObject.SetActiveRecursively(false);
			transform2 = base.transform.Find("Glow01");
			transform2.gameObject.SetActiveRecursively(false);
			transform2 = base.transform.Find("Short");
			transform2.gameObject.SetActiveRecursively(true);
			((BoxCollider)this.GetComponent(typeof(BoxCollider))).enabled = false;
		}
	}
}
