/*
 * Plays a teleport between two points as a coroutine, blocking input on the dungeon controller for
 * 1.5 seconds and then restoring it. Start looks up that controller if gDM is unset.
 */
using UnityEngine;
[System.Serializable]
public class TeleporterInfo : DynamicInfo
{
    public bool broken;
    public GameObject tpActivated;
    public GameObject teleporter;
    public AudioClip teleportSound;
    [HideInInspector]
    public PlayerPrefsScript playerPrefsScript;
    public TeleporterInfo()
    {
    }
    public virtual void Awake()
    {
        // Needs a child named Teleporter; otherwise Find returns null and reading gameObject
        // throws.
        teleporter = transform.Find("Teleporter").gameObject;
    }
    public virtual void Start()
    {
        if (!(bool)(Object)gDM)
        {
            GameObject dungeon = GameObject.Find("Dungeon");
            gDM = dungeon.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        }
    }
    public virtual System.Collections.IEnumerator ActivateTeleporter(Transform teleportLocation)
    {
        Debug.Log((object)"ActivateTeleporter()");
        // Input stays blocked until the wait below ends, so no input is handled mid-teleport.
        gDM.SetBlockInput(true);
        teleporter.SetActiveRecursively(false);
        audio.volume = PlayerPrefsScript.soundVol;
        audio.PlayOneShot(teleportSound);
        Object.Instantiate((Object)tpActivated, transform.position, transform.rotation);
        Object.Instantiate((Object)tpActivated, teleportLocation.position, teleportLocation.rotation);
        yield return new WaitForSeconds(1.5f);
        teleporter.SetActiveRecursively(true);
        gDM.SetBlockInput(false);
        // Runs only after input is unblocked, so the next queued event starts with input enabled.
        gDM.NextEventFromQueue();
    }
    public virtual void Update()
    {
    }
}
