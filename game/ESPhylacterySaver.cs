/*
 * Saves and restores one phylactery's current health and its per-generator used flags through ES2,
 * under tags built from the save slot and the object's name. Awake registers the object as the
 * master object's single phylactery and then caches its PhylacteryInfo. EasySave relies on that
 * cached component, while EasyLoad refreshes it first.
 */
using System;
using UnityEngine;

[Serializable]
public class ESPhylacterySaver : MonoBehaviour
{
    public string objectName;

    public PhylacteryInfo phylacteryInfo;

    public virtual void Awake()
    {
        // Registration is skipped when no object has this exact name, but InitInfos still runs so
        // that saving and loading work.
        GameObject theMasterObject = GameObject.Find("EasySave Master Object");
        
        if ((bool)theMasterObject)
        {
            ESMasterObject esmo = (ESMasterObject)theMasterObject.GetComponent(typeof(ESMasterObject));
            esmo.phylacteryObject = gameObject;
        }

        InitInfos();

        return;
    }

    public virtual void InitInfos()
    {
        objectName = gameObject.name;
        phylacteryInfo = (PhylacteryInfo)gameObject.GetComponent(typeof(PhylacteryInfo));

        return;
    }

    public virtual void EasySave(SaveMessage saveMessage)
    {
        String FILE_NAME = null;

        // iIndex 0 picks a per-level file, 1 the autosave and any other value the user save; for
        // level 3 and an object named Phyl, the health key becomes
        // DTSQ_3.txt?tag=PhylacteryPhylcurHealth.
        if( saveMessage.iIndex == 0 )
            FILE_NAME = "DTSQ_" + saveMessage.iLevelNum + ".txt";
        else if( saveMessage.iIndex == 1 )
            FILE_NAME = "AutoEasySave.txt";
        else
            FILE_NAME = "UserEasySave.txt";

        ES2.Save(phylacteryInfo.curHealth, FILE_NAME + "?tag=Phylactery" + objectName + "curHealth");

        Debug.Log("phylactery generator length: " + phylacteryInfo.bGeneratorUsed.Length );
        // We loop save this array so we can tell which generators were used.
        for (int i = 0; i < phylacteryInfo.bGeneratorUsed.Length; ++i)
			ES2.Save(phylacteryInfo.bGeneratorUsed[i], FILE_NAME + "?tag=Phylactery" + objectName + "bGeneratorUsed" + i);

        return;
    }

    public virtual void EasyLoad(SaveMessage saveMessage)
    {
        InitInfos();

        String FILE_NAME = null;

        if( saveMessage.iIndex == 0 )
            FILE_NAME = "DTSQ_" + saveMessage.iLevelNum + ".txt";
        else if( saveMessage.iIndex == 1 )
            FILE_NAME = "AutoEasySave.txt";
        else
            FILE_NAME = "UserEasySave.txt";

        // A missing health tag leaves the current health unchanged.
        if( ES2.Exists( FILE_NAME + "?tag=Phylactery" + objectName + "curHealth") )
            phylacteryInfo.curHealth = ES2.Load<int>(FILE_NAME + "?tag=Phylactery" + objectName + "curHealth");


        // Generator flags are loaded only if element 0 was saved; the loop length comes from the
        // live array, not the file, and element i is read from the tag ending in i.
        if(ES2.Exists( FILE_NAME + "?tag=Phylactery" + objectName + "bGeneratorUsed0")){

            Debug.Log("phylactery generator length: " + phylacteryInfo.bGeneratorUsed.Length );
            // Load the save state into the Phylactery
            for (int i = 0; i < phylacteryInfo.bGeneratorUsed.Length; ++i)
                phylacteryInfo.bGeneratorUsed[i] = ES2.Load<bool>(FILE_NAME + "?tag=Phylactery" + objectName + "bGeneratorUsed" + i );

        }

        return;
    }

    public virtual void Main()
    {
    }
}
