/*
 * Plays a scripted sequence of steps stored in the sequence array: tutorial prompts, miscellaneous
 * game actions, actor moves and animations, camera moves and fades, conversations and
 * notifications. BeginEvent pauses normal play and calls NextEvent, which dismisses the current
 * step, advances the step index held on the shared EventSequenceController and starts the new
 * step. A step moves on in one of three ways: a countdown in Update for steps that do not wait for
 * input, the end of a camera animation, or a tutorial input passed to ProcessInput. That input
 * starts the NextEventIn coroutine, which resumes the sequence through ContinueEvent. When the
 * index runs past the last step, EndEvent restores the camera, HUD, walls, actors and music and
 * asks the DungeonMaster for its next queued event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class EventSequence : MonoBehaviour
{
	public EventSequence()
	{
	}

	public bool bWaitForInput;
	public SequenceContainerObject[] sequence;
	/// <summary>
	/// The step being shown. NextEvent, DismissEvent, ProcessInput and CheckForCurrentAction all
	/// reload it from sequence using the controller's gEventSequenceIndex.
	/// </summary>
	public SequenceContainerObject thisSequence;
	private Camera mainCamera;
	protected DungeonMaster gDM;
	private GameObject ezGUI;
	private GameObject uGUI;
	private GameObject gDMPathTiles;
	protected EventSequenceController gEvtController;
	private bool updateWalk;
	/// <summary>
	/// Mirrored into gDM.bEventRunning by BeginEvent, ContinueEvent and EndEvent; Update counts
	/// step timers down only while it is set.
	/// </summary>
	protected bool eventRunning;
	private bool bWaitingForInput;
	private bool bWaitingForSelection;
	private bool bWaitingForAttack;
	/// <summary>
	/// Carries a skip request from step to step. While it is set, each following step that advances
	/// on a timer gets a zero timer, until a step that waits for input or has bStopOnSkip clears
	/// it.
	/// </summary>
	public bool bSkipToNextSkippable;
	public bool isTutorial;
	public bool pauseDMOnStart;
	public bool bSelectionMade;
	public bool bActorsOn;
	/// <summary>
	/// Passed to ResumeGame when a tutorial step or EndEvent hands control back. Skipping to an
	/// END_LEVEL step and NEXT_EVENTSEQUENCE_FRONT clear it.
	/// </summary>
	public bool bTurnHudBackOn = true;
	public bool bShowCombatOnOffWhenDone;
	/// <summary>
	/// Set by NextEvent after it starts a step and cleared at the end of Update. Any further
	/// NextEvent call before that point is ignored, so a step cannot be passed over by two advances
	/// in a row.
	/// </summary>
	public bool bNoEventTillNextUpdate;
	private GameObject gNextEvent;
	private GameObject bgMusic;
	/// <summary>
	/// Set by PlayMusic; tells EndEvent to stop this object's audio and bring the background music
	/// back.
	/// </summary>
	private bool bMusicPlaying;
	private float tempMusicVol;
	private GameObject eventSequenceGO;
	private GameObject eventText;
	private GameObject eventTextUgui;
	private Animator eventTextAnimator;
	private int gTutorialTypeIndex;
	private GameObject bobbingArrow;
	/// <summary>
	/// Remaining delay of a running NextEventIn countdown. While it is above zero, NextEvent only
	/// sets it to zero instead of advancing.
	/// </summary>
	private float timeToElapse;
	/// <summary>
	/// Set by BeginCameraAnimation so that Update can watch for the end of the cutscene camera's
	/// clip.
	/// </summary>
	private bool playingCameraAnimation;
	/// <summary>
	/// Indexed by whoIsActing in actor steps and by whoIsSpeaking in conversations.
	/// </summary>
	public ActorInfo[] actorsInScene;
	private Text convoTextUgui;
	private Text convoNameUgui;
	private Text tapToContinueUgui;
	private Image convoPortraitUgui;
	private GameObject guConversation;
	private Button nextEventButtonUgui;
	private Image nextEventBImageUgui;

	/// <summary>
	/// Finds the DungeonMaster and EventSequenceController on the object named "Dungeon" and caches
	/// the uGUI conversation and continue-button references from uGUIComponents.
	/// SetTapToContinueText reads gDM, so it has to run after gDM is set.
	/// </summary>
	public virtual void Awake()
	{
		GameObject gameObject = GameObject.Find("Dungeon");
		this.gDM = (gameObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster);
		this.gDMPathTiles = GameObject.Find("Dungeon/Path");
		this.gEvtController = (gameObject.GetComponent(typeof(EventSequenceController)) as EventSequenceController);
		this.mainCamera = this.gDM.cameraScript.GetCamera();
		this.ezGUI = GameObject.Find("EZ GUI");
		this.eventSequenceGO = GameObject.Find("Event Sequence");
		// The bobbing arrow is optional; when that child is missing, bobbingArrow stays null.
		Transform transform = this.eventSequenceGO.transform.Find("Bobbing Arrow");
		if (transform)
		{
			this.bobbingArrow = transform.gameObject;
		}
		this.eventText = GameObject.Find("Event Text");

		// Get the recused text version UI
		this.uGUI = GameObject.Find ("uGUI");
		uGUIComponents uiScript = (uGUI.GetComponent (typeof(uGUIComponents)) as uGUIComponents);
		convoTextUgui = uiScript.convoTextUgui;
		convoNameUgui = uiScript.convoNameUgui;
		tapToContinueUgui = uiScript.tapToContinueUgui;
		convoPortraitUgui = uiScript.convoPortraitUgui;
		guConversation = uiScript.guConversation;
		nextEventButtonUgui = uiScript.nextEventButtonUgui;
		nextEventBImageUgui = uiScript.nextEventBImageUgui;
		eventTextUgui = uiScript.eventTextUgui;
		eventTextAnimator = uiScript.eventTextAnimator;
		SetTapToContinueText ();
	}

	public virtual void Start()
	{
		// Fetches the camera again once every Awake in the scene has run.
		this.mainCamera = this.gDM.cameraScript.GetCamera();
	}

	public virtual void Update()
	{
		// A step with bDontWaitForInput counts its own nextEventTimer down while the game is not
		// paused and advances once the timer falls below zero. A timer of 1.5 advances after about
		// 1.5 seconds of unpaused play; a timer of 0 advances on the next frame.
		if (this.eventRunning)
		{
			SequenceContainerObject sequenceContainerObject = this.thisSequence;
			bool bDontWaitForInput = sequenceContainerObject.bDontWaitForInput;
			if (!this.gDM.gPauseGame && bDontWaitForInput)
			{
				sequenceContainerObject.nextEventTimer = sequenceContainerObject.nextEventTimer - Time.deltaTime;
				if (!(this.thisSequence.nextEventTimer >= 0f))
				{
					this.NextEvent(this.bSkipToNextSkippable, false);
				}
			}
		}
		if (this.playingCameraAnimation)
		{
			// Only camera animations flagged nextEventOnEnd advance the sequence. The flag is
			// polled every frame until the cutscene camera's animation stops playing.
			if (this.thisSequence.cameraSequence.nextEventOnEnd)
			{
				bool isPlaying = this.gEvtController.cutsceneCamera.animation.isPlaying;
				if (!isPlaying)
				{
					this.playingCameraAnimation = false;
					this.NextEvent(this.bSkipToNextSkippable, false);
				}
			}
		}
		if (this.bNoEventTillNextUpdate)
		{
			// Cleared last, so NextEvent calls made earlier in this Update stay blocked.
			this.bNoEventTillNextUpdate = false;
		}
	}

	/// <summary>
	/// Prepares the dungeon for a sequence and starts its first step. gDM and the controller are
	/// looked up again when gDM is unset. In the HD version the cutscene camera uses the forward
	/// rendering path.
	/// </summary>
	public virtual void BeginEvent(GameObject eventObject)
	{
		if (!this.gDM)
		{
			GameObject gameObject = GameObject.Find("Dungeon");
			this.gDM = (gameObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster);
			this.gEvtController = (gameObject.GetComponent(typeof(EventSequenceController)) as EventSequenceController);
		}
		Dungeon dungeon = this.gDM.GetComponent(typeof(Dungeon)) as Dungeon;
		bool bHdVersion = dungeon.bHdVersion;
		if (bHdVersion)
		{
			this.gEvtController.cutsceneCamera.renderingPath = RenderingPath.Forward;
		}
		this.gDM.eventRunningGO = this;
		// Walls are saved before they are cleared, and EndEvent brings them back with
		// RestoreHiddenWalls.
		this.gDM.SaveWalls();
		this.gDM.ClearWalls();
		this.gDMPathTiles.SetActive (false);
		this.bShowCombatOnOffWhenDone = false;
		this.gDM.myGUI.SetSkipButton(true);
		if (this.pauseDMOnStart)
		{
			this.gDM.PauseDM(true);
		}
		this.gDM.SetBlockInput(true);

		// Starting at -1 makes the first NextEvent move to step 0 and skip DismissEvent, which
		// runs only for an index inside the array.
		this.gEvtController.gEventSequenceIndex = -1;
		Debug.Log ("Turning on NextEvent uGUI Button. BeginEvent()");
		// -> Enable uGUI Continue Button
		this.nextEventButtonUgui.interactable = true;
		this.nextEventBImageUgui.enabled = true;
		Text component = (Text)this.eventTextUgui.GetComponent(typeof(Text));
		component.text = " ";
		RectTransform eventTextGUITransform = (RectTransform)this.eventTextUgui.GetComponent(typeof(RectTransform));
		// The event text sits at y 69 during the sequence; EndEvent moves it to y 1000.
		eventTextGUITransform.anchoredPosition = new Vector2(0f, 69f);
		this.gDM.myGUI.SetMainHUD(false, false, true);
		this.eventRunning = true;
		this.gDM.bEventRunning = true;
		this.NextEvent(false, false);
	}

	/// <summary>
	/// Undoes what BeginEvent set up and hands control back to the game.
	/// </summary>
	public virtual void EndEvent()
	{
		Debug.Log ("END EVENT - " + gameObject.name);
		this.gDMPathTiles.SetActive (true);
		this.bgMusic = GameObject.Find ("BG Music");
		eventText.transform.position = new Vector3 (0, -1000, 0);

		Debug.Log ("Turning off uGUI CombatOnOff: " + bShowCombatOnOffWhenDone + " bFreeMove: " + gDM.bFreeMove);
		RectTransform eventTextGUITransform = (RectTransform)eventTextUgui.GetComponent(typeof(RectTransform));
		eventTextGUITransform.anchoredPosition = new Vector2 (0, 1000);

		// The combat on/off text stays visible after the sequence only in free-move mode, and only
		// when a SHOW_COMBATONOFF_WHEN_DONE step set the flag; BeginEvent clears that flag.
		if (this.gDM.bFreeMove) {
			this.gDM.combatOnOffText.gameObject.SetActive(this.bShowCombatOnOffWhenDone);
		} else {
			this.gDM.combatOnOffText.gameObject.SetActive(false);
		}

		this.gDM.myGUI.SetTutorialMessage (" ");
		this.eventRunning = false;

		Debug.Log ("Turning off NextEvent uGUI Button. EndEvent()");
		// -> Disable uGUI Continue Button
		this.nextEventButtonUgui.interactable = false;
		this.nextEventBImageUgui.enabled = false;

		mainCamera.enabled = true;

		// reset camera position/rotation to play camera (if needed)
		this.gEvtController.cutsceneCamera.transform.position = mainCamera.transform.position;
		this.gEvtController.cutsceneCamera.transform.rotation = mainCamera.transform.rotation;
		this.gEvtController.cutsceneCamera.enabled = false;

		this.gDM.SetBlockInput(false);
		this.gDM.myGUI.ResumeGame(bTurnHudBackOn);
		this.gDM.PauseDM (false);
		this.gDM.SetSelectionTargets (null, null);
		this.gDM.myGUI.SetSkipButton (false);

		TurnActorsOff ();
		this.gDM.bEventRunning = false;
		eventRunning = false;
		// When PlayMusic ran during the sequence, this object's clip is stopped and faded to zero.
		// The background music fades back to musicVol over one second and is restarted.
		if (this.bMusicPlaying)
		{
			this.audio.Stop();

			iTween.AudioTo(this.gameObject, 0f, 1f, 1); // stops music fading in sound if that's the next scene
			iTween.AudioTo(this.bgMusic, PlayerPrefsScript.musicVol, 1f, 1); // fade previous bgMusic back in

			AudioSource audioBGMusic = bgMusic.GetComponent(typeof(AudioSource)) as AudioSource;
			audioBGMusic.Play();
		}
		this.gDM.RestoreHiddenWalls();
		// The next queued event is requested only after everything else has been reset.
		this.gDM.NextEventFromQueue();
	}

	/// <summary>
	/// Resumes the current sequence after a tutorial step has finished. Unlike BeginEvent it keeps
	/// the step index, so NextEvent moves to the step after the tutorial one.
	/// </summary>
	public virtual void ContinueEvent()
	{
		// -> Enable uGUI Continue Button
		this.nextEventButtonUgui.interactable = true;
		this.nextEventBImageUgui.enabled = true;

		if (!this.gDM)
		{
			GameObject gameObject = GameObject.Find("Dungeon");
			this.gDM = (gameObject.GetComponent(typeof(DungeonMaster)) as DungeonMaster);
			this.gEvtController = (gameObject.GetComponent(typeof(EventSequenceController)) as EventSequenceController);
		}
		this.gDM.SetBlockInput(true);
		DungeonCamera component = this.gDM.gCamera.GetComponent(typeof(DungeonCamera)) as DungeonCamera;
		this.eventRunning = true;
		this.gDM.bEventRunning = true;
		this.NextEvent(false, false);
	}

	/// <summary>
	/// Swaps the live dungeon for the cutscene actors. Once bActorsOn is set, a second call changes
	/// nothing.
	/// </summary>
	public virtual void TurnActorsOn()
	{
		bool bActorsOn = this.bActorsOn;
		if (!bActorsOn)
		{
			GameObject gameObject = GameObject.Find("Dungeon/Path");
			Component[] componentsInChildren = null;
			if (gameObject != null)
			{
				componentsInChildren = gameObject.transform.GetComponentsInChildren(typeof(MeshRenderer), true);
			}
			GameObject gameObject2 = GameObject.Find("Dungeon/Indicator");
			Component[] componentsInChildren2 = null;
			if (gameObject2 != null)
			{
				componentsInChildren2 = gameObject2.transform.GetComponentsInChildren(typeof(MeshRenderer), true);
			}
			MeshRenderer meshRenderer = null;
			if (!RuntimeServices.EqualityOperator(componentsInChildren, null))
			{
				foreach (object obj in componentsInChildren)
				{
					object item = obj;
					if (!(item is MeshRenderer))
					{
						item = RuntimeServices.Coerce(item, typeof(MeshRenderer));
					}
					meshRenderer = (MeshRenderer)item;
					meshRenderer.enabled = false;
				}
			}
			if (componentsInChildren2 != null)
			{
				foreach (object obj2 in componentsInChildren2)
				{
					object item2 = obj2;
					if (!(item2 is MeshRenderer))
					{
						item2 = RuntimeServices.Coerce(item2, typeof(MeshRenderer));
					}
					meshRenderer = (MeshRenderer)item2;
					meshRenderer.enabled = false;
				}
			}
			GameObject gameObject3 = GameObject.Find("Dungeon/Dynamic");
			Component[] componentsInChildren3 = gameObject3.transform.GetComponentsInChildren(typeof(Transform), true);
			EntityInfo entityInfo = null;
			foreach (Transform component in componentsInChildren3)
			{
				entityInfo = (component.GetComponent(typeof(EntityInfo)) as EntityInfo);
				// Only entities with health above zero are hidden, so dead ones keep whatever
				// state they already have.
				if (entityInfo && entityInfo.getHealth() > 0)
				{
					component.gameObject.SetActiveRecursively(false);
				}
			}
			// In a dungeon with a GKDungeonMaster, the living goblins in GoblinPool and the
			// GoblinKing are lifted to y 1000 instead of being deactivated.
			if ((GKDungeonMaster)this.gDM.GetComponent(typeof(GKDungeonMaster)) != null)
			{
				gameObject3 = GameObject.Find("GoblinPool");
				componentsInChildren3 = gameObject3.transform.GetComponentsInChildren(typeof(Transform), true);
				foreach (Transform component2 in componentsInChildren3)
				{
					entityInfo = (component2.GetComponent(typeof(EntityInfo)) as EntityInfo);
					if (entityInfo && entityInfo.getHealth() > 0)
					{
						Vector3 position = component2.position;
						position.y = 1000;
						component2.position = position;
					}
				}
				Transform transform = gameObject3.transform.Find("GoblinKing");
				if (transform)
				{
					Vector3 position2 = transform.position;
					position2.y = 1000;
					transform.position = position2;
				}
			}
			int j = 0;
			int length = this.actorsInScene.Length;
			while (j < length)
			{
				GameObject gameObject4 = this.actorsInScene[j].gameObject;
				gameObject4.SetActiveRecursively(true);
				// Outside the HD version, every light under each actor is switched off.
				if (!this.gDM.GetDungeon().bHdVersion)
				{
					Component[] componentsInChildren4 = this.actorsInScene[j].transform.GetComponentsInChildren(typeof(Light), true);
					foreach (Light light in componentsInChildren4)
					{
						GameObject gameObject5 = light.gameObject;
						gameObject5.active = false;
					}
				}
				// Each actor starts in its Idle01 animation.
				this.actorsInScene[j].gameObject.animation.Play("Idle01");
				j++;
			}
		}
		this.bActorsOn = true;
	}

	/// <summary>
	/// Reverses TurnActorsOn. Path and indicator renderers come back, living dynamic entities are
	/// reactivated with trail renderers off and lights on, and every actor is deactivated. Nothing
	/// happens when the actors are already off.
	/// </summary>
	public virtual void TurnActorsOff()
	{
		Debug.Log ("TurnActorsOff() " + bActorsOn);
		if (this.bActorsOn)
		{
			GameObject gameObject = GameObject.Find("Dungeon/Path");
			Component[] componentsInChildren = null;
			if (gameObject)
			{
				componentsInChildren = gameObject.transform.GetComponentsInChildren(typeof(MeshRenderer), true);
			}
			GameObject gameObject2 = GameObject.Find("Dungeon/Indicator");
			Component[] componentsInChildren2 = null;
			if (gameObject2)
			{
				componentsInChildren2 = gameObject2.transform.GetComponentsInChildren(typeof(MeshRenderer), true);
			}
			MeshRenderer meshRenderer = null;
			if (componentsInChildren != null)
			{
				foreach (object obj in componentsInChildren)
				{
					object item = obj;
					if (!(item is MeshRenderer))
					{
						item = RuntimeServices.Coerce(item, typeof(MeshRenderer));
					}
					meshRenderer = (MeshRenderer)item;
					meshRenderer.enabled = true;
				}
			}
			if (componentsInChildren2 != null)
			{
				foreach (object obj2 in componentsInChildren2)
				{
					object item2 = obj2;
					if (!(item2 is MeshRenderer))
					{
						item2 = RuntimeServices.Coerce(item2, typeof(MeshRenderer));
					}
					meshRenderer = (MeshRenderer)item2;
					meshRenderer.enabled = true;
				}
			}
			Debug.Log ("Turning dynamic characters on...");
			GameObject gameObject3 = GameObject.Find("Dungeon/Dynamic");
			Component[] componentsInChildren3 = gameObject3.transform.GetComponentsInChildren(typeof(Transform), true);
			EntityInfo entityInfo = null;
			foreach (Transform component in componentsInChildren3)
			{
				entityInfo = (component.GetComponent(typeof(EntityInfo)) as EntityInfo);
				if (entityInfo && entityInfo.getHealth() > 0)
				{
					component.gameObject.SetActiveRecursively(true);
					entityInfo.ToggleTrailRenderers(false, null);
					entityInfo.ToggleLights(true);
				}
			}
			int k = 0;
			int length = this.actorsInScene.Length;
			while (k < length)
			{
				this.actorsInScene[k].gameObject.SetActiveRecursively(false);
				k++;
			}
		}
		this.bActorsOn = false;
	}

	/// <summary>
	/// bSkipToNext skips forward through steps that advance on a timer; bSkipToEnd jumps to the
	/// last step.
	/// </summary>
	public virtual void NextEvent(bool bSkipToNext, bool bSkipToEnd)
	{
		bool flag = this.bNoEventTillNextUpdate;
		if (!flag)
		{
			Debug.Log ("NEXT EVENT: Dismissing: " + this.gEvtController.gEventSequenceIndex + ", bSkipToNext: " + bSkipToNext + ", " + bSkipToEnd);
			this.gDM.combatOnOffText.gameObject.SetActive (false);
			// While a NextEventIn delay is counting down, a call only ends the delay. The
			// coroutine then resumes through ContinueEvent, so the sequence does not advance
			// twice.
			if (this.timeToElapse > 0)
			{
				this.timeToElapse = 0;
			}
			else
			{
				this.playingCameraAnimation = false;
				if ((this.gEvtController.gEventSequenceIndex > -1) && (this.gEvtController.gEventSequenceIndex < this.sequence.Length))
				{
					this.DismissEvent();
				}
				// Example with 5 steps. In a tutorial the index becomes 4 and the last step still
				// runs. Otherwise the index becomes 5, which sends control to EndEvent below,
				// after EndLevel has run if that last step is END_LEVEL.
				if (bSkipToEnd)
				{
					if (this.isTutorial)
					{
						this.gEvtController.gEventSequenceIndex = (this.sequence.Length - 1);
					}
					else
					{
						this.gEvtController.gEventSequenceIndex = this.sequence.Length;
						this.eventRunning = false;
					}
					this.thisSequence = this.sequence[this.sequence.Length - 1];
					SequenceContainerObject sequenceContainerObject = this.thisSequence;
					if (!this.isTutorial && sequenceContainerObject.sequenceType == SEQUENCE_TYPES.MISC_ACTION && sequenceContainerObject.miscSequence.miscAction == MISC_ACTIONS.END_LEVEL)
					{
						this.bTurnHudBackOn = false; // the end panel stays without the HUD, as when the step is played
						this.gDM.EndLevel();
					}
				}
				else
				{
					this.gEvtController.gEventSequenceIndex = this.gEvtController.gEventSequenceIndex + 1;
				}
				if (this.gEvtController.gEventSequenceIndex < this.sequence.Length)
				{
					this.thisSequence = this.sequence[this.gEvtController.gEventSequenceIndex];
					
					//If the current sequence has been marked disabled, go to the next sequence.
					if (thisSequence.disabled)
					{
						NextEvent(false, false); //hopefully it's not all disabled
						return;
					}

					// A step that advances on a timer and is not marked bStopOnSkip gets a zero
					// timer, so Update moves past it on the next frame and the skip carries on.
					// The first step that waits for input or stops on skip ends the chain.
					if (bSkipToNext || bSkipToNextSkippable)
					{
						if (!this.thisSequence.bStopOnSkip && this.thisSequence.bDontWaitForInput)
						{
							Debug.Log ("NextEvent() - setting skippable event to 0.0 timer " + bSkipToNext + ", " + bSkipToNextSkippable);
							this.bSkipToNextSkippable = true;
							this.thisSequence.bDontWaitForInput = true;
							this.thisSequence.nextEventTimer = 0f;
						}
						else
						{
							this.bSkipToNextSkippable = false;
						}
					}
					SequenceContainerObject sequenceContainerObject = this.thisSequence;
					SEQUENCE_TYPES sequenceType = sequenceContainerObject.sequenceType;
					// A tutorial step gives control back to the player: the game resumes, input is
					// unblocked and the sequence waits for ProcessInput.
					if (sequenceType == SEQUENCE_TYPES.TUTORIAL_ACTION)
					{
						this.gEvtController.cutsceneCamera.enabled = false;
						this.gDM.SetBlockInput(false);
						this.gDM.myGUI.ResumeGame(bTurnHudBackOn);
						this.gDM.PauseDM (false);
						this.gDM.myGUI.SetSkipButton (false);
						this.eventRunning = true;
						this.bWaitingForInput = true;

						// -> Disable uGUI Continue Button
						this.nextEventButtonUgui.interactable = false;
						this.nextEventBImageUgui.enabled = false;
						bool bConsoleControls = this.gDM.bConsoleControls;
						// The pointer is shown only when the step enables it for the active
						// control scheme (console, PC or touch). ShowPointer has an empty body in
						// this class.
						if (bConsoleControls)
						{
							if (this.thisSequence.tutorialSequence.bConsoleCursor)
							{
								this.ShowPointer(this.thisSequence.tutorialSequence.pos);
							}
						}
						else
						{
							if (PlayerPrefsScript.PCControls)
							{
								if (this.thisSequence.tutorialSequence.bPCCursor)
								{
									this.ShowPointer(this.thisSequence.tutorialSequence.pos);
								}
							}
							else
							{
								if (!PlayerPrefsScript.PCControls)
								{
									if (this.thisSequence.tutorialSequence.bTouchCursor)
									{
										this.ShowPointer(this.thisSequence.tutorialSequence.pos);
									}
								}
							}
						}
						// uniqueID holds one message per control scheme: index 3 for OUYA devices,
						// 2 for console controls, 1 for PC controls and 0 for touch.
						if (SystemInfo.deviceModel.Contains("OUYA"))
						{
							this.gDM.myGUI.SetTutorialMessage(
								DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
									  this.thisSequence.tutorialSequence.uniqueID[3]));
						}
						else
						{
							if (this.gDM.bConsoleControls)
							{
								this.gDM.myGUI.SetTutorialMessage(
									DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
										                     this.thisSequence.tutorialSequence.uniqueID[2]));
							}
							else
							{
								if (PlayerPrefsScript.PCControls)
								{
									this.gDM.myGUI.SetTutorialMessage(
										DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
											                 this.thisSequence.tutorialSequence.uniqueID[1]));
								}
								else
								{
									this.gDM.myGUI.SetTutorialMessage(
										DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
											                 this.thisSequence.tutorialSequence.uniqueID[0]));
								}
							}
						}
						TUTORIAL_ACTIONS tutorialAction = this.thisSequence.tutorialSequence.tutorialAction;
						TUTORIAL_ACTIONS tutorial_ACTIONS = tutorialAction;

						// A plain message only needs the continue button. The other actions set
						// the flags that WaitingForSelection and WaitingForAttack report. Actions
						// not listed here, such as waiting for zoom, only wait for ProcessInput.
						if (tutorial_ACTIONS == TUTORIAL_ACTIONS.MESSAGE)
						{
							this.nextEventButtonUgui.interactable = true;
							this.nextEventBImageUgui.enabled = true;
						}
						else
						{

							if (tutorial_ACTIONS == TUTORIAL_ACTIONS.WAIT_FOR_SELECTION)
							{
								this.gDM.myGUI.SetMainHUD(false, false, true);
								this.bWaitingForSelection = true;
								this.gDM.SetTargetObject(this.thisSequence.tutorialSequence.@object);

								// The second selection target is optional.
								if ((GameObject)this.thisSequence.tutorialSequence.object2)
								    this.gDM.SetSelectionTargets(this.thisSequence.tutorialSequence.@object.transform, this.thisSequence.tutorialSequence.object2.transform);
								else
									this.gDM.SetSelectionTargets(this.thisSequence.tutorialSequence.@object.transform, null);

								// With boolean1 set, the arrow is placed over the target at
								// arrowHeight.
								if (this.thisSequence.tutorialSequence.boolean1)
								{
									Vector3 vector = this.thisSequence.tutorialSequence.@object.transform.position;
									this.bobbingArrow.transform.position = new Vector3(vector.x, this.thisSequence.tutorialSequence.arrowHeight, vector.z);
									this.bobbingArrow.SetActiveRecursively(true);
								}
							} 
							else 
							{
								if (tutorial_ACTIONS == TUTORIAL_ACTIONS.WAIT_FOR_CONFIRMATION)
								{
									this.gDM.myGUI.SetMainHUD(false, false, true);
									Debug.Log("Waiting for confirmation");
									this.bWaitingForSelection = true;
								} 
								else 
								{
									if (tutorial_ACTIONS == TUTORIAL_ACTIONS.WAIT_FOR_ATTACK)
									{
										this.bWaitingForAttack = true;
										this.bWaitingForSelection = true;
									} 
									else 
									{
										if (tutorial_ACTIONS == TUTORIAL_ACTIONS.WAIT_FOR_ROTATE)
										{
											this.gDM.myGUI.SetMainHUD(false, false, true);
										} 
										else 
										{
											if (tutorial_ACTIONS == TUTORIAL_ACTIONS.BOBBING_ARROW)
											{
												Vector3 vector = this.thisSequence.tutorialSequence.pos;
												this.bobbingArrow.transform.position = new Vector3(vector.x, this.thisSequence.tutorialSequence.arrowHeight, vector.z);
												this.bobbingArrow.SetActiveRecursively(true);
											}
										}
									}
								}
							}
						}
					}
					else
					{
						sequenceContainerObject = this.thisSequence;
						SEQUENCE_TYPES sequenceType2 = sequenceContainerObject.sequenceType;
						if (sequenceType2 == SEQUENCE_TYPES.MISC_ACTION)
						{
							MiscSequence miscSequence;
							MISC_ACTIONS miscAction3 = (miscSequence = sequenceContainerObject.miscSequence).miscAction;
							MISC_ACTIONS miscAction2 = miscAction3;
							switch (miscAction2)
							{
							case MISC_ACTIONS.SELECT_TILE:
							{
								this.SelectTile(miscSequence);
								break;
							}
							case MISC_ACTIONS.SHOW_POINTER:
							{
								this.ShowPointer(miscSequence.pos);
								break;
							}
							case MISC_ACTIONS.SET_SKIP:
							{
								// boolean1 true hides the skip button; false shows it.
								if (miscSequence.boolean1)
								{
									this.gDM.myGUI.SetSkipButton(false);
								}
								else
								{
									this.gDM.myGUI.SetSkipButton(true);
								}
								break;
							}
							case MISC_ACTIONS.HIDE_WALLS:
							{
								// boolean1 true brings hidden walls back; false saves and then
								// clears them, in the same order BeginEvent uses.
								if (miscSequence.boolean1)
								{
									this.gDM.RestoreHiddenWalls();
								}
								else
								{
									this.gDM.SaveWalls();
									this.gDM.ClearWalls();
								}
								break;
							}
							case MISC_ACTIONS.TURN_HUD:
							{
								// TURN_HUD and PAUSE_DM both read the turnHud field.
								this.gDM.myGUI.SetMainHUD(miscSequence.turnHud, false, true);
								break;
							}
							case MISC_ACTIONS.PAUSE_DM:
							{
								this.gDM.PauseDM(miscSequence.turnHud);
								break;
							}
							case MISC_ACTIONS.ENABLE_GROUP_MOVE:
							{
								this.gDM.EnableGroupMove(miscSequence.boolean1);
								break;
							}
							case MISC_ACTIONS.ACTIVATE_PLAYER:
							{
								this.ActivatePlayer(miscSequence);
								break;
							}
							case MISC_ACTIONS.INSTANTIATE_OBJECT:
							{
								UnityEngine.Object.Instantiate(miscSequence.@object, miscSequence.pos, Quaternion.identity);
								break;
							}
							case MISC_ACTIONS.FADE_TEXT:
							{
								this.eventTextUgui.SetActive(true);
								Text text = (Text) eventTextUgui.GetComponent(typeof(Text));

								// With a fade time, the animator plays the fade at speed 1 /
								// fadeTime, so fadeTime 2 gives speed 0.5. Without a time, the
								// text alpha is set at once: 1 when fade is set, 0 otherwise.
								if (miscSequence.fade && (miscSequence.fadeTime != 0f))
								{
									this.eventTextAnimator.speed = 1 / miscSequence.fadeTime;
									this.eventTextAnimator.SetInteger("State", 1);
								}
								else
								{
									if (miscSequence.fade)
									{
										float a = 1f;
										Color color = text.color;
										float num = a;
										color.a = num;
										text.color = color;
									}
									else
									{
										float a2 = 0f;
										Color color2 = text.color;
										float num2 = a2;
										color2.a = num2;
										text.color = color2;
									}
								}
								break;
							}
							case MISC_ACTIONS.SET_TEXT:
							{
								this.eventTextUgui.SetActive(true);
								Text text = (Text) eventTextUgui.GetComponent(typeof(Text));
								// A textID of -1 or less falls back to the literal string1.
								if (miscSequence.textID > -1)
								{
									text.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.EVENT, miscSequence.textID);
								}
								else
								{
									text.text = miscSequence.string1;
								}
								break;
							}
							case MISC_ACTIONS.SHOW_TEXT:
							{
								break;
							}
							case MISC_ACTIONS.MOVE_OBJECT:
							{
								if (!miscSequence.@object)
								{
									break;
								}
								// Only the object named "Event Text" is handled here. A target y
								// below -300 hides and empties the uGUI event text; nothing is
								// moved.
								if (miscSequence.@object.transform.name == "Event Text")
								{
									Text text = (Text) eventTextUgui.GetComponent(typeof(Text));
									if (!(miscSequence.pos.y >= -300f))
									{
										eventTextUgui.SetActive(false);
										text.text = string.Empty;
									}
									Debug.Log ("Not moving anything");
								}
								break;
							}
							case MISC_ACTIONS.MOVE_PLAYER_AND_SET_POS:
							{
								// Sets both the transform and the entity's own position, then
								// passes the same point to SnapCamera.
								EntityInfo entityInfo = (EntityInfo)(miscSequence.@object.GetComponent(typeof(EntityInfo)) as EntityInfo);
								miscSequence.@object.transform.position = miscSequence.pos;
								((DynamicInfo)entityInfo).setPosition(miscSequence.pos);
								this.gDM.SnapCamera(miscSequence.pos);
								break;
							}
							case MISC_ACTIONS.PLAY_MUSIC:
							{
								this.PlayMusic(miscSequence);
								break;
							}
							case MISC_ACTIONS.PLAY_SOUND:
							{
								this.PlaySound(miscSequence);
								break;
							}
							case MISC_ACTIONS.QUIT_LEVEL:
							{
								// Loads the scene at build index 0.
								Application.LoadLevel(0);
								break;
							}
							case MISC_ACTIONS.END_LEVEL:
							{
								// EndEvent runs before EndLevel, and the code after the step
								// switch still runs afterwards.
								this.EndEvent();
								this.gDM.EndLevel();
								break;
							}
							case MISC_ACTIONS.TOGGLE_OBJ_ENABLE:
							{
								// boolean2 chooses active or inactive; a missing object is
								// ignored.
								if (miscSequence.@object != null)
								{
									if (miscSequence.boolean2)
									{
										miscSequence.@object.SetActiveRecursively(true);
									}
									else
									{
										miscSequence.@object.SetActiveRecursively(false);
									}
								}
								break;
							}
							case MISC_ACTIONS.NEXT_EVENTSEQUENCE:
							{
								// NEXT_EVENTSEQUENCE hands the object to the GUI's BeginEvent; the
								// _FRONT variant below uses BeginEventImmediately instead.
								this.gDM.myGUI.BeginEvent(miscSequence.@object);
								break;
							}
							case MISC_ACTIONS.NEXT_EVENTSEQUENCE_FRONT:
							{
								// for when the game is paused, but we now need a sequence to play at the front
								this.bTurnHudBackOn = false;
								// Clearing bTurnHudBackOn keeps the HUD off when this sequence
								// ends.
								this.gDM.myGUI.BeginEventImmediately(miscSequence.@object);
								break;
							}
							case MISC_ACTIONS.PLAY_ANIMATION:
							{
								this.PlayAnimation(miscSequence.@object, miscSequence.animClip);
								break;
							}
							case MISC_ACTIONS.TOGGLE_RESET_ON_DEATH:
							{
								this.gDM.bResetOnDeath = miscSequence.boolean1;
								break;
							}
							case MISC_ACTIONS.SHOW_COMBATONOFF_WHEN_DONE:
							{
								this.bShowCombatOnOffWhenDone = true;
								break;
							}
							}
						}
						else
						{
							sequenceContainerObject = this.thisSequence;
							SEQUENCE_TYPES sequenceType3 = sequenceContainerObject.sequenceType;
							if (sequenceType3 == SEQUENCE_TYPES.ACTOR_ACTION)
							{
								ACTOR_ACTIONS actorAction = this.thisSequence.actorSequence.actorAction;
								ACTOR_ACTIONS actorAction2 = actorAction;
								switch (actorAction2)
								{
								case ACTOR_ACTIONS.LOCATION:
								{
									this.MoveActorTo(this.thisSequence.actorSequence);
									break;
								}
								case ACTOR_ACTIONS.WALK_TO:
								{
									this.WalkActorTo(this.thisSequence.actorSequence);
									break;
								}
								case ACTOR_ACTIONS.TURN_ACTORS_ON:
								{
									this.TurnActorsOn();
									break;
								}
								case ACTOR_ACTIONS.TURN_ACTORS_OFF:
								{
									this.TurnActorsOff();
									break;
								}
								case ACTOR_ACTIONS.PLAY_ANIMATION:
								{
									this.BeginActorAnimation(this.thisSequence.actorSequence);
									break;
								}
								}
							}
							else
							{
								sequenceContainerObject = this.thisSequence;
								SEQUENCE_TYPES sequenceType4 = sequenceContainerObject.sequenceType;
								if (sequenceType4 == SEQUENCE_TYPES.CAMERA_ACTION)
								{
									// DISABLE and ENABLE switch between the gameplay and cutscene
									// cameras; SET_CAMERATARGET passes moveToPos to SnapCamera.
									CAMERA_ACTIONS cameraAction = this.thisSequence.cameraSequence.cameraAction;
									CAMERA_ACTIONS cameraAction2 = cameraAction;
									switch (cameraAction2)
									{
									case CAMERA_ACTIONS.LOCATION:
									{
										this.MoveCamera(this.thisSequence.cameraSequence);
										break;
									}
									case CAMERA_ACTIONS.PLAY_ANIMATION:
									{
										this.BeginCameraAnimation(this.thisSequence.cameraSequence);
										break;
									}
									case CAMERA_ACTIONS.CAMERA_FADE_IN:
									{
										this.CameraFade(true, this.thisSequence.cameraSequence.fadeTime, this.thisSequence.cameraSequence.useCutsceneCamera);
										break;
									}
									case CAMERA_ACTIONS.CAMERA_FADE_OUT:
									{
										this.CameraFade(false, this.thisSequence.cameraSequence.fadeTime, this.thisSequence.cameraSequence.useCutsceneCamera);
										break;
									}
									case CAMERA_ACTIONS.DISABLE_CUTSCENECAMERA:
									{
										this.mainCamera.enabled = true;
										this.gEvtController.cutsceneCamera.enabled = false;
										break;
									}
									case CAMERA_ACTIONS.ENABLE_CUTSCENECAMERA:
									{
										this.mainCamera.enabled = false;
										this.gEvtController.cutsceneCamera.enabled = true;
										break;
									}
									case CAMERA_ACTIONS.SET_CAMERATARGET:
									{
										this.gDM.SnapCamera(this.thisSequence.cameraSequence.moveToPos);
										break;
									}
									case CAMERA_ACTIONS.SHAKE_CAM:
									{
										// SHAKE_CAM reuses fadeTime as the shake duration and
										// shakes the cutscene camera by 2 on x and y.
										Hashtable hashtable2 = new Hashtable();
										hashtable2.Add("x", 2f);
										hashtable2.Add("y", 2f);
										hashtable2.Add("time", this.thisSequence.cameraSequence.fadeTime);
										Debug.Log("Shaking camera for " + this.thisSequence.cameraSequence.fadeTime);
										iTween.ShakePosition(this.gEvtController.cutsceneCamera.gameObject, hashtable2);
										break;
									}
									}
								}
								else
								{
									sequenceContainerObject = this.thisSequence;
									SEQUENCE_TYPES sequenceType5 = sequenceContainerObject.sequenceType;
									if (sequenceType5 == SEQUENCE_TYPES.CONVERSATION)
									{
										this.DisplayConversation(this.thisSequence.conversation);
									}
									else
									{
										sequenceContainerObject = this.thisSequence;
										SEQUENCE_TYPES sequenceType6 = sequenceContainerObject.sequenceType;
										if (sequenceType6 == SEQUENCE_TYPES.NOTIFICATION)
										{
											this.gEvtController.DisplayEventNotification(this.thisSequence.notification);
										}
									}
								}
							}
						}
					}
					// The continue button's object is reactivated after every started step,
					// including tutorial steps that disabled its interaction.
					this.nextEventButtonUgui.gameObject.SetActive (true);
				}
				else
				{
					this.EndEvent();
					return;
				}
				// Blocks further advances until the end of the next Update.
				this.bNoEventTillNextUpdate = true;
			}
		}
	}
	
	/// <summary>
	/// Cleans up the step at the current index before NextEvent moves on. The tutorial message is
	/// cleared for every step type.
	/// </summary>
	public virtual void DismissEvent()
	{
		this.thisSequence = this.sequence[this.gEvtController.gEventSequenceIndex];
		this.gDM.myGUI.SetTutorialMessage(" ");
		SequenceContainerObject sequenceContainerObject = thisSequence;
		SEQUENCE_TYPES sequenceType = sequenceContainerObject.sequenceType;
		if (sequenceType == SEQUENCE_TYPES.ACTOR_ACTION)
		{
			this.updateWalk = false;
		} 
		else if (sequenceType == SEQUENCE_TYPES.CAMERA_ACTION)
		{
			CAMERA_ACTIONS cameraAction = this.thisSequence.cameraSequence.cameraAction;
			bool flag2 = cameraAction == CAMERA_ACTIONS.CAMERA_FADE_IN || cameraAction == CAMERA_ACTIONS.CAMERA_FADE_OUT;
			if (flag2)
			{
				// Camera fades reset the combat on/off text animator, which CameraFade used to run
				// the fade.
				this.gDM.combatOnOffText.SetAnimatorState(0);
			}
		}
		else if (sequenceType == SEQUENCE_TYPES.CONVERSATION)
		{
			this.guConversation.SetActive(false);
		} 
		else if (sequenceType == SEQUENCE_TYPES.NOTIFICATION)
		{
			Debug.Log("Dismiss Notify!");
			this.gEvtController.CloseNotification();
		}
	}

	public virtual void SelectTile(MiscSequence thisMiscSequence)
	{
		ObjectInfo objectInfo = (ObjectInfo) (thisMiscSequence.@object.GetComponent(typeof(ObjectInfo)) as ObjectInfo);
		objectInfo.OnObjectSelected(true);
	}

	public virtual void ShowPointer(Vector3 pointerPos)
	{
	}

	/// <summary>
	/// When deactivating (boolean1 false), records "Static" plus the object's name in
	/// gDM.sDeactivatedThisTurnList before switching the object off; activation is not recorded.
	/// </summary>
	public virtual void ActivatePlayer(MiscSequence thisMiscSequence)
	{
		Debug.Log ("Am i setting the player or what?!" + thisMiscSequence.@object);
		if (!thisMiscSequence.boolean1)
		{
			this.gDM.sDeactivatedThisTurnList.Push("Static" + thisMiscSequence.@object.name);
		}
		thisMiscSequence.@object.SetActiveRecursively(thisMiscSequence.boolean1);
	}

	/// <summary>
	/// Saves the background volume in tempMusicVol, mutes and stops the background music, and plays
	/// the clip once on this object's audio at musicVol. bMusicPlaying tells EndEvent to reverse
	/// this.
	/// </summary>
	public virtual void PlayMusic(MiscSequence thisMiscSequence)
	{
		this.bMusicPlaying = true;
		this.bgMusic = GameObject.Find("BG Music");
		AudioSource audioBGMusic = bgMusic.GetComponent(typeof(AudioSource)) as AudioSource;
		if (audioBGMusic != null)
		{
			this.tempMusicVol = audioBGMusic.volume;
			audioBGMusic.volume = 0f;
			audioBGMusic.Stop();
		}
		this.audio.volume = PlayerPrefsScript.musicVol;
		this.audio.PlayOneShot(thisMiscSequence.musicClip);
	}

	/// <summary>
	/// Uses the same audio source as PlayMusic, but sets it to soundVol.
	/// </summary>
	public virtual void PlaySound(MiscSequence thisMiscSequence)
	{
		this.audio.volume = PlayerPrefsScript.soundVol;
		this.audio.PlayOneShot(thisMiscSequence.musicClip);
	}

	public virtual void PlayAnimation(GameObject @object, AnimationClip animClip)
	{
		Debug.Log("Playing: " + animClip.name + " on " + @object.name);
		@object.animation.Play(animClip.name);
	}

	/// <summary>
	/// Places the actor at moveToPos with rotation rot at once.
	/// </summary>
	public virtual void MoveActorTo(ActorSequence thisActorSequence)
	{
		if (actorsInScene[thisActorSequence.whoIsActing] != null)
		{
			actorsInScene[thisActorSequence.whoIsActing].transform.position = thisActorSequence.moveToPos;
			actorsInScene[thisActorSequence.whoIsActing].transform.eulerAngles = thisActorSequence.rot;
		}
		else
		{
			Debug.Log("ERROR: MoveActorTo() - No Actor Sequence.");
		}
	}

	/// <summary>
	/// Plays Walk and tweens the actor linearly to moveToPos at walkSpeed. When it arrives, iTween
	/// calls WalkFinished on this object with the same step, which cross-fades the actor back to
	/// Idle01. The actor is turned to face the target immediately.
	/// </summary>
	public virtual void WalkActorTo(ActorSequence thisActorSequence)
	{
		updateWalk = true;
		actorsInScene[thisActorSequence.whoIsActing].gameObject.animation.Play("Walk");
		GameObject gameObject = actorsInScene[thisActorSequence.whoIsActing].gameObject;
		Hashtable iTweenPars = new Boo.Lang.Hash();
		iTweenPars.Add("position", thisActorSequence.moveToPos);
		iTweenPars.Add("speed", thisActorSequence.walkSpeed);
		iTweenPars.Add("easetype", "Linear");
		iTweenPars.Add("oncomplete", "WalkFinished");
		iTweenPars.Add("oncompleteparams", thisActorSequence);
		iTweenPars.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(gameObject, iTweenPars);
		actorsInScene[thisActorSequence.whoIsActing].transform.LookAt(thisActorSequence.moveToPos);
	}

	public virtual void WalkFinished(ActorSequence thisActorSequence)
	{
		actorsInScene[thisActorSequence.whoIsActing].animation.CrossFade("Idle01");
	}

	/// <summary>
	/// Unless boolean1 is set, Idle01 is queued to cross-fade in over one second after the clip.
	/// </summary>
	public virtual void BeginActorAnimation(ActorSequence thisActorSequence)
	{
		actorsInScene[thisActorSequence.whoIsActing].gameObject.animation.Play(thisActorSequence.animClip.name);
		if (!thisActorSequence.boolean1)
		{
			actorsInScene[thisActorSequence.whoIsActing].gameObject.animation.CrossFadeQueued("Idle01", 1f, QueueMode.CompleteOthers);
		}
	}

	/// <summary>
	/// Plays the clip on the cutscene camera at a 60-degree field of view. If the step has
	/// nextEventOnEnd, Update advances when the clip ends.
	/// </summary>
	public virtual void BeginCameraAnimation(CameraSequence thisCameraSequence)
	{
		this.mainCamera.enabled = false;
		this.gEvtController.cutsceneCamera.fieldOfView = 60;
		this.gEvtController.cutsceneCamera.enabled = true;
		this.gEvtController.cutsceneCamera.animation.clip = thisCameraSequence.animClip;
		this.gEvtController.cutsceneCamera.animation.Play();
		this.playingCameraAnimation = true;
	}

	/// <summary>
	/// Stops any camera animation first, so it does not overwrite the pose set here.
	/// </summary>
	public virtual void MoveCamera(CameraSequence thisCameraSequence)
	{
		this.mainCamera.enabled = false;
		this.gEvtController.cutsceneCamera.enabled = true;
		this.gEvtController.cutsceneCamera.animation.Stop();
		this.gEvtController.cutsceneCamera.transform.position = thisCameraSequence.moveToPos;
		Quaternion rotation = Quaternion.Euler(thisCameraSequence.rotateTo);
		this.gEvtController.cutsceneCamera.transform.rotation = rotation;
		this.gEvtController.cutsceneCamera.fieldOfView = thisCameraSequence.fieldOfView;
	}

	/// <summary>
	/// cameraOn true disables the main camera so the cutscene view shows; the fade itself is run by
	/// the combat on/off text object.
	/// </summary>
	public virtual void CameraFade(bool fadeIn, float fadeTime, bool cameraOn)
	{
		mainCamera.enabled = !cameraOn;
		Debug.Log ("CombatOnOff Turning On - Camera Fade uGUI");
		this.gDM.combatOnOffText.gameObject.SetActive (true);
		this.gDM.combatOnOffText.CameraFadeUgui (fadeIn, fadeTime);
	}

	/// <summary>
	/// Shows the speaker's line from the CUTSCENE table together with the speaker's name and
	/// portrait. The portrait is replaced only when the actor has one; otherwise the previous
	/// portrait stays.
	/// </summary>
	public virtual void DisplayConversation(Conversation thisConvo)
	{
		Transform lookAtMe = null;
		bool speakAnimation = true;
		ActorInfo talkingActor = this.actorsInScene[thisConvo.whoIsSpeaking];
		SetTapToContinueText ();

		if (thisConvo.playAnimation)
		{
			talkingActor.gameObject.animation.Play(thisConvo.animClip.name);
			talkingActor.gameObject.animation.CrossFadeQueued("Idle01", 1f, QueueMode.CompleteOthers);
		}
		bool flag = this.gEvtController.gEventSequenceIndex > 0;
		if (flag)
		{
			Conversation prevConvo = this.sequence[this.gEvtController.gEventSequenceIndex - 1].conversation;
			bool flag2;
			if (prevConvo != null)
			{
				flag2 = this.sequence[this.gEvtController.gEventSequenceIndex - 1].sequenceType == SEQUENCE_TYPES.CONVERSATION;
			}
			else
			{
				flag2 = false;
			}
			if (flag2)
			{
				if (prevConvo.whoIsSpeaking == thisConvo.whoIsSpeaking)
				{
					speakAnimation = false;
				}
			}
		}
		Transform aSpeaker = talkingActor.transform;

		guConversation.SetActive(true);
		convoTextUgui.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.CUTSCENE, thisConvo.uniqueID);
		if (!thisConvo.tapToContinue) {
			tapToContinueUgui.gameObject.SetActive (false);
		}
		else {
			tapToContinueUgui.gameObject.SetActive (true);
		}
		convoNameUgui.text = talkingActor.characterName;

		if (talkingActor.portraitUgui)
		{
			convoPortraitUgui.sprite = talkingActor.portraitUgui;
			convoPortraitUgui.SetNativeSize();
		}

		// The camera is placed at the speaker's x and z at height 9, pushed 10 units along the
		// speaker's forward, and aimed at the speaker at height 7. A speaker at (4, 0, 2) facing
		// +z gives a camera at (4, 9, 12) looking at (4, 7, 2).
		if (thisConvo.cameraLookAt)
		{
			Debug.Log ("Conversation - Camera Look At");
			gEvtController.cutsceneCamera.animation.Stop();
			mainCamera.enabled = false;
			gEvtController.cutsceneCamera.enabled = true;
			gEvtController.cutsceneCamera.transform.position = new Vector3 (aSpeaker.position.x, 9, aSpeaker.position.z);
			gEvtController.cutsceneCamera.transform.Translate (aSpeaker.forward * 10f, Space.World);
			gEvtController.cutsceneCamera.transform.LookAt (new Vector3 (aSpeaker.position.x, 7, aSpeaker.position.z));
		}
	}
	
	public virtual bool EventRunning()
	{
		return eventRunning;
	}
	
	public virtual void SetEventRunning(bool onOff)
	{
		eventRunning = onOff;
	}
	
	public virtual bool WaitingForInput()
	{
		return bWaitingForInput;
	}
	
	/// <summary>
	/// True while either a selection or an attack is awaited.
	/// </summary>
	public virtual bool WaitingForSelection()
	{
		return (bWaitingForSelection || bWaitingForAttack);
	}

	public virtual bool WaitingForAttack()
	{
		return bWaitingForAttack;
	}

	/// <summary>
	/// Reloads the current step and compares its tutorial action with the one given.
	/// </summary>
	public virtual bool CheckForCurrentAction(TUTORIAL_ACTIONS action)
	{
		thisSequence = sequence[gEvtController.gEventSequenceIndex];
		bool flag;

		if (thisSequence.tutorialSequence.tutorialAction != action)
		{
			flag = false;
		}
		else
		{
			flag = true;
		}

		return flag;
	}
	
	/// <summary>
	/// Takes an EVENT_KEYS value as an int. SELECTED completes the current tutorial step whatever
	/// its action. The other keys complete it only when they match the step's action, and SELECT
	/// only reports true while a selection is awaited. A completed step shows its completion
	/// message and resumes after nextEventDelay through NextEventIn.
	/// </summary>
	public virtual bool ProcessInput(int input)
	{
		thisSequence = sequence[gEvtController.gEventSequenceIndex];

		bool completeEvent = false;

		EVENT_KEYS inputType = ((EVENT_KEYS)input);
		switch (inputType) 
		{
		case EVENT_KEYS.SELECTED:
		{
			TUTORIAL_ACTIONS tutorialAction = thisSequence.tutorialSequence.tutorialAction;
			bool flag2 = tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_CONFIRMATION;
			bool flag3 = tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_ATTACK;
			// Selection targets and the arrow are cleared only for confirmation and attack steps.
			if (flag2 || flag3)
			{
				Debug.Log("Clearing out targets");
				gDM.SetSelectionTargets(null, null);
				bobbingArrow.SetActiveRecursively(false);
			}
			bWaitingForSelection = false;
			gDM.myGUI.SetTutorialMessage(
				DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
				thisSequence.tutorialSequence.completionMessageID));
			bWaitingForInput = false;
			StartCoroutine(NextEventIn(thisSequence.tutorialSequence.nextEventDelay));
			return true;
		}
		case EVENT_KEYS.SELECT:
			if (bWaitingForSelection)
			{
				return true;
			}
			break;
		case EVENT_KEYS.ROTATE:
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_ROTATE)
				completeEvent = true;
			break;
		case EVENT_KEYS.ZOOM:
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_ZOOM)
				completeEvent = true;
			break;
		case EVENT_KEYS.CHANGE_PLAYERS: //NEXT PLAYER
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_CHANGE_PLAYERS)
				completeEvent = true;
			break;
		case EVENT_KEYS.CHANGE_ABILITY: //SWITCH ABILITY
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_CHANGE_ABILITY)
				completeEvent = true;
			break;
		case EVENT_KEYS.END_TURN: //END TURN
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_END_TURN)
				completeEvent = true;
			break;
		case EVENT_KEYS.INVENTORY: //OPEN INVENTORY
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_INVENTORY)
				completeEvent = true;
			break;
		case EVENT_KEYS.PLAYER_TURN: //RETURN TO DUNGEON
			if (thisSequence.tutorialSequence.tutorialAction == TUTORIAL_ACTIONS.WAIT_FOR_PLAYER_TURN)
				completeEvent = true;
			break;
		}

		if (completeEvent)
		{
			gDM.myGUI.SetTutorialMessage(thisSequence.tutorialSequence.completionMessage);
			gDM.myGUI.SetTutorialMessage(
				DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TUTORIAL, 
				thisSequence.tutorialSequence.completionMessageID));
			gDM.myGUI.DismissRotateHelp();
			bWaitingForInput = false;
			StartCoroutine(NextEventIn(thisSequence.tutorialSequence.nextEventDelay));
		}

		return completeEvent;
	}
	
	/// <summary>
	/// Counts the delay down in 0.1-second ticks, so the wait is rounded up: 0.35 takes four ticks,
	/// about 0.4 seconds. The continue button is usable in the meantime, and a NextEvent call sets
	/// timeToElapse to zero, which ends the loop at the next tick.
	/// </summary>
	public virtual IEnumerator NextEventIn(float time)
	{
		timeToElapse = time;
		Debug.Log ("Turning on NextEvent uGUI Button. NextEventIn()");
		// -> Enable uGUI Continue Button
		this.nextEventButtonUgui.interactable = true;
		this.nextEventBImageUgui.enabled = true;
		while (timeToElapse > 0)
		{
			yield return new WaitForSeconds (0.1f);
			timeToElapse -= 0.1f;
		}
		Debug.Log ("Turning off NextEvent uGUI Button. NextEventIn()");

		// -> Disable uGUI Continue Button
		this.nextEventButtonUgui.interactable = false;
		this.nextEventBImageUgui.enabled = false;
		ContinueEvent ();
		yield break;
	}

	/// <summary>
	/// Desktop platforms show a click prompt without console controls, or X for Sony and A for XBOX
	/// controllers. Android sets a prompt only with console controls: O for OUYA, X for Sony, A
	/// otherwise. Every other case leaves the existing text.
	/// </summary>
	public virtual void SetTapToContinueText() {

		RuntimePlatform Platform = Application.platform;
		switch (Platform) {
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.OSXEditor:
			if (!gDM.bConsoleControls)
				tapToContinueUgui.text = "Click to Continue";
			else {
				if (gDM.controllerType == ControllerTypes.Sony) {
					tapToContinueUgui.text = "Press X to Continue";
				}
				else if (gDM.controllerType == ControllerTypes.XBOX) {
					tapToContinueUgui.text = "Press A to Continue";
				}
			}
			break;
		case RuntimePlatform.Android:
			if (gDM.bConsoleControls) {
				if (gDM.controllerType == ControllerTypes.OUYA)
					tapToContinueUgui.text = "Press O to Continue";
				else if (gDM.controllerType == ControllerTypes.Sony) {
					tapToContinueUgui.text = "Press X to Continue";
				}
				else {
					tapToContinueUgui.text = "Press A to Continue";
				}
			}
			break;
		}
	}
}
