/*
 * Drives a generator that links to two partner generators, one along X and one along Y, and spawns
 * reanimated enemies on the tiles between them. Spark picks one link at random and switches to the
 * other if that partner is already consumed. It then shows the link's lightning, shocks any
 * non-enemy entity on the link's tiles, and hands the tiles and their empty count to the
 * Reanimator. ConsumeGenerator marks a generator as used, and Spark on its partners and
 * GetLinkCount both read that through bUsed.
 */
using System.Collections;
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GeneratorInfo : StaticInfo
{
    /// <summary>
    /// Partner on the X link; its bUsed decides whether Spark may use that link. The X fields below
    /// (tiles, rotation, lightning) all belong to this link, and the Y fields to the other.
    /// </summary>
    public Transform gSpawnPartnerX;
    public Transform gSpawnPartnerY;
    public Transform[] gSpawnTilesX;
    public Transform[] gSpawnTilesY;
    public Vector3 gSpawnRotationX;
    public Vector3 gSpawnRotationY;
    public Transform gLightningX;
    public Transform gLightningY;
    private Reanimator gReanimator;
    /// <summary>
    /// Set by ConsumeGenerator and reset only in Awake.
    /// </summary>
    public bool bUsed;
    /// <summary>
    /// Minimum and maximum shock damage, passed as integers to ModifyDamage.
    /// </summary>
    public Vector2 gShockDamage;
    public GeneratorInfo()
    {
        gSpawnRotationX = new Vector3(0, 0, 0);
        gSpawnRotationY = new Vector3(0, 0, 0);
        gShockDamage = new Vector2(30, 40);
    }
    
    public virtual void Awake()
    {
        GameObject charger;
        charger = GameObject.Find("Reanimator");
        gReanimator = charger.GetComponent(typeof(Reanimator)) as Reanimator;
        bUsed = false;
    }
    
    public virtual IEnumerator Spark(bool useInner, int innerCount)
    {
        int numToUse;
        Transform tmpParent;
        bool generatorChange;
        Transform[] spawnTiles;
        Vector3 spawnRotation;
        int numEmpty;
        GeneratorInfo tmpInfo;
        TileInfo curTile;
        Transform curObject;
        EntityInfo curEntity;
        Debug.Log(string.Empty + gameObject.name + " Sparks!");
        // With useInner set, an innerCount of 1 or less ends the coroutine before any lightning or
        // spawning.
        if (useInner && innerCount <= 1)
        {
            yield break;
        }
        // Integer Range excludes the upper bound, so this is 0 or 1: 0 picks the X link and 1 the
        // Y link, before the used check may flip it.
        numToUse = UnityEngine.Random.Range(0, 2);
        generatorChange = (0 == numToUse);
        tmpParent = (!generatorChange) ? gSpawnPartnerY : gSpawnPartnerX;
        tmpInfo = tmpParent.GetComponent(typeof(GeneratorInfo)) as GeneratorInfo;
        if (tmpInfo.bUsed)
        {
            generatorChange = !generatorChange;
        }
        Transform tmpLightning;
        tmpLightning = (!generatorChange) ? gLightningY : gLightningX;
        tmpLightning.gameObject.SetActiveRecursively(true);
        yield return new WaitForSeconds(.5F);
        spawnTiles = (!generatorChange) ? gSpawnTilesY : gSpawnTilesX;
        spawnRotation = (!generatorChange) ? gSpawnRotationY : gSpawnRotationX;
        curTile = null;
        curObject = null;
        curEntity = null;
        numEmpty = 0;
        for (var i = 0; i < spawnTiles.Length; i++)
        {
            curTile = spawnTiles[i].GetComponent(typeof(TileInfo)) as TileInfo;
            curObject = curTile.GetTileObject();
            curEntity = (!curObject) ? null : curObject.GetComponent(typeof(EntityInfo)) as EntityInfo;
            // A non-enemy entity is shocked. Only tiles with no object count as empty, so tiles
            // holding an enemy or a non-entity object count toward neither.
            if (curEntity && !curEntity.IsEnemy)
            {
                DealShockDamage(curEntity);
            }
            else
            {
                if (!curObject)
                {
                    numEmpty += 1;
                }
            }
        }
        // The lightning stays on for 0.5 s before this call and 2 s after it.
        gReanimator.Reanimate(spawnTiles, numEmpty, spawnRotation, useInner);
        yield return new WaitForSeconds(2.00F);
        tmpLightning.gameObject.SetActiveRecursively(false);
    }
    
    public virtual void DealShockDamage(EntityInfo targetScript)
    {
        Vector2 totalDamage;
        // The x component of the result is the damage that is shown overhead, reported to the GUI
        // and applied.
        totalDamage = targetScript.ModifyDamage((int)gShockDamage.x, (int)gShockDamage.y, false, true, true);
        targetScript.AddOverheadParticle(totalDamage.x.ToString(), Color.red, true);
        gDM.myGUI.AddHitMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MESSAGE, 95), targetScript.stats.entityName, DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, 56), Color.red, totalDamage, false);
        targetScript.TakeDamage((int)totalDamage.x, true);
        gDM.ForceDisplayStats();
    }
    
    public virtual void ConsumeGenerator()
    {
        // Set even when there is no Impact child, so the generator counts as used either way.
        bUsed = true;
        Transform impactTransform;
        impactTransform = transform.Find("Impact");
        if (impactTransform)
        {
            ExplodeAllTheThings exploder;
            exploder = impactTransform.GetComponent(typeof(ExplodeAllTheThings)) as ExplodeAllTheThings;
            exploder.Explode();
            Transform lightningTransform;
            lightningTransform = transform.Find("Sparks");
            lightningTransform.gameObject.SetActiveRecursively(false);
            lightningTransform = transform.Find("Short");
            lightningTransform.gameObject.SetActiveRecursively(true);
            BoxCollider boxCollide;
            boxCollide = GetComponent(typeof(BoxCollider)) as BoxCollider;
            boxCollide.enabled = false;
        }
    }
    
    /// <summary>
    /// Each lightning object is deactivated only if it is present and active; the Short effect is
    /// turned off if it is found.
    /// </summary>
    public virtual void DisableElectricity()
    {
        if (gLightningX && gLightningX.gameObject.active)
        {
            gLightningX.gameObject.SetActiveRecursively(false);
        }
        if (gLightningY && gLightningY.gameObject.active)
        {
            gLightningY.gameObject.SetActiveRecursively(false);
        }
        Transform lightningTransform;
        lightningTransform = transform.Find("Short");
        if (lightningTransform)
        {
            lightningTransform.gameObject.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Counts the unused partners, so the result is 0, 1 or 2.
    /// </summary>
    public virtual int GetLinkCount()
    {
        int linkCount;
        GeneratorInfo tmpGenerator;
        linkCount = 0;
        tmpGenerator = gSpawnPartnerX.GetComponent(typeof(GeneratorInfo)) as GeneratorInfo;
        if (!tmpGenerator.bUsed)
        {
            linkCount += 1;
        }
        tmpGenerator = gSpawnPartnerY.GetComponent(typeof(GeneratorInfo)) as GeneratorInfo;
        if (!tmpGenerator.bUsed)
        {
            linkCount += 1;
        }
        return linkCount;
    }
}
