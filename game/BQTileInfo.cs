/*
 * Tile that shows or hides its water spout with the water level and briefly enables the Banshee
 * camera. Awake collects every BQTileInfo under the DungeonMaster object, inactive ones included,
 * and finds the camera by name. Raise and Lower enable the camera, and the Finalize overrides
 * disable it. Start hides the spout if the water is already raised.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class BQTileInfo : TileInfo
{
	public GameObject gWaterSpout;
	public BQTileInfo[] gLinkedTiles;
	private Camera gBansheeCam;

	public override void Awake()
	{
		base.Awake();
		Component[] componentsInChildren = gDM.gameObject.GetComponentsInChildren(typeof(BQTileInfo), true);
		gLinkedTiles = new BQTileInfo[componentsInChildren.Length];
		int tileNum = 0;
		for (tileNum = 0; tileNum < componentsInChildren.Length; tileNum++)
		{
			gLinkedTiles[tileNum] = (BQTileInfo)componentsInChildren[tileNum];
		}
		GameObject camOBJ = GameObject.Find("BansheeCam");
		if (camOBJ)
			gBansheeCam = (Camera)camOBJ.GetComponent(typeof(Camera));

	}
	
	public override void Start()
	{
		base.Start();
		if (gWaterSpout && bWaterRaised)
			gWaterSpout.SetActiveRecursively(false);
	}

	public override void RaiseWater()
	{
		base.RaiseWater();
		if (gWaterSpout)
			gWaterSpout.SetActiveRecursively(false);
		if (gBansheeCam)
		{
			// Only turned on here; the matching Finalize call turns it off.
			if (!gBansheeCam.enabled)
				gBansheeCam.enabled = true;
		}
	}
	
	public override void LowerWater()
	{
		base.LowerWater();
		if (gWaterSpout)
			gWaterSpout.SetActiveRecursively(true);
		if (gBansheeCam)
		{
			if (!gBansheeCam.enabled)
				gBansheeCam.enabled = true;
		}
	}
	
	public override void FinalizeRaiseWater()
	{
		base.FinalizeRaiseWater();
		if (gBansheeCam && gBansheeCam.enabled)
			gBansheeCam.enabled = false;
	}
	
	public override void FinalizeLowerWater()
	{
		base.FinalizeLowerWater();
		if (gBansheeCam && gBansheeCam.enabled)
			gBansheeCam.enabled = false;
	}
}
