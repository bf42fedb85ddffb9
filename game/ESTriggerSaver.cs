/*
 * Registers trigger objects with the save master. For each trigger it saves or restores the active
 * flag, the triggered flag and, for objective triggers, the names of its objectives. EasySave and
 * EasyLoad first refresh objectName and the TriggerInfo reference. They choose the file the same
 * way as the trap saver and build each key from the file name, "Trigger", the object name and a
 * field suffix. EasyLoad reports whether a saved record was found. It replays triggers that had
 * fired and then cuts the objective list down to the saved names.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ESTriggerSaver : MonoBehaviour
{
	public string		objectName;	
	public TriggerInfo 	triggerInfo;	
		
	public virtual void Awake() 
	{
		GameObject gMaster = GameObject.Find("EasySave Master Object");
		if( gMaster )
		{
			ESMasterObject masterObject = gMaster.GetComponent(typeof(ESMasterObject)) as ESMasterObject;
			
			// The array grows by one, and the loop's final i is the old length, which becomes this
			// object's index.
			GameObject[]		newTriggerObjects = new GameObject[ masterObject.triggerObjects.Length + 1 ];
			int i;
			for( i = 0; i < masterObject.triggerObjects.Length; i++ )
			{
				newTriggerObjects[ i ] = masterObject.triggerObjects[ i ];
			}
			
			newTriggerObjects[ i ] = gameObject;
			masterObject.triggerObjects = newTriggerObjects;
			masterObject.BubbleSort( masterObject.triggerObjects );
		}
		
		InitInfos();
	}
	
	public virtual void InitInfos()
	{
		objectName = gameObject.name;
		triggerInfo = gameObject.GetComponent(typeof(TriggerInfo)) as TriggerInfo;
	}
	
	public virtual void EasySave( SaveMessage saveMessage ) 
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
		
		ES2.Save( gameObject.activeInHierarchy, fileName + "?tag=Trigger" + objectName + "IsActive" );
		// The triggered flag gets its own tag, so that loading can restore it and replay the
		// trigger.
		ES2.Save( triggerInfo.bTriggered, fileName + "?tag=Trigger" + objectName + "bTriggered" );
		
		Debug.Log( "Saving trigger: " + gameObject.name + ", " + triggerInfo.gObjectiveList.Length + ", triggered: " + triggerInfo.bTriggered );
		
		if( triggerInfo.bObjective )
		{
			// Only GameObject names are stored. Loading matches them against the scene objects by
			// name.
			string[] objectiveNames = new string[ triggerInfo.gObjectiveList.Length ];
			for( int i = 0; i < triggerInfo.gObjectiveList.Length; i++ )
			{
				objectiveNames[ i ] = triggerInfo.gObjectiveList[ i ].name;
			}
			
			ES2.Save( objectiveNames, fileName + "?tag=Trigger" + objectName + "gObjectiveList" );
		}
   }
    	
   public virtual bool EasyLoad( SaveMessage saveMessage ) 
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
	
		// The IsActive entry stands for the whole record. Without it the method returns false and
		// leaves the trigger untouched.
		if( !ES2.Exists( fileName + "?tag=Trigger" + objectName + "IsActive" ) ) 
		{
		    // return false if the trigger was not saved.
		    return false;
		}
		else
		{
			// if it exists, we need to check the triggered state, and run the trigger if it was previously ran.
			if( ES2.Exists( fileName + "?tag=Trigger" + objectName + "bTriggered" ) ) 
			{
				// The flag is written back before LoadTriggeredTrigger runs. The same entry is
				// then loaded again for the test.
				triggerInfo.bTriggered = ES2.Load<bool>( fileName + "?tag=Trigger" + objectName + "bTriggered" );
				if( ES2.Load<bool>( fileName + "?tag=Trigger" + objectName + "bTriggered" ) )
				{
					Debug.Log( "Trigger: " + objectName + " was previously triggered, enabling objects" );
					triggerInfo.LoadTriggeredTrigger( saveMessage );
				}
			}
			
		    gameObject.SetActive( ES2.Load<bool>( fileName + "?tag=Trigger" + objectName + "IsActive" ) );
		    
		    if( triggerInfo.bObjective )
		    {
		    	string[] objectiveNames;
		    	UnityScript.Lang.Array	newObjectives = new UnityScript.Lang.Array();
		    	UnityScript.Lang.Array	tempObjectives = new UnityScript.Lang.Array();
		    	bool		bFoundObjective = false;
		    	
		    	// Starts with every objective now in the list; entries whose names weren't saved
		    	// are removed below.
		    	tempObjectives.Clear();
		    	for( int i = 0; i < triggerInfo.gObjectiveList.Length; i++ )
		    		tempObjectives.Add( triggerInfo.gObjectiveList[ i ] );
		    		
				// If no objective names were saved, gObjectiveList stays as it is.
				if( ES2.Exists( fileName + "?tag=Trigger" + objectName + "gObjectiveList" ) )
				{
					objectiveNames = ES2.LoadArray<string>( fileName + "?tag=Trigger" + objectName + "gObjectiveList" );
					// The loop walks backwards so that RemoveAt(i) only shifts entries already
					// checked. Index i in tempObjectives therefore still matches gObjectiveList.
					// Example: with objectives A, B, C and saved names A, C, B is removed and A, C
					// remain.
					for( int i = tempObjectives.length - 1; i >= 0; i-- )
					{
						bFoundObjective = false;
						for( int j = 0; j < objectiveNames.Length; j++ )
						{
							if( objectiveNames[ j ] == triggerInfo.gObjectiveList[ i ].name )
								bFoundObjective = true;							
						}
						
						if( !bFoundObjective )
						{
							// remove objective from tempObjectives
							tempObjectives.RemoveAt( i );
						}
					}
					triggerInfo.gObjectiveList = tempObjectives.ToBuiltin( typeof( GameObject ) ) as GameObject[];
				}
			}
		}
		
		// True means an IsActive entry existed, whether or not objective data was found.
		return true;
	}
	
	public virtual void Main() {}
}
