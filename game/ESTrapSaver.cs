/*
 * Registers each trap object with the scene's save master and saves or restores whether it is
 * active. Awake adds the object to the master's isActiveObjects array. EasySave and EasyLoad pick
 * a file from the save message's type and read or write a key built from the object's name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ESTrapSaver : MonoBehaviour
{
	public string objectName;	
		
	public virtual void Awake() 
	{
		GameObject gMaster = GameObject.Find("EasySave Master Object");
		if( gMaster )
		{
			ESMasterObject masterObject = gMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			
			// The array grows by one. The old entries are copied, and the loop leaves i equal to
			// the old length, so this object fills the last slot. For example, 3 entries become 4,
			// with this object at index 3.
			GameObject[]		newTrapObjects = new GameObject[ masterObject.isActiveObjects.Length + 1 ];
			int i;
			for( i = 0; i < masterObject.isActiveObjects.Length; i++ )
			{
				newTrapObjects[ i ] = masterObject.isActiveObjects[ i ];
			}
			
			newTrapObjects[ i ] = gameObject;
			masterObject.isActiveObjects = newTrapObjects;
			masterObject.BubbleSort( masterObject.isActiveObjects );
		}
		
		InitInfos();
	}
	
	public virtual void InitInfos()
	{
		objectName = gameObject.name;
	}
	
	public virtual void EasySave( SaveMessage saveMessage ) 
	{
		string fileName = null;
		// Dungeon saves use a file per level, so level 2 gives DTSQ_2.txt. Auto saves and every
		// other save type use fixed file names.
		if( saveMessage.iIndex == (int)SaveMessage.SaveType.DungeonSave )
		{
		    fileName = "DTSQ_" + saveMessage.iLevelNum + ".txt";
		}
		else if( saveMessage.iIndex == (int)SaveMessage.SaveType.AutoSave )
		{
		    fileName = "AutoEasySave.txt";
		}
		else
		{
		    fileName = "UserEasySave.txt";
		}
		
		// activeInHierarchy is false when any parent is inactive, so the stored flag covers the
		// whole parent chain.
		ES2.Save( gameObject.activeInHierarchy, fileName + "?tag=Trap" + objectName + "IsActive" );
   }
    	
   public virtual void EasyLoad( SaveMessage saveMessage ) 
   {
		InitInfos();
			
	    string fileName = null;
	    if( saveMessage.iIndex == (int)SaveMessage.SaveType.DungeonSave )
	    {
	        fileName = "DTSQ_" + saveMessage.iLevelNum + ".txt";
	    }
	    else if( saveMessage.iIndex == (int)SaveMessage.SaveType.AutoSave )
	    {
	        fileName = "AutoEasySave.txt";
	    }
	    else
	    {
	        fileName = "UserEasySave.txt";
	    }
	
		// With no stored entry, the trap is made active by default.
		if( !ES2.Exists( fileName + "?tag=Trap" + objectName + "IsActive" ) ) 
		{
		    gameObject.SetActive( true );
		}
		else
		{
		    gameObject.SetActive( ES2.Load<bool>( fileName + "?tag=Trap" + objectName + "IsActive" ) );
		}
	}
	
	public virtual void Main() {}
}
