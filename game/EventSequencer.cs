using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TutorialSequence
{
	public TUTORIAL_ACTIONS tutorialAction;
	public GameObject @object;		// This can also be used to store a prefab to use with positions
	public GameObject object2;	// This is used with anims and effects
	public bool boolean1;
	public bool boolean2;
	public bool boolean3;
	
	public int tutorialTypeIndex;
	public bool bTouchCursor = false;
	public bool bPCCursor = false;
	public bool bConsoleCursor = false;
	public Vector3 pos;
	public int int1;
	public string ouyaMessage = "Insert OUYA message here";
	public string consoleMessage = "Insert console message here";
	public string pcMessage = "Insert pc message here";
	public string touchMessage = "Insert touch message here";
	public string message = "Insert message here";
	public string completionMessage = "completion message here";
	public float nextEventDelay = 1.5f;
	public float arrowHeight = 5.0f;
	
	public int[] uniqueID = new int[10];	// the oranginal string value is stored as uID0, this array stores all the other supported platform values
	public int completionMessageID;
}

[System.Serializable]
public class MiscSequence
{
	public MISC_ACTIONS miscAction;
	public GameObject @object;		// This can also be used to store a prefab to use with positions
	public Vector3 pos;
	public bool turnHud 		= false;
	public bool fade 		= false;
	public float fadeTime 	= 0.0f;
	public AudioClip musicClip;
	public bool boolean1 	= false;
	public bool boolean2 	= false;
	public string string1 		= " ";
	public int textID		= -1;
	public AnimationClip animClip;
}

[System.Serializable]
public class ActorSequence
{
	public bool boolean1;
	public GameObject actor;
	public ACTOR_ACTIONS actorAction;
	
	public Vector3 moveToPos;
	public Vector3 rot;
	public Vector3 lookAt;
	public float walkSpeed;
	public AnimationClip animClip;
	public int whoIsActing;			// 0 - Actor, 1 - Hero
}

[System.Serializable]
public class CameraSequence
{
	public CAMERA_ACTIONS cameraAction;
	public float fadeTime;
	public Vector3 moveToPos;
	public Vector3 rotateTo;
	public float fieldOfView;
	public GameObject focusObject;
	public bool useCutsceneCamera;
	public bool nextEventOnEnd;
	public AnimationClip animClip;
}

[System.Serializable]
public class Conversation
{
	public bool pauseGame = true;
	public bool whichSide = false;	// false = Left, true = right
	public bool tapToContinue = false;	// Displays a message that says 'tap to continue playing convo'
	public int whoIsSpeaking = 0;
	public string displayText = "Insert Text Here";
	public bool cameraLookAt;
	public bool playAnimation = false;
	public AnimationClip animClip;
	public int animClipIndex;
	public int uniqueID;
}

[System.Serializable]
public class Notification
{
	public Vector2 notifySize;	// Height and Width of Box
	public Vector2 notifyPos;	// Middle of the box will be at the reticle
	public float notifyWidth;	// How wide the box should be at max
	public GameObject notifyImage;	// OPTIONAL - An Image to display above the notifyText
	public string notifyText;	// The text to display in the box
	public string[] platformText = new string[10];	// This array holds various types of text depending on the platform (OUYA, PC, PS3, XBOX)
	public bool notifyPause;	// Whether or not to pause the game while the notification box is up
	public bool showPointer;
	public Vector3 pointerPos;
	public int[] uniqueID = new int[10];	// the oranginal string value is stored as uID0, this array stores all the other supported platform values
	public bool advanceEvent = false;
	public Notification ()
	{
		
	}
	public Notification (	bool pause, 
							Vector2 position,
							Vector2 size,
							float width,
							string @string,
							GameObject image)
	{
		notifySize 		= size;
		notifyPos 		= position;
		notifyWidth 	= width;
		notifyImage 	= image;
		notifyText 		= @string;
		notifyPause 	= pause;
	}
}

[System.Serializable]
public class SequenceContainerObject 
{
	public TutorialSequence tutorialSequence;
	public MiscSequence miscSequence;
	public ActorSequence actorSequence;
	public CameraSequence cameraSequence;
	public Conversation conversation;
	public Notification notification;
	
	public SEQUENCE_TYPES sequenceType;
	public bool bStopOnSkip = false;
	public bool bDontWaitForInput = false;
	public float nextEventTimer = 0.0f;
	public bool showCursor = false;
	public Vector3 cursorLocation;
	public bool disabled = false;
}

[System.Serializable]
public class EventSequenceController : MonoBehaviour
{
	protected DungeonMaster gDM;
	private GameObject ezGUI;
	private GameObject uGUI;

	// Display variables
	public Camera cutsceneCamera;
	public Transform gEventPanelTransform;	// Panel for Event Sequence
	private EventSequence gEventSequence;		// The sequence of Actions to perform
	public int gEventSequenceIndex = 0; 	// The index of which action to perform
	
	private Transform gConvoPanelMgrTransform;
	private Transform gConvoPanelTransform;	// Panel for Conversation
	private Transform gConvoPanelBackgroundTransform;
	public Transform[] gConvoPortraits = new Transform[4];
	
	public Transform gNotificationTransform;	// Panel for notifications
	public Transform gNotificationBgTransform;
	public Transform gNotificationTextTransform;	// Text for notifications
	public Notification[] gNotificationQueue;

	public GameObject guNotification;
	// Text for notifications
	public UnityEngine.UI.Text guNotificationText;
	
	public GameObject[] actors;	// The objects that the acctions are performed on
	
	public virtual void Awake()
	{
		// EventSequencer is attached to Dungeon object
		GameObject dungeon = GameObject.Find("Dungeon");
		gDM = dungeon.GetComponent<DungeonMaster>();
		
		ezGUI = GameObject.Find("EZ GUI");
		uGUI = GameObject.Find("uGUI");
		
		uGUIComponents components = uGUI.GetComponent<uGUIComponents>();
		guNotification = components.guNotification;
		guNotificationText = components.guNotificationText;
		
		// find the cutscene camera
		if(!cutsceneCamera)
		{
			GameObject camera = GameObject.Find("Cutscene Camera");
			if(camera)
				cutsceneCamera = camera.GetComponent<Camera>();
		}
		else
		{
			cutsceneCamera.enabled = false;
		}
	
		GameObject actorsFolder = GameObject.Find("Actors");
	}
	
	// Called from RegularNotification Event from an Event in an Inspector
	public virtual void RegularNotification (string displayText, bool pauseGame, bool advanceEvent )
	{
		// Create a new notification
		Notification notification = new Notification(pauseGame, new Vector2(0.0f, 0.0f), new Vector2(600, 400), 570.0f, displayText, null);
		notification.advanceEvent = advanceEvent;
		// Add it to the queue
		QueueNotification( notification );
	}
	
	// Called from function inside dungeon master
	public virtual void AdjustableNotification (bool pauseGame, Vector2 position, Vector2 dimensions, string displayText, GameObject imageToDisplay)
	{
		// Determining text size
		float textWidth = 0.0f;
		
		textWidth = dimensions.x * 0.8f;

		Notification notification = new Notification(pauseGame, position, dimensions, textWidth, displayText, imageToDisplay);
		
		QueueNotification( notification );
	}
	
	// Called from both RegularNotification and AdjustableNotification
	public virtual void QueueNotification ( Notification thisNotification )
	{
		Debug.Log("QueueNotification");
		List<Notification> tempQueueArray = new List<Notification>();
		// Append this notification to the gNotificationQueue queue
		if(gNotificationQueue != null)
		{
			Debug.Log("QueueNotification - Array");
			tempQueueArray = new List<Notification>(gNotificationQueue);
		}
		
		tempQueueArray.Add(thisNotification);
		
		gNotificationQueue = tempQueueArray.ToArray();
		
		Debug.Log("QueueNotification Length: " + gNotificationQueue.Length);
		if(gNotificationQueue.Length == 1)
		{
			Debug.Log("QueueNotification DisplayNotification");
			DisplayNotification(gNotificationQueue[0]);
		}
	}
	
	// Called from QueueNotification
	public virtual void DisplayNotification (Notification thisNotification)
	{
		guNotification.SetActive(true);

		if(SystemInfo.deviceModel.Contains("OUYA") && thisNotification.platformText != null && !string.IsNullOrEmpty(thisNotification.platformText[(int)PLATFORM_TEXT.OUYA]) && thisNotification.platformText[(int)PLATFORM_TEXT.OUYA] != string.Empty)
			guNotificationText.text = thisNotification.platformText[(int)PLATFORM_TEXT.OUYA];
		else
		{
			if(gDM.bConsoleControls && (gDM.controllerType == ControllerTypes.NVIDIA || gDM.controllerType == ControllerTypes.XBOX))
			{
				if(thisNotification.platformText != null && !string.IsNullOrEmpty(thisNotification.platformText[(int)PLATFORM_TEXT.XBOX]) && thisNotification.platformText[(int)PLATFORM_TEXT.XBOX] != string.Empty)
				{
					guNotificationText.text = thisNotification.platformText[(int)PLATFORM_TEXT.XBOX];
					return;
				}
			}
			
			if(gDM.bConsoleControls && gDM.controllerType == ControllerTypes.Sony && thisNotification.platformText != null && !string.IsNullOrEmpty(thisNotification.platformText[(int)PLATFORM_TEXT.CONSOLE]) && thisNotification.platformText[(int)PLATFORM_TEXT.CONSOLE] != string.Empty)
				guNotificationText.text = thisNotification.platformText[(int)PLATFORM_TEXT.CONSOLE];
			else if(PlayerPrefsScript.PCControls && thisNotification.platformText != null && !string.IsNullOrEmpty(thisNotification.platformText[(int)PLATFORM_TEXT.PC]) && thisNotification.platformText[(int)PLATFORM_TEXT.PC] != string.Empty)
				guNotificationText.text = thisNotification.platformText[(int)PLATFORM_TEXT.PC];
			else if(thisNotification.platformText != null && !string.IsNullOrEmpty(thisNotification.platformText[(int)PLATFORM_TEXT.TOUCH]) && thisNotification.platformText[(int)PLATFORM_TEXT.TOUCH] != string.Empty)
				guNotificationText.text = thisNotification.platformText[(int)PLATFORM_TEXT.TOUCH];
			else
				guNotificationText.text = thisNotification.notifyText;
		}
	}
	
	public virtual void DisplayEventNotification (Notification thisNotification)
	{
		guNotification.SetActive(true);
		
		if(SystemInfo.deviceModel.Contains("OUYA"))
			guNotificationText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, thisNotification.uniqueID[(int)PLATFORM_TEXT.OUYA]);
		else if(gDM.bConsoleControls && (gDM.controllerType == ControllerTypes.NVIDIA || gDM.controllerType == ControllerTypes.XBOX))
		{
			guNotificationText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, thisNotification.uniqueID[(int)PLATFORM_TEXT.XBOX]);
			return;
		}
		else if(gDM.bConsoleControls && gDM.controllerType == ControllerTypes.Sony)
			guNotificationText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, thisNotification.uniqueID[(int)PLATFORM_TEXT.CONSOLE]);
		else if(PlayerPrefsScript.PCControls)
			guNotificationText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, thisNotification.uniqueID[(int)PLATFORM_TEXT.PC]);
		else
			guNotificationText.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.NOTIFICATION_UGUI, thisNotification.uniqueID[(int)PLATFORM_TEXT.TOUCH]);
	}
	
	public virtual void CloseNotification()
	{
		if(gNotificationQueue != null)
		{
			List<Notification> tempQueueArray = new List<Notification>(gNotificationQueue);
			bool wasThisNotificationAnEvent = false;
			
			// We need to check if this notification was an event or standalone
			if(gNotificationQueue.Length > 0)
				wasThisNotificationAnEvent = gNotificationQueue[0].advanceEvent;
			
			// Remove the first element of the gNotificationQueue queue
			if(tempQueueArray.Count > 0)
				tempQueueArray.RemoveAt(0);
			
			gNotificationQueue = tempQueueArray.ToArray();
			
			if(gNotificationQueue.Length == 0)
			{
				guNotification.SetActive(false);
			}
			else
			{
				DisplayNotification(gNotificationQueue[0]);
			}
			
			// We need to see if we actuall need to advance the event
			if(wasThisNotificationAnEvent)
			{
				gDM.NextEventFromQueue();
			}
		}
	}
}
