/*
 * Saves and restores a player unit's progression, equipment, active state, transform, grid
 * position and turn state through ES2, with every key tagged Entity plus the object's name. Awake
 * adds the object to the master object's player list and caches its PlayerInfo and EntityInfo;
 * EasySave and EasyLoad each refresh that cache before touching the file. Both methods choose the
 * file from the SaveMessage in the same way, so a key written by one is found by the other only
 * when iIndex and iLevelNum match.
 */
using System;
using UnityEngine;

[Serializable]
public class ESPlayerSaver : MonoBehaviour
{
    public string objectName;

    public PlayerInfo playerInfo;

    public EntityInfo entityInfo;

    public virtual void Awake()
    {
        GameObject theMasterObject = GameObject.Find("EasySave Master Object");

        if (theMasterObject)
        {
            ESMasterObject esmo = (ESMasterObject)theMasterObject.GetComponent(typeof(ESMasterObject));
            // The list is grown by copying into an array one slot longer; with two players
            // registered, slots 0 and 1 are copied and the loop leaves index at 2, the free slot
            // for this object.
            GameObject[] tPlayerObjects = new GameObject[esmo.playerObjects.Length + 1];

            int index = 0;
            for (; index < esmo.playerObjects.Length; index++)
                tPlayerObjects[index] = esmo.playerObjects[index];

            tPlayerObjects[index] = gameObject;
            esmo.playerObjects = tPlayerObjects;
            // Sorting runs after each append, so the list order is whatever BubbleSort yields, not
            // the order in which objects woke.
            esmo.BubbleSort(esmo.playerObjects);
        }

        InitInfos();

        return;
    }

    public virtual void InitInfos()
    {
        objectName = gameObject.name;
        playerInfo = (PlayerInfo)gameObject.GetComponent(typeof(PlayerInfo));
        entityInfo = (EntityInfo)gameObject.GetComponent(typeof(EntityInfo));

        return;
    }

    public virtual void EasySave(SaveMessage saveMessage)
    {
        InitInfos();

        String FILE_NAME = null;

        if( saveMessage.iIndex == 0 )
            FILE_NAME = "DTSQ_" + saveMessage.iLevelNum + ".txt";
        else if( saveMessage.iIndex == 1 )
            FILE_NAME = "AutoEasySave.txt";
        else
            FILE_NAME = "UserEasySave.txt";

        Debug.Log("Saving Player: XP " + playerInfo.gCurrentXP + " Health: " + entityInfo.curHealth );
        ES2.Save(playerInfo.gCurrentXP, FILE_NAME + "?tag=Entity" + objectName + "gCurrentXP");
        ES2.Save(playerInfo.gCurrentLevel, FILE_NAME + "?tag=Entity" + objectName + "gCurrentLevel");
        ES2.Save(playerInfo.gEquippedWeaponID, FILE_NAME + "?tag=Entity" + objectName + "gEquippedWeaponID");
        ES2.Save(playerInfo.gEquippedArmorID, FILE_NAME + "?tag=Entity" + objectName + "gEquippedArmorID");
        // activeInHierarchy is stored, so an object hidden only through an inactive parent is
        // saved as inactive and is later deactivated itself by SetActive(false) on load.
        ES2.Save(gameObject.activeInHierarchy, FILE_NAME + "?tag=Entity" + objectName + "IsActive");
        ES2.Save(transform, FILE_NAME + "?tag=Entity" + objectName + "tTransform");
        ES2.Save(entityInfo.gGridPos, FILE_NAME + "?tag=Entity" + objectName + "gGridPos");
        ES2.Save(entityInfo.curMovement, FILE_NAME + "?tag=Entity" + objectName + "curMovement");
        ES2.Save(entityInfo.curHealth, FILE_NAME + "?tag=Entity" + objectName + "curHealth");
        ES2.Save(entityInfo.bHasAttacked, FILE_NAME + "?tag=Entity" + objectName + "bHasAttacked");
        // The two status arrays are saved whole and come back through LoadArray as new arrays that
        // replace the component's references.
        ES2.Save(entityInfo.gStatusType, FILE_NAME + "?tag=Entity" + objectName + "gStatusType");
        ES2.Save(entityInfo.gStatusInfo, FILE_NAME + "?tag=Entity" + objectName + "gStatusInfo");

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

        // Unlike the other savers, every field here is loaded with no Exists check, and this log
        // line already reads curHealth once before the assignments below.
        Debug.Log("Loading data for: " + FILE_NAME + ", " + gameObject.name + ", health " + ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "curHealth") );
        playerInfo.gCurrentXP = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "gCurrentXP");
        playerInfo.gCurrentLevel = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "gCurrentLevel");
        playerInfo.gEquippedWeaponID = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "gEquippedWeaponID");
        playerInfo.gEquippedArmorID = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "gEquippedArmorID");
        gameObject.SetActive( ES2.Load<bool>(FILE_NAME + "?tag=Entity" + objectName + "IsActive") );
        // This overload writes the saved values into the existing transform instead of returning a
        // new one.
        ES2.Load<Transform>(FILE_NAME + "?tag=Entity" + objectName + "tTransform", transform);
        entityInfo.gGridPos = ES2.Load<Vector2>(FILE_NAME + "?tag=Entity" + objectName + "gGridPos");
        entityInfo.curMovement = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "curMovement");
        entityInfo.curHealth = ES2.Load<int>(FILE_NAME + "?tag=Entity" + objectName + "curHealth");
        entityInfo.bHasAttacked = ES2.Load<bool>(FILE_NAME + "?tag=Entity" + objectName + "bHasAttacked");
        entityInfo.gStatusType = ES2.LoadArray<int>(FILE_NAME + "?tag=Entity" + objectName + "gStatusType");
        entityInfo.gStatusInfo = ES2.LoadArray<Vector3>(FILE_NAME + "?tag=Entity" + objectName + "gStatusInfo");

        return;
    }

    public virtual void Main()
    {
    }
}
