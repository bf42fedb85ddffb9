/*
 * Plays the secret door's open and close animations, and reports disabling or enabling to a
 * registered GoblinPool; RegisterPool must be called before DisableDoor or EnableDoor, because
 * gPool starts unset.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;
[Serializable]
public class GoblinDoorInfo : SecretDoorInfo {
	
	private	GoblinPool gPool;
	
	public int gPeonIndex;
	public Vector2 gPoolIndex;
	
	public virtual void RegisterPool(GoblinPool pool, Vector2 poolIndex) {
		gPool = pool;
		gPoolIndex = poolIndex;
	}
	
	public override void OpenDoor() {
		animation.Play("Secret Door Open");
	}
	
	public override void CloseDoor() {
		animation.Play("Secret Door Close");
	}
	
	
	public override void DisableDoor() {
		gPool.SetDoorOpen(this);	
	}
	
	public override void EnableDoor() {
		gPool.SetDoorClosed(this);	
	}
	
	
}
