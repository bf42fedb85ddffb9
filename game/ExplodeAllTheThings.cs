/*
 * Plays a destruction effect and removes floor tiles. Awake caches every ParticleEmitter under
 * this object. Explode fires one burst from each emitter, then RemoveTiles hides each assigned
 * tile renderer and has the DungeonMaster disable the node at that tile's position. EnableTiles
 * shows the renderers again but leaves those nodes disabled.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ExplodeAllTheThings : MonoBehaviour
{
    private DungeonMaster gDM;
    private Component[] gAllTheThings;
    public MeshRenderer[] gTileRenderers;
    public virtual void Awake()
    {
        GameObject episode;
        episode = GameObject.Find("Dungeon");
        gDM = episode.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        // Collected once here, so emitters added under this object later are not fired by Explode.
        gAllTheThings = gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
    }
    
    public virtual void Explode()
    {
        var things = gAllTheThings;
        for (var i = 0; i < things.Length; i++)
        {
            ((ParticleEmitter) things[i]).Emit();
        }
        RemoveTiles();
    }
    
    public virtual void RemoveTiles()
    {
        if (gTileRenderers != null)
        {
            for (var i = 0; i < gTileRenderers.Length; i++)
            {
                gTileRenderers[i].enabled = false;
                gDM.EnableNodeAtPosition(gTileRenderers[i].transform.position, false, 4, null);
            }
        }
    }
    
    public virtual void EnableTiles()
    {
        if (gTileRenderers != null)
        {
            for (var i = 0; i < gTileRenderers.Length; i++)
            {
                gTileRenderers[i].enabled = true;
            }
        }
    }
}
