/*
 * A floor trigger that, when an allowed entity steps on it or when it is forced, runs each of its
 * configured events: cutscenes, notifications, teleports, door and secret-door changes, ambushes,
 * enemy spawns, escorts, object toggles, levers, water and level end. Most effects are queued on
 * the DungeonMaster found on the object named Dungeon rather than run at once. Awake hides the
 * objects its events will later reveal and caches every TriggerInfo under Dungeon/Triggers. After
 * each run, CheckMSTriggerObjectives rescans those triggers and fires forward, or reverses, any
 * multi-state trigger whose levers and objects now match, or no longer match, their target states.
 * LoadTriggeredTrigger replays the visible result of a trigger already fired in a saved game.
 */
using System;
using UnityEngine;
[Serializable]
public class TriggerInfo : ObjectInfo
{
	/// <summary>
	/// Other triggers that receive this trigger's call when it has no events of its own, and that
	/// are switched off with it when it is used up.
	/// </summary>
	public Transform[] gLinkedTriggers;
	
	/// <summary>
	/// When set, the trigger switches itself off after firing, or queues Deactivate after a
	/// teleport, so it fires once.
	/// </summary>
	public bool gDestroyOnTrigger = true;
	/// <summary>
	/// Size and position of the box passed to AdjustableNotification for Notification events.
	/// </summary>
	public Vector2 gNotificationSize = new Vector2((float)600, (float)400);
	public Vector2 gNotificationPosition = new Vector2((float)0, (float)0);
	/// <summary>
	/// For objective triggers, the objects that must each reach the trigger before it pays out;
	/// CheckFinalObjective removes them as they arrive. For multi-state triggers, the levers or
	/// objects whose state is compared with gObjectiveBoolList, index by index.
	/// </summary>
	public GameObject[] gObjectiveList;
	/// <summary>
	/// Target state for each entry of gObjectiveList: a lever's bPulledDown, or otherwise the
	/// object's activeSelf. It needs at least as many entries as gObjectiveList.
	/// </summary>
	public bool[] gObjectiveBoolList;
	/// <summary>
	/// Chest that Awake hides and SpawnReward later shows.
	/// </summary>
	public ChestInfo gReward;
	public TriggerEvent[] gTriggerEvents;
	public bool bObjective;
	/// <summary>
	/// A multi-state trigger returns early from Trigger until CheckMSTriggerObjectives sets
	/// bMSObjectivesComplete on it.
	/// </summary>
	public bool bMultiStateObjective;
	public bool bMSObjectivesComplete;
	/// <summary>
	/// Set only for the length of a reversing Trigger call; the event handlers read it to undo
	/// their effect, for example closing instead of opening.
	/// </summary>
	public bool bMSObjectivesReverse;
	public bool bLinked;
	/// <summary>
	/// Scratch list reused by CheckFinalObjective on every call.
	/// </summary>
	private UnityScript.Lang.Array gObjectiveCopy = new UnityScript.Lang.Array();
	private bool bIsAwake;
	public bool bTriggered;
	private bool bDoNotReverse;
	/// <summary>
	/// Stops a second scan of multi-state triggers from starting while one is under way; Trigger
	/// clears it at the end of its event path.
	/// </summary>
	private bool bDoNotCheckMSObjectives;
	/// <summary>
	/// Rebuilt in Awake and on every CheckMSTriggerObjectives call.
	/// </summary>
	public TriggerInfo[] allTriggers;
	/// <summary>
	/// Marks the trigger in the editor with a half-transparent green 3 by 0.1 by 3 wire box.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		Color tempColor = Color.green;
		tempColor.a = 0.5f;
		Gizmos.color = tempColor;
		Gizmos.DrawWireCube(transform.position, new Vector3((float)3, 0.1f, (float)3));
	}
	
	public virtual void Awake()
	{
		// Another trigger's Awake may call this method directly before Unity does, so the setup
		// runs only once.
		if (!bIsAwake)
		{
			bIsAwake = true;
			GameObject tempGO;
			// This needs an object named Dungeon to exist.
			if (!gDM)
			{
				tempGO = GameObject.Find("Dungeon");
				gDM = tempGO.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
			}
			//Hide the Reward if it is active at start.
			if (gReward && gReward.gameObject.activeSelf && gameObject.activeSelf)
			{
				gReward.gameObject.SetActive(false);
			}
			int i;
			int j;
			TriggerInfo tempTrigger = null;
			// Hides what each event will later reveal: the ambush enemies, the objects to enable,
			// and the escort's first object.
			for (i = 0;i < gTriggerEvents.Length; i += 1)
			{
				if (gTriggerEvents[i] != null)
				{
					if (gTriggerEvents[i].eventType == TriggerTypes.Ambush)
					{
						for (j = 0;j < gTriggerEvents[i].objectiveList.Length; j += 1)
						{
							if (gTriggerEvents[i].objectiveList[j])
							{
								gTriggerEvents[i].objectiveList[j].SetActive(false);
							}
						}
					}
					else
					{
						if (gTriggerEvents[i].eventType == TriggerTypes.EnableObjects)
						{
							for (j = 0;j < gTriggerEvents[i].eventObject.Length; j += 1)
							{
								if (gTriggerEvents[i].eventObject[j])
								{
									// A trigger among the objects to enable is woken here, before
									// it is switched off, so that its own hiding and caching run
									// now rather than only when it is later enabled.
									tempTrigger = gTriggerEvents[i].eventObject[j].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
									if (tempTrigger)
									{
										tempTrigger.Awake();
									}
									gTriggerEvents[i].eventObject[j].SetActive(false);
								}
							}
						}
						else
						{
							if (gTriggerEvents[i].eventType == TriggerTypes.StartEscort && gTriggerEvents[i].eventObject.Length > 0 && gTriggerEvents[i].eventObject[0])
							{
								gTriggerEvents[i].eventObject[0].SetActive(false);
							}
						}
					}
				}
			}
			//Get a list of all triggers for easier checking later.
			GameObject TriggerGO = GameObject.Find("Dungeon/Triggers");
			if (TriggerGO)
			{
				Component[] allTriggersTemp;
				allTriggersTemp = TriggerGO.transform.GetComponentsInChildren(typeof(TriggerInfo));
				allTriggers = new TriggerInfo[allTriggersTemp.Length];
				for (i = 0;i < allTriggersTemp.Length; i += 1)
				{
					allTriggers[i] = allTriggersTemp[i] as TriggerInfo;
				}
			}
		}
	}
	
	public virtual void Trigger(Transform targetObj)
	{
		Trigger(targetObj, false);
	}

	/// <summary>
	/// An unforced call needs a target that has an EntityInfo; enemies are refused unless this is
	/// an objective trigger. forceTrigger, which CheckMSTriggerObjectives uses, skips every target
	/// check.
	/// </summary>
	public virtual void Trigger(Transform targetObj, bool forceTrigger)
	{
		bool bDestroyTrigger = false;
		int i;
		int j;
		// Multi-state triggers fire only through CheckMSTriggerObjectives, which sets
		// bMSObjectivesComplete first, also when it reverses them.
		if (bMultiStateObjective && !bMSObjectivesComplete)
		{
			Debug.Log("Haven't Achieved MS Objectives!");
			return;
		}
		if (!targetObj && !forceTrigger)
		{
			return;
		}
		if (!forceTrigger)
		{
			EntityInfo tempEntity = targetObj.GetComponent(typeof(EntityInfo)) as EntityInfo;
			// A missing EntityInfo, or an enemy on a non-objective trigger, ends the call here
			// unless the trigger is multi-state.
			if (!tempEntity || (tempEntity.IsEnemy && !bObjective))
			{
				if (!bMultiStateObjective)
				{
					return;
				}
			}
			// Each call removes targetObj from gObjectiveList. With two listed objects, the first
			// arrival returns here, and the second spawns the reward at its own x and z with y set
			// to 0.
			if (bObjective && !CheckFinalObjective(targetObj))
			{
				return;
			}
			if (bObjective && CheckFinalObjective(targetObj))
			{
				Debug.Log("Spawn Reward!");
				SpawnReward(new Vector3(targetObj.position.x, 0, targetObj.position.z));
			}
		}
		// With no events and at least one link, the trigger only forwards the call to each active
		// linked trigger, and none of the cleanup below runs.
		if (gTriggerEvents.Length == 0 && gLinkedTriggers.Length >= 1)
		{
			//This is strictly a linked trigger
			for (i = 0;i < gLinkedTriggers.Length; i += 1)
			{
				if (gLinkedTriggers[i].gameObject.active)
				{
					TriggerInfo tempTrigger = gLinkedTriggers[i].GetComponent(typeof(TriggerInfo)) as TriggerInfo;
					tempTrigger.Trigger(targetObj, forceTrigger);
				}
			}
		}
		else
		{
			// Events run in array order. Most of them queue a method name on a target object
			// through the DungeonMaster, so the queue keeps the same order.
			for (i = 0;i < gTriggerEvents.Length; i += 1)
			{
				TriggerEvent tempTriggerEvent = gTriggerEvents[i];
				Debug.Log(this + ": " + tempTriggerEvent.eventType);
				switch (tempTriggerEvent.eventType)
				{
					case TriggerTypes.Event:
						if (tempTriggerEvent.cutsceneObject)
						{
							gDM.myGUI.BeginEvent(tempTriggerEvent.cutsceneObject);
						}
						break;
					case TriggerTypes.Notification:
						Debug.Log("Triggered a Notification");
						gDM.AdjustableNotification(true, gNotificationPosition, gNotificationSize, tempTriggerEvent.notificationText, (GameObject)null);
						break;
					case TriggerTypes.Teleport:
						Debug.Log("Triggered a TELEPORT! " + gDM);
						// This needs a child named Teleporter. The first queued call gives that
						// child's ActivateTeleporter the destination; the second gives the
						// DungeonMaster the destination, the entity and this trigger, in that
						// order.
						Transform teleporter = transform.Find("Teleporter");
						TeleporterInfo tempTpInfo = teleporter.GetComponent(typeof(TeleporterInfo)) as TeleporterInfo;
						Transform[] myArray = new Transform[3];
						myArray[0] = tempTriggerEvent.teleportLocation;
						myArray[1] = targetObj;
						myArray[2] = transform;
						gDM.AddEventToQueue(teleporter.gameObject, "ActivateTeleporter", tempTriggerEvent.teleportLocation);
						gDM.AddEventToQueue(gDM.gameObject, "Teleport", myArray);
						if (gDestroyOnTrigger)
						{
							bDestroyTrigger = true;
						}
						break;
					case TriggerTypes.SecretDoor:
						// In reverse, each listed door is closed. Forward, each entry raises the
						// secrets-found count, plays its animation and opens the listed secret
						// doors.
						for (j = 0;j < tempTriggerEvent.objectiveList.Length; j += 1)
						{
							if (bMSObjectivesReverse && tempTriggerEvent.objectiveList[j])
							{
								CloseSecretDoor(tempTriggerEvent.objectiveList[j]);
							}
							else
							{
								gDM.statSecretsFound += 1;
								tempTriggerEvent.objectiveList[j].animation.Play();
								TriggerSecretDoors(tempTriggerEvent);
							}
						}
						// With boolean1 set, a localized message is shown and the camera shakes.
						if (tempTriggerEvent.boolean1)
						{
							gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 232));
							gDM.ShakeCamera(1f);
						}
						break;
					case TriggerTypes.CloseSecretDoor:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							// In reverse, this plays the object's animation and reopens it instead
							// of closing it.
							if (bMSObjectivesReverse && tempTriggerEvent.eventObject[j])
							{
								tempTriggerEvent.eventObject[j].animation.Play();
								SecretDoorInfo tempReverseDoorInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
								if (tempReverseDoorInfo)
								{
									tempReverseDoorInfo.OpenDoor();
								}
							}
							else
							{
								CloseSecretDoor(tempTriggerEvent.eventObject[j]);
							}
						}
						if (tempTriggerEvent.boolean1)
						{
							gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 232));
							gDM.ShakeCamera(1f);
						}
						break;
					case TriggerTypes.OpenDoor:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							// OpenDoor and CloseDoor swap their queued calls when reversing.
							if (bMSObjectivesReverse && tempTriggerEvent.eventObject[j])
							{
								gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "CloseDoor", null);
							}
							else
							{
								if (tempTriggerEvent.eventObject[j])
								{
									gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "EventOpenDoor", null);
								}
								else
								{
									Debug.Log("No Door Found!");
								}
							}
						}
						break;
					case TriggerTypes.CloseDoor:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							if (bMSObjectivesReverse && tempTriggerEvent.eventObject[j])
							{
								gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "EventOpenDoor", null);
							}
							else
							{
								if (tempTriggerEvent.eventObject[j])
								{
									gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "CloseDoor", null);
									// With boolean1 set, a LockDoor call carrying int1 is queued
									// after the close.
									if (tempTriggerEvent.boolean1)
									{
										gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "LockDoor", tempTriggerEvent.int1);
									}
								}
								else
								{
									Debug.Log("No Door Found!");
								}
							}
						}
						break;
					case TriggerTypes.UnlockDoor:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							if (tempTriggerEvent.eventObject[j])
							{
								gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "UnlockDoor", null);
							}
							else
							{
								Debug.Log("No Door Found!");
							}
						}
						break;
					case TriggerTypes.ToggleAnyDoor:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							if (tempTriggerEvent.eventObject[j])
							{
								DoorInfo tempDoorInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(DoorInfo)) as DoorInfo;
								SecretDoorInfo tempSecretDoorInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
								// A plain door is checked before a secret door, and objects with
								// neither component are skipped.
								if (tempDoorInfo)
								{
									if (tempDoorInfo.bOpen)
									{
										Debug.Log("Toggle Any Door - Close Door");
										gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "CloseDoor", null);
										if (tempTriggerEvent.boolean1)
										{
											gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "LockDoor", tempTriggerEvent.int1);
										}
									}
									else
									{
										Debug.Log("Toggle Any Door - Open Door");
										gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "EventOpenDoor", null);
									}
								}
								else
								{
									if (tempSecretDoorInfo)
									{
										if (tempSecretDoorInfo.bOpen)
										{
											Debug.Log("Toggle Any Door - Close Secret Door: " + tempTriggerEvent.eventObject[j]);
											// The secret door is switched on first if it is
											// inactive, so that it can be closed.
											if (!tempTriggerEvent.eventObject[j].activeSelf)
											{
												tempTriggerEvent.eventObject[j].SetActive(true);
											}
											CloseSecretDoor(tempTriggerEvent.eventObject[j]);
										}
										else
										{
											Debug.Log("Toggle Any Door - Open Secret Door");
											gDM.AddEventToQueue(tempTriggerEvent.eventObject[j], "EventOpenDoor", null);
										}
									}
								}
							}
						}
						break;
					case TriggerTypes.Ambush:
						Debug.LogWarning("AMBUSH!!!");
						bTriggered = true;
						gDM.PlaySound(gDM.gameSoundEffects.ambushed);
						// A nonzero float1 queues SetQueueTimer first, and boolean1 queues the
						// smoke, both ahead of the enemy spawn.
						if (tempTriggerEvent.float1 != 0)
						{
							gDM.AddEventToQueue(gDM.gameObject, "SetQueueTimer", tempTriggerEvent.float1);
						}
						if (tempTriggerEvent.boolean1)
						{
							gDM.AddEventToQueue(gDM.gameObject, "AmbushSmoke", tempTriggerEvent.objectiveList);
						}
						gDM.AddEventToQueue(gDM.gameObject, "AmbushSpawnEnemies", tempTriggerEvent.objectiveList);
						break;
					case TriggerTypes.SpawnEnemies:
						// When reversing, continue moves on to the next event, so no enemies
						// spawn. This case needs an object named Reanimator.
						if (bMSObjectivesReverse && tempTriggerEvent.eventObject[0])
						{
							continue;
						}
						GameObject GO;
						GO = GameObject.Find("Reanimator");
						Reanimator tempReanimator = GO.GetComponent(typeof(Reanimator)) as Reanimator;
						tempReanimator.ReanimateWithNum(tempTriggerEvent.spawnTiles, tempTriggerEvent.int1, Vector3.zero);
						break;
					case TriggerTypes.StartEscort:
						// Awake hid the escort's object, so it is switched back on before the
						// escort is queued.
						if (!tempTriggerEvent.eventObject[0].activeSelf)
						{
							tempTriggerEvent.eventObject[0].SetActive(true);
						}
						gDM.AddEventToQueue(gDM.gameObject, "StartEscort", tempTriggerEvent.eventObject[0]);
						break;
					case TriggerTypes.EnableObjects:
						// Enable and Disable swap their effect when reversing, which also needs
						// eventObject[0] to be set. bTriggered follows the forward state.
						if (bMSObjectivesReverse && tempTriggerEvent.eventObject[0])
						{
							bTriggered = false;
							for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
							{
								tempTriggerEvent.eventObject[j].SetActive(false);
							}
						}
						else
						{
							bTriggered = true;
							for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
							{
								tempTriggerEvent.eventObject[j].SetActive(true);
							}
						}
						break;
					case TriggerTypes.DisableObjects:
						if (bMSObjectivesReverse && tempTriggerEvent.eventObject[0])
						{
							bTriggered = false;
							for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
							{
								tempTriggerEvent.eventObject[j].SetActive(true);
							}
						}
						else
						{
							bTriggered = true;
							for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
							{
								tempTriggerEvent.eventObject[j].SetActive(false);
							}
						}
						break;
					case TriggerTypes.ToggleObjects:
						// Each object is flipped; this case has no reverse form.
						bTriggered = true;
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							tempTriggerEvent.eventObject[j].SetActive(!tempTriggerEvent.eventObject[j].activeSelf);
						}
						break;
					case TriggerTypes.ToggleLever:
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							if (tempTriggerEvent.eventObject[j])
							{
								LeverInfo tempLeverInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(LeverInfo)) as LeverInfo;
								tempLeverInfo.ToggleLever();
							}
							else
							{
								Debug.Log("No Door Found!");
							}
						}
						break;
					case TriggerTypes.ToggleWater:
						TileInfo tempTileInfo = null;
						EntityInfo tempEntityInfo = null;
						bool bRaiseWater = true;
						// If any raised tile holds a non-flying entity, a message is shown and no
						// tile changes; the break ends only this scan. Otherwise every tile flips
						// between raised and lowered.
						for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
						{
							if (tempTriggerEvent.eventObject[j])
							{
								tempTileInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(TileInfo)) as TileInfo;
								//CHECK TO MAKE SURE THERE IS NOT AN ENEMY ON THIS TILE!
								if (tempTileInfo && tempTileInfo.bWaterRaised && tempTileInfo.getEntity())
								{
									tempEntityInfo = tempTileInfo.getEntity().GetComponent(typeof(EntityInfo)) as EntityInfo;
									if (tempEntityInfo && !tempEntityInfo.IsFlying)
									{
										bRaiseWater = false;
										gDM.myGUI.AddMessage(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 231));
										break;
									}
								}
							}
						}
						if (bRaiseWater)
						{
							for (j = 0;j < tempTriggerEvent.eventObject.Length; j += 1)
							{
								if (tempTriggerEvent.eventObject[j])
								{
									tempTileInfo = tempTriggerEvent.eventObject[j].GetComponent(typeof(TileInfo)) as TileInfo;
									if (tempTileInfo)
									{
										if (tempTileInfo.bWaterRaised)
										{
											tempTileInfo.LowerWater();
										}
										else
										{
											tempTileInfo.RaiseWater();
										}
									}
								}
							}
						}
						break;
					case TriggerTypes.EndOfLevel:
						gDM.AddEventToQueue(gDM.gameObject, "EndLevel", null);
						break;
					default:
						break;
				}
			}
			// A normal run rescans the multi-state triggers. A run started by that scan, with the
			// complete flag set, clears the flag instead, so the trigger must match again before
			// it fires next time.
			if (!bMSObjectivesComplete)
			{
				CheckMSTriggerObjectives();
			}
			else
			{
				bMSObjectivesComplete = false;
			}
			if (gDestroyOnTrigger)
			{
				// A teleport trigger is deactivated through the queue, after the teleport calls
				// ahead of it. Other triggers switch off at once, together with their linked
				// triggers.
				if (bDestroyTrigger)
				{
					Debug.Log("Pushing " + this.gameObject.name + " to Dead List");
					gDM.AddEventToQueue(this.gameObject, "Deactivate", null);
					return;
				}
				if (gLinkedTriggers != null)
				{
					for (i = 0;i < gLinkedTriggers.Length; i += 1)
					{
						gLinkedTriggers[i].gameObject.SetActive(false);
					}
				}
				Debug.Log("Pushing " + this.gameObject.name + " to Dead List");
				gameObject.SetActive(false);
			}
			bDoNotCheckMSObjectives = false;
		}
	}
	
	/// <summary>
	/// Target of the Deactivate call queued after a teleport.
	/// </summary>
	public virtual void Deactivate()
	{
		Debug.Log("Deactivating " + this.gameObject.name);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Does nothing if there is no child named Teleporter.
	/// </summary>
	public virtual void ShowTeleporter(bool show)
	{
		Transform teleporter = transform.Find("Teleporter");
		if (teleporter)
		{
			teleporter.gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// A full match fires the trigger forward with the complete flag set. A mismatch on a trigger
	/// whose complete flag is still set fires it with bMSObjectivesReverse set. Example: with
	/// targets (true, false), lever states (true, false) fire it, while (true, true) do not.
	/// </summary>
	public virtual void CheckMSTriggerObjectives()
	{
		if (!bDoNotCheckMSObjectives)
		{
			bDoNotCheckMSObjectives = true;
		}
		else
		{
			return;
		}
		Debug.Log("CheckMSTriggerObjectives()");
		GameObject TriggerGO;
		int i;
		TriggerGO = GameObject.Find("Dungeon/Triggers");
		if (TriggerGO)
		{
			Component[] allTriggersTemp;
			allTriggersTemp = TriggerGO.transform.GetComponentsInChildren(typeof(TriggerInfo));
			allTriggers = new TriggerInfo[allTriggersTemp.Length];
			for (i = 0;i < allTriggersTemp.Length; i += 1)
			{
				allTriggers[i] = allTriggersTemp[i] as TriggerInfo;
			}
		}
		foreach (TriggerInfo tempTrigger in allTriggers)
		{
			//Go through all "MultiStateObjective" Triggers;
			if (tempTrigger.bMultiStateObjective)
			{
				bool bMSObjectivesCompleteTemp = true;
				Debug.Log("CheckMSTriggerObjectives() - " + tempTrigger.gameObject.name);
				for (i = 0;i < tempTrigger.gObjectiveList.Length; i += 1)
				{
					LeverInfo tempLeverInfo = tempTrigger.gObjectiveList[i].GetComponent(typeof(LeverInfo)) as LeverInfo;
					if ((tempLeverInfo != null))
					{
						if ((tempLeverInfo.bPulledDown != tempTrigger.gObjectiveBoolList[i]))
						{
							bMSObjectivesCompleteTemp = false;
						}
					}
					else
					{
						if ((tempTrigger.gObjectiveList[i].activeSelf != tempTrigger.gObjectiveBoolList[i]))
						{
							bMSObjectivesCompleteTemp = false;
						}
					}
				}
				Debug.Log("success? " + bMSObjectivesCompleteTemp);
				if (bMSObjectivesCompleteTemp)
				{
					Transform targetObj = null;
					tempTrigger.bMSObjectivesComplete = true;
					tempTrigger.bDoNotReverse = true;
					tempTrigger.Trigger(targetObj, true);
					tempTrigger.bDoNotReverse = false;
				}
				else
				{
					if (!bMSObjectivesCompleteTemp && tempTrigger.bMSObjectivesComplete && !bDoNotReverse)
					{
						Debug.Log("REVERSE THE PROCESS!");
						tempTrigger.bMSObjectivesReverse = true;
						Transform targetObj = null;
						tempTrigger.Trigger(targetObj, true);
						tempTrigger.bMSObjectivesReverse = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Walks backwards, so that RemoveAt indices stay valid while every entry whose transform is
	/// targetObj is removed, then keeps the rest. Example: [A, B] with target A leaves [B] and
	/// returns false; target B then leaves an empty list and returns true. An empty list returns
	/// true at once.
	/// </summary>
	public virtual bool CheckFinalObjective(Transform targetObj)
	{
		int i;
		gObjectiveCopy.Clear();
		for (i = 0;i < gObjectiveList.Length; i += 1)
		{
			gObjectiveCopy.Add(gObjectiveList[i]);
		}
		for (i = gObjectiveList.Length - 1; i >= 0; i += -1)
		{
			if (gObjectiveList[i].transform == targetObj)
			{
				gObjectiveCopy.RemoveAt(i);
			}
		}
		gObjectiveList = (GameObject[])gObjectiveCopy.ToBuiltin(typeof(GameObject));
		return gObjectiveList == null || gObjectiveList.Length <= 0;
	}
	
	public virtual void SpawnReward(Vector3 rewardPos)
	{
		// Does nothing without a reward; otherwise moves the chest, shows it and updates the
		// entity layer at that position.
		if (gReward)
		{
			gReward.transform.position = rewardPos;
			gReward.setPosition(rewardPos);
			gReward.gameObject.SetActive(true);
			gDM.EnableNodeAtPosition(rewardPos, false, TILE.LAYERS.ENTITY, (EntityInfo)null);
		}
	}

	/// <summary>
	/// Opens each listed object that has a SecretDoorInfo and returns whether any did.
	/// </summary>
	public virtual bool TriggerSecretDoors(TriggerEvent triggerEvent)
	{
		bool bSoundFX = false;
		Debug.Log("secretDoor: " + triggerEvent + " " + triggerEvent.objectiveList.Length);
		for (int i = 0;i < triggerEvent.objectiveList.Length; i += 1)
		{
			SecretDoorInfo tempSecretDoorInfo = triggerEvent.objectiveList[i].GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
			if (tempSecretDoorInfo)
			{
				bSoundFX = true;
				tempSecretDoorInfo.OpenDoor();
			}
		}
		return bSoundFX;
	}

	/// <summary>
	/// The object must have a SecretDoorInfo.
	/// </summary>
	public virtual void CloseSecretDoor(GameObject secretDoorGO)
	{
		SecretDoorInfo tempSecretDoorInfo = secretDoorGO.GetComponent(typeof(SecretDoorInfo)) as SecretDoorInfo;
		tempSecretDoorInfo.CloseDoor();
	}

	/// <summary>
	/// Restores a trigger that had fired in a saved game: it frees the reward's tile, sends
	/// EasyLoad with the save data to the reward and to ambush and enabled objects, queues escorts
	/// again, and switches itself off if single-use.
	/// </summary>
	public virtual void LoadTriggeredTrigger(SaveMessage saveMessage)
	{
		int i;
		int j;
		if (gReward)
		{
			// The lookup position is round(-z / 10) then round(x / 10); for example, x = 30 and z
			// = -50 give (5, 3).
			TileInfo tempTileInfo = gDM.GetTileInfoAtPosition(new Vector2(Mathf.Round(-gReward.transform.position.z / 10), Mathf.Round(gReward.transform.position.x / 10)));
			Debug.Log("Getting tileInfo at: " + new Vector2(gReward.transform.position.x, gReward.transform.position.z));
			if (tempTileInfo)
			{
				Debug.Log("Removing reward from: " + tempTileInfo.gameObject.name);
				tempTileInfo.gObject = null;
			}
			gReward.gameObject.SetActive(true);
			gReward.gameObject.BroadcastMessage("EasyLoad", saveMessage);
			// EasyLoad may have switched the reward off; only a reward that is still active is
			// placed again.
			if (gReward.gameObject.activeInHierarchy)
			{
				Debug.Log("spawning reward on reload: " + gReward.transform.position);
				gReward.setPosition(gReward.transform.position);
				gReward.gameObject.SetActive(true);
			}
		}
		for (i = 0;i < gTriggerEvents.Length; i += 1)
		{
			if (gTriggerEvents[i] != null)
			{
				if (gTriggerEvents[i].eventType == TriggerTypes.Ambush)
				{
					for (j = 0;j < gTriggerEvents[i].objectiveList.Length; j += 1)
					{
						if (gTriggerEvents[i].objectiveList[j])
						{
							gTriggerEvents[i].objectiveList[j].SetActive(true);
							gTriggerEvents[i].objectiveList[j].SendMessage("EasyLoad", saveMessage);
						}
					}
				}
				else
				{
					if (gTriggerEvents[i].eventType == TriggerTypes.EnableObjects)
					{
						for (j = 0;j < gTriggerEvents[i].eventObject.Length; j += 1)
						{
							if (gTriggerEvents[i].eventObject[j])
							{
								gTriggerEvents[i].eventObject[j].SetActive(true);
								gTriggerEvents[i].eventObject[j].SendMessage("EasyLoad", saveMessage);
							}
						}
					}
					else
					{
						if (gTriggerEvents[i].eventType == TriggerTypes.StartEscort)
						{
							Debug.Log("Loading Escort: ");
							gDM.AddEventToQueue(gDM.gameObject, "StartEscort", gTriggerEvents[i].eventObject[0]);
						}
					}
				}
			}
		}
		//Destroy the Trigger if it needs to (no need to save that, as it is always in view).
		if (gDestroyOnTrigger)
		{
			Debug.Log("Destroying Trigger: " + this.gameObject.name);
			gameObject.SetActive(false);
		}
	}
}
