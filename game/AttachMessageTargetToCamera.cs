/*
 * Routes gesture events to the dungeon camera. In Start, if a Dungeon object exists, each drag,
 * twist or pinch recognizer found on this object gets the DungeonMaster's camera object as its
 * event message target. Recognizers that are missing are skipped, and Main is empty.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AttachMessageTargetToCamera : MonoBehaviour
{
	private DragRecognizer dragRecognizer;
	private TwistRecognizer twistRecognizer;
	private PinchRecognizer pinchRecognizer;
	private DungeonMaster gDM;
	
	public virtual void Start()
	{
 		GameObject DungeonGAME_OBJ = GameObject.Find("Dungeon");
		if (DungeonGAME_OBJ)
		{
			gDM = (DungeonMaster)DungeonGAME_OBJ.GetComponent(typeof(DungeonMaster));
			dragRecognizer = (DragRecognizer)gameObject.GetComponent(typeof(DragRecognizer));
			twistRecognizer = (TwistRecognizer)gameObject.GetComponent(typeof(TwistRecognizer));
			pinchRecognizer = (PinchRecognizer)gameObject.GetComponent(typeof(PinchRecognizer));
			if (dragRecognizer)
				dragRecognizer.EventMessageTarget = gDM.gCamera.gameObject;
			if (twistRecognizer)
				twistRecognizer.EventMessageTarget = gDM.gCamera.gameObject;
			if (pinchRecognizer)
				pinchRecognizer.EventMessageTarget = gDM.gCamera.gameObject;
 		}
	}
	
	public virtual void Main()
	{
	}
}
