/*
 * Links a pooled goblin to GoblinPool: the goblin walks to its target, reports its arrival, and
 * returns itself to the pool when disabled.
 */
using System;
using UnityEngine;

[Serializable]
public class Peon : MonoBehaviour
{
    public GoblinPool poolInfo;
    public int poolIndex;
    public Peon()
    {
        poolIndex = -1;
    }
    
    public virtual void Awake()
    {
        GameObject episode;
        episode = GameObject.Find("GoblinPool");
        poolInfo = episode.GetComponent(typeof(GoblinPool)) as GoblinPool;
    }
    
    public virtual void OnDisable()
    {
        // The origin check keeps a goblin that is already pooled at the origin from being returned
        // twice.
        if (transform.position != new Vector3(0, 0, 0))
        {
            transform.position = new Vector3(0, 0, 0);
            poolInfo.ReturnGoblin(poolIndex);
        }
    }
    
    public virtual void MoveToTarget(Vector3 targetPoint)
    {
        // iTween sends FinalizeMove to this object after the 0.5 s linear move.
        iTween.MoveTo(gameObject, iTween.Hash("position", targetPoint, "time", .5F, "easeType", iTween.EaseType.linear, "onComplete", "FinalizeMove"));
    }
    
    public virtual void FinalizeMove()
    {
        animation.Play("Idle01");
        poolInfo.GoblinSpawned(poolIndex);
    }
}
