/*
 * Saves and restores a LightningCage's bCageActive flag and gCagePhase value through ES2. On Awake
 * the component registers its GameObject in the master object's cagesObjects array, has that array
 * sorted, and caches its name and LightningCage component. EasySave and EasyLoad fetch these again
 * and build each tag from the slot file, "LightningCage", the object name and the field name.
 */
using System;

[Serializable]
public class ESCagesSaver : UnityEngine.MonoBehaviour
{
	public string objectName ;

	public LightningCage lightningCage ;

	public virtual void Awake ()
	{
		var esmasterobject = UnityEngine.GameObject.Find("EasySave Master Object") ;
		if (esmasterobject)
		{
			var script = esmasterobject.GetComponent(typeof(ESMasterObject)) as ESMasterObject ;
			// The array is rebuilt one slot longer, with this GameObject in the last slot, and
			// then sorted by the master.
			var list = new UnityEngine.GameObject[script.cagesObjects.Length + 1] ;
			var idx = 0 ;
			for (; idx < script.cagesObjects.Length; idx++)
			{
				list[idx] = script.cagesObjects[idx] ;
			}
			list[idx] = gameObject ;
			script.cagesObjects = list ;
			script.BubbleSort(script.cagesObjects) ;
		}
		InitInfos() ;
	}

	public virtual void InitInfos ()
	{
		objectName = gameObject.name ;
		lightningCage = (gameObject.GetComponent(typeof(LightningCage)) as LightningCage) ;
	}

	public virtual void EasySave (SaveMessage saveMessage)
	{
		InitInfos() ;
		string text = null ;
		// An iIndex of 0 picks the per-level file, 1 picks the auto-save file, and any other value
		// picks the user save file.
		if (saveMessage.iIndex == 0)
		{
			text = "DTSQ_" + saveMessage.iLevelNum + ".txt" ;
		}
		else
		{
			if (saveMessage.iIndex == 1)
			{
				text = "AutoEasySave.txt" ;
			}
			else
			{
				text = "UserEasySave.txt" ;
			}
		}
		// Both fields are logged before they are written.
		UnityEngine.Debug.Log("Saving LightningCage GO: " + lightningCage.bCageActive + ", " + lightningCage.gCagePhase) ;
		ES2.Save(lightningCage.bCageActive, text + "?tag=LightningCage" + objectName + "bCageActive") ;
		ES2.Save(lightningCage.gCagePhase, text + "?tag=LightningCage" + objectName + "gCagePhase") ;
	}

	public virtual bool EasyLoad (SaveMessage saveMessage)
	{
		InitInfos() ;
		string text = null ;
		if (saveMessage.iIndex == 0)
		{
			text = "DTSQ_" + saveMessage.iLevelNum + ".txt" ;
		}
		else
		{
			if (saveMessage.iIndex == 1)
			{
				text = "AutoEasySave.txt" ;
			}
			else
			{
				text = "UserEasySave.txt" ;
			}
		}
		UnityEngine.Debug.Log("Loading: " + objectName) ;
		// Both entries are read directly, with no ES2.Exists check first.
		lightningCage.bCageActive = ES2.Load<bool>(text + "?tag=LightningCage" + objectName + "bCageActive") ;
		lightningCage.gCagePhase = ES2.Load<int>(text + "?tag=LightningCage" + objectName + "gCagePhase") ;
		// No path in this method returns false.
		return true ;
	}
}
