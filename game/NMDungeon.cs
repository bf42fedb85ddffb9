/*
 * Prepares the direct children of one level layer for play and hands them to the dungeon manager
 * gDM. linkObjects walks the children once. Inactive children get their ObjectInfo linked and stay
 * disabled. Active children are switched on recursively and have their lights, slash trails and
 * generator electricity turned off. They then get their ObjectInfo linked with a position, and on
 * layers 2 and 4 are registered with gDM.
 */
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class NMDungeon : Dungeon
{
	public NMDungeon()
	{
	}
	public override void linkObjects(Transform parentLayer)
	{
		Transform child = default(Transform);
		// Only direct children are visited; deeper objects are reached only through the recursive
		// activation and component searches below.
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(parentLayer);
		while (enumerator.MoveNext())
		{
			child = ((Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform)));
			ObjectInfo objectInfo = child.GetComponent(typeof(ObjectInfo)) as ObjectInfo;
			UnityRuntimeServices.Update(enumerator, child);
			// An inactive child is still linked to gDM, but it is forced inactive down its
			// hierarchy and skips all setup and registration below.
			if (!child.gameObject.activeSelf)
			{
				if (objectInfo != null)
				{
					objectInfo.setDM(gDM, this);
				}
				child.gameObject.SetActiveRecursively(false);
				UnityRuntimeServices.Update(enumerator, child);
				continue;
			}
			child.gameObject.SetActiveRecursively(true);
			UnityRuntimeServices.Update(enumerator, child);
			// This must follow SetActiveRecursively(true), which turned every light back on; done
			// first, the lights would stay lit.
			Component[] componentsInChildren = child.GetComponentsInChildren(typeof(Light));
			UnityRuntimeServices.Update(enumerator, child);
			int i = 0;
			int len = componentsInChildren.Length;
			while (i < len)
			{
				GameObject lightGO = ((Component)((Light)componentsInChildren[i])).gameObject;
				lightGO.active = false;
				i += 1;
			}
			EntityInfo entity = child.GetComponent(typeof(EntityInfo)) as EntityInfo;
			UnityRuntimeServices.Update(enumerator, child);
			if ((bool)entity)
			{
				int j = 0;
				// Trails are likewise switched off after activation.
				TrailRenderer[] slashFX = entity.slashFX;
				int len2 = slashFX.Length;
				while (j < len2)
				{
					((Component)slashFX[j]).gameObject.active = false;
					j += 1;
				}
			}
			GeneratorInfo generator = child.GetComponent(typeof(GeneratorInfo)) as GeneratorInfo;
			UnityRuntimeServices.Update(enumerator, child);
			if ((bool)generator)
			{
				generator.DisableElectricity();
			}
			// A child without ObjectInfo is only logged, yet it can still be registered below.
			if (objectInfo == null)
			{
				Debug.Log(RuntimeServices.op_Addition(child, " does not have objectInfo"));
				UnityRuntimeServices.Update(enumerator, child);
			}
			else
			{
				objectInfo.setDM(gDM, this);
				objectInfo.setPosition(child.position);
			}
			UnityRuntimeServices.Update(enumerator, child);
			// Without gDM, nothing is registered. Layer 2 holds entities and doors, and layer 4
			// holds chests and interactive statics.
			if (parentLayer == levelLayer[2] && (bool)gDM)
			{
				EntityInfo entityInfo = child.GetComponent(typeof(EntityInfo)) as EntityInfo;
				UnityRuntimeServices.Update(enumerator, child);
				if ((bool)entityInfo)
				{
					gDM.registerEntity(child.transform);
					UnityRuntimeServices.Update(enumerator, child);
				}
				else
				{
					DoorInfo doorInfo = child.GetComponent(typeof(DoorInfo)) as DoorInfo;
					UnityRuntimeServices.Update(enumerator, child);
					// An entity is never checked as a door, and a door is checked before a secret
					// door.
					if ((bool)doorInfo)
					{
						gDM.registerDoor(doorInfo);
						continue;
					}
					SecretDoorInfo secretDoorInfo = child.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
					UnityRuntimeServices.Update(enumerator, child);
					if ((bool)secretDoorInfo)
					{
						gDM.registerDoor(secretDoorInfo);
					}
				}
			}
			else if (parentLayer == levelLayer[4] && (bool)gDM)
			{
				ChestInfo chestInfo = child.GetComponent(typeof(ChestInfo)) as ChestInfo;
				UnityRuntimeServices.Update(enumerator, child);
				if ((bool)chestInfo)
				{
					gDM.registerChest(chestInfo);
					continue;
				}
				InteractiveStaticInfo staticInfo = child.GetComponent(typeof(InteractiveStaticInfo)) as InteractiveStaticInfo;
				UnityRuntimeServices.Update(enumerator, child);
				// Interactive statics also go through registerChest.
				if ((bool)staticInfo)
				{
					gDM.registerChest(staticInfo);
				}
			}
		}
	}
}
