/*
 * Saves and restores one pyramid's used flag through ES2, tagged Pyramid plus the object's name,
 * in the file chosen from the SaveMessage. Awake appends the object to the master object's pyramid
 * list, sorts that list, and caches the PyramidInfo that EasySave and EasyLoad also refresh before
 * use.
 */
using System;
using UnityEngine;

[Serializable]
public class ESPyramidSaver : MonoBehaviour
{
    public string objectName;

    public PyramidInfo pyramidInfo;

    public virtual void Awake()
    {
        GameObject theMasterObject = GameObject.Find("EasySave Master Object");

        if (theMasterObject)
        {
            ESMasterObject esmo = (ESMasterObject)theMasterObject.GetComponent(typeof(ESMasterObject));
            // The copy loop ends with index equal to the old length, which is the one empty slot
            // in the new array.
            GameObject[] tPyramidObjects = new GameObject[esmo.pyramidObjects.Length + 1];

            int index = 0;
            for (; index < esmo.pyramidObjects.Length; index++)
                tPyramidObjects[index] = esmo.pyramidObjects[index];

            tPyramidObjects[index] = gameObject;
            esmo.pyramidObjects = tPyramidObjects;
            esmo.BubbleSort(esmo.pyramidObjects);
        }

        InitInfos();

        return;
    }

    public virtual void InitInfos()
    {
        objectName = gameObject.name;
        pyramidInfo = (PyramidInfo)gameObject.GetComponent(typeof(PyramidInfo));

        return;
    }

    public virtual void EasySave(SaveMessage saveMessage)
    {
        InitInfos();

        String FILE_NAME = null;

        // Slot 0 names the file by level number, slot 1 is the autosave and any other index is the
        // user save.
        if( saveMessage.iIndex == 0 )
            FILE_NAME = "DTSQ_" + saveMessage.iLevelNum + ".txt";
        else if( saveMessage.iIndex == 1 )
            FILE_NAME = "AutoEasySave.txt";
        else
            FILE_NAME = "UserEasySave.txt";

        Debug.Log( "Saving PyramidInfo GO: " + objectName +
                  ", " + pyramidInfo.bUsed);

        ES2.Save(pyramidInfo.bUsed, FILE_NAME + "?tag=Pyramid" + objectName + "bUsed");

        return;
    }

    /// <summary>
    /// Returns true on every path, whether or not a saved flag was found.
    /// </summary>
    public virtual bool EasyLoad(SaveMessage saveMessage)
    {
        InitInfos();

        String FILE_NAME = null;

        if( saveMessage.iIndex == 0 )
            FILE_NAME = "DTSQ_" + saveMessage.iLevelNum + ".txt";
        else if( saveMessage.iIndex == 1 )
            FILE_NAME = "AutoEasySave.txt";
        else
            FILE_NAME = "UserEasySave.txt";

        Debug.Log("Loading Pyramid: " + objectName);
        // With no saved tag, bUsed keeps its current value rather than being reset.
        if( ES2.Exists(FILE_NAME + "?tag=Pyramid" + objectName + "bUsed"))
            pyramidInfo.bUsed = ES2.Load<bool>(FILE_NAME + "?tag=Pyramid" + objectName + "bUsed");

        return true;
    }


    public virtual void Main()
    {
    }
}
