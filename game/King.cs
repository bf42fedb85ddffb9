/*
 * Runs the goblin king's summon. StartSummon records the chosen pool, plays the attack animation
 * with idle queued after it, switches to the goblin camera at a fixed pose and changes the main
 * HUD. FinishSummon then starts GoblinPool.FinishSpawn for that pool.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class King : MonoBehaviour
{
    public GoblinPool poolInfo;
    public int poolIndex;
    public Camera goblinCam;
    public Camera mainCam;
    public DungeonCamera gCamera;
    private DungeonMaster gDM;
    public virtual void Awake()
    {
        GameObject episode;
        episode = GameObject.Find("GoblinPool");
        poolInfo = episode.GetComponent(typeof(GoblinPool)) as GoblinPool;
        GameObject sparklyDoorItem;
        sparklyDoorItem = GameObject.Find("GoblinCam");
        goblinCam = sparklyDoorItem.GetComponent(typeof(Camera)) as Camera;
        GameObject sparklyCameraItem;
        sparklyCameraItem = GameObject.Find("Camera");
        mainCam = sparklyCameraItem.GetComponent(typeof(Camera)) as Camera;
        GameObject miniLens;
        miniLens = GameObject.Find("Dungeon");
        gDM = miniLens.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        gCamera = gDM.gCamera.GetComponent(typeof(DungeonCamera)) as DungeonCamera;
    }
    
    public virtual void StartSummon(int thisPool)
    {
        // Kept until FinishSummon, which passes it to the pool.
        poolIndex = thisPool;
        animation.Play("Attack");
        mainCam.enabled = false;
        goblinCam.enabled = true;
        goblinCam.transform.position = new Vector3(101.0F, 29.0F, -183.0F);
        goblinCam.transform.eulerAngles = new Vector3(35, 219F, 1.0F);
        animation.PlayQueued("Idle1");
        gDM.myGUI.SetMainHUD(false, true, false);
    }
    
    public virtual void FinishSummon()
    {
        // The coroutine runs on this King component, so its waits stop if this object is disabled
        // or destroyed before it ends.
        StartCoroutine(poolInfo.FinishSpawn(poolIndex));
    }
}
