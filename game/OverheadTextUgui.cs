/*
 * Screen-space combat text that follows a world object at height 12 each Update and shrinks as the
 * dungeon camera zooms out; text that is not a number also plays a block animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class OverheadTextUgui : MonoBehaviour
{

	Transform parentEntity;
	float gOverheadPos = 12;
	Text curText;
	DungeonCamera dCamera;
	float zoomDistance;
	float otScaleFactor = 0.0066666f;

	public virtual void  Start (){
		dCamera = (DungeonCamera)(GameObject.Find("Dungeon/Camera").GetComponent(typeof(DungeonCamera)));
	zoomDistance = dCamera.GetZoomDistance();
	}

	public virtual void  InitText ( Transform combatObject , string combatText , Color combatColor , bool bIsNumber  ){
		parentEntity = combatObject;
		curText = (Text)gameObject.GetComponentInChildren(typeof(Text));
		curText.text = combatText;
		curText.color = combatColor;

		if(!bIsNumber)
			animation.Play("OverheadTextBlock");
	}

	public virtual void  DestroyText (){
		Destroy(gameObject);
	}

	public virtual void  Update (){
	
		// Nothing moves until InitText has set a parent, and nothing moves again once that parent
		// is destroyed.
		if(Camera.main == null || parentEntity == null)
			return;
		
		Vector3 tempPos = Camera.main.WorldToScreenPoint(new Vector3(this.parentEntity.position.x, 12, this.parentEntity.position.z));

		transform.position = tempPos;
		
		zoomDistance = dCamera.GetZoomDistance();
		float zDistance = dCamera.distanceMax - dCamera.distanceMin;
		float zPeram = (zDistance * 2)/100f;
		// Scale runs linearly from 1 at distanceMin to 0.5 at distanceMax. For example, with min
		// 10, max 50 and zoom 30, zPeram is 0.8, modPeram is 0.25 and the scale is 0.75.
		float modPeram = ((zoomDistance - dCamera.distanceMin)/zPeram)/100f;
		transform.localScale = new Vector3(1f - modPeram, 1f - modPeram, 1f);
		
	}


}
