/*
 * Floating text that tracks its parent. While active, each UpdateText call maps a point above the
 * parent through the main camera to screen space and back through the render camera, pins z at
 * 480, then rises and counts down until it deactivates itself.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OverheadTextScript : MonoBehaviour
{

	bool bActive = false;
	Camera gRenderCamera;
	OverheadTextManager gTextManager;
	float gAnimTime = 2;
	float gAnimSpeed = 1f;
	float gOverheadPos = 12;

	public virtual void  UpdateText (){
		Vector3 worldToScreen;
		worldToScreen = new Vector3();
		Vector3 screenToWorld;
		screenToWorld = new Vector3();
		if(bActive && Camera.main && gRenderCamera){
			Vector3 targetPos = new Vector3(transform.parent.position.x, gOverheadPos, transform.parent.position.z);
			worldToScreen = Camera.main.WorldToScreenPoint(targetPos);
			screenToWorld = gRenderCamera.ScreenToWorldPoint(worldToScreen);
			transform.position = screenToWorld;	
			transform.position = new Vector3(transform.position.x, transform.position.y, 480);		

			transform.eulerAngles = new Vector3(0, 0, 0);

			// With speed 1 and a 2-second life, the text climbs from height 12 to about 14 before
			// switching off.
			gOverheadPos = gOverheadPos + gAnimSpeed * Time.deltaTime;	
			gAnimTime = gAnimTime - Time.deltaTime;	
			
			if(gAnimTime <= 0){			
				ActivateText(false);			
			}		
		}
	}

	/// <summary>
	/// Each call resets the timer and height, so reactivating starts a fresh rise; on disable the
	/// text is reparented back under its manager.
	/// </summary>
	public virtual void  ActivateText ( bool enable  ){
		bActive = enable;
		gAnimTime = 2;
		gOverheadPos = 12;
		gameObject.active = enable;		
		if(!enable && gTextManager)
			transform.parent = gTextManager.transform;
	}

	public virtual bool  IsActive (){
		return bActive;
	}

	public virtual void  SetManager ( OverheadTextManager thisManager , Camera thisCamera  ){
		gTextManager = thisManager;
		gRenderCamera = thisCamera;
	}
}
