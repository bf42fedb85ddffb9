/*
 * Counts attacks for the current level and persists the count in PlayerPrefs under
 * "FirstAttackMonitor" plus the level index. Every numTurnsBetweenTrigger calls to
 * IncrementAttackCount, it queues eventToTrigger on the GUI object. A stored -1 marks the monitor
 * as finished, so it stays disabled on later loads.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class TurnMonitorScript : MonoBehaviour
{
    public int turnCount;
    public bool disableAfterEvent;
    public int numTurnsBetweenTrigger;
    public GameObject eventToTrigger;
    protected DungeonMaster gDM;

    public TurnMonitorScript()
    {
    }

    public virtual void Start()
    {
        GameObject dungeon = GameObject.Find("Dungeon");
        gDM = dungeon.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        // The default of 1 here means a missing key keeps the monitor active. Only the -1 sentinel
        // turns it off.
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), 1) != -1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            Debug.Log(RuntimeServices.op_Addition("TurnMonitor - turning off: ", PlayerPrefs.GetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), 1)));
            gameObject.SetActive(false);
        }
        // Restores progress with a default of 0. With numTurnsBetweenTrigger 3 and a saved 2, the
        // next call triggers.
        turnCount = PlayerPrefs.GetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), 0);
    }

    public virtual void IncrementAttackCount()
    {
        turnCount++;
        Debug.Log(RuntimeServices.op_Addition("TurnMonitor - Increase attack count", turnCount));
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), turnCount);
        // Values of 1 or less trigger on every call.
        if (turnCount >= numTurnsBetweenTrigger)
        {
            gDM.AddEventToQueue(gDM.myGUI.gameObject, "BeginEventQueued", eventToTrigger);
            turnCount = 0;
            PlayerPrefs.SetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), turnCount);
            if (disableAfterEvent)
            {
				// Overwrites the 0 just saved with the sentinel that Start checks.
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("FirstAttackMonitor", Application.loadedLevel), -1);
				gameObject.active = false;
            }
        }
    }

    public virtual void Main()
    {
    }

}
