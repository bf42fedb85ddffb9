/*
 * Drives the main menu scene. Awake sets fog by platform, caches camera and GUI references, loads
 * saved preferences, and switches UI input to a joystick event system when a controller is
 * attached. Update waits for the first Fire1 press to mark the menu as shown, unless a warning is
 * up or the scene was entered from the game, and on OUYA it watches controller buttons for the
 * full-game purchase. Menu progression runs through the animator integer State, advanced by
 * IncrementState and SkipToMain, with a legacy camera-animation path when no animator is assigned.
 * Two helpers copy cloud and ES2 save data into local storage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System;

[System.Serializable]
public class MainMenuDriver2 : MonoBehaviour
{

	public Camera mainCamera;
	public GameObject mcGO;
	public Animation camAnim;
	public Animation guiCanvasAnim;
	public Animator guiCanvasAnimator;
	/// <summary>
	/// Static, so a value set before this scene loads is still seen by Awake; when true, the menu
	/// counts as already displayed and the first Fire1 press is not needed.
	/// </summary>
	public static  bool  bLoadingFromInGame = false;
	public GameObject continueButton;
	private Transform gNotificationTransform;
	private Transform gNotificationBgTransform;
	private Transform gNotificationTextTransform;
	/// <summary>
	/// While true, Update ignores Fire1; DisplayWarning and CloseWarning toggle it.
	/// </summary>
	private bool bWarningOnScreen = false;
	/// <summary>
	/// Set by the first qualifying Fire1 press, or by Awake when coming from the game; nothing in
	/// this class clears it again.
	/// </summary>
	private bool bMenuDisplayed = false;
	private AudioSource bgMusicSource;
	public static string iosAppId = "YOUR_IOS_APP_ID";
	public static string iosZoneId_Intro = "YOUR_IOS_INTRO_ZONE_ID";
	public static string iosZoneId_Limbo = "YOUR_IOS_LIMBO_ZONE_ID";
	public static string iosZoneId_Combat = "YOUR_IOS_COMBAT_ZONE_ID";
	public static string androidAppId = "YOUR_ANDROID_APP_ID";
	public static string androidZoneId_Intro = "YOUR_ANDROID_INTRO_ZONE_ID";
	public static string androidZoneId_Limbo = "YOUR_ANDROID_LIMBO_ZONE_ID";
	public static string androidZoneId_Combat = "YOUR_ANDROID_COMBAT_ZONE_ID";	
	private OUYAChecker ouyaChecker;
	public StoreHandler storeHandler;
	
	public virtual void  Awake (){
		// Fog is off on iOS, Android and BlackBerry and on for every other platform.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.BB10Player) {
			RenderSettings.fog = false;
		} else {
			RenderSettings.fog = true;
		}

		mainCamera = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		mcGO = GameObject.Find("Main Camera");
		guiCanvasAnim = GameObject.Find("uGUI").GetComponent(typeof(Animation)) as Animation;

		PlayerPrefsScript.LoadPlayerPrefs();

		GameObject eventSystemObject = GameObject.Find("EZ GUI");

		if (bLoadingFromInGame)
			bMenuDisplayed = true;

		PlayerPrefs.SetInt("mainMenuLevelNum", Application.loadedLevel);

		Debug.Log("Number of Joysticks Found: " + Input.GetJoystickNames().Length);
		for (int i=0;i<Input.GetJoystickNames().Length;i++)
			Debug.Log("Joystick Found: " + Input.GetJoystickNames()[i]);	

		GameObject uGUIObject = GameObject.Find("uGUI");
		uGUIComponents uGUICom = null;
		uGUICom = uGUIObject.GetComponent(typeof(uGUIComponents)) as uGUIComponents;

		// A first joystick name that is an empty string counts as no controller. Otherwise the
		// default event system is swapped for the joystick one and made current, so UI navigation
		// follows the controller.
		if (uGUIObject != null && Input.GetJoystickNames().Length >= 1 && Input.GetJoystickNames()[0] != ""){
			uGUICom.defaultEventSystem.SetActive(false);
			uGUICom.joystickEventSystem.SetActive(true);
			EventSystem.current = uGUICom.joystickEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
		}

	}
	
	public virtual void  Start (){
		// The OUYA checker is only looked up on OUYA devices, and Update only uses it under the
		// same device check.
		if(SystemInfo.deviceModel.Contains("OUYA")) {
			ouyaChecker = (OUYAChecker)GameObject.Find ("OUYAChecker").GetComponent(typeof(OUYAChecker));
		}

		if(storeHandler) {
			Debug.Log("MainMenuDriver - Checking Android Store");
			storeHandler.CheckStoreForFirstTime();
			
		}

		if(storeHandler) 
			storeHandler.LoadIAPStore();

	}

	public virtual void DisplayWarning(){
		Debug.Log("Bringing in warning.");
		bWarningOnScreen = true;
	}

	public virtual void CloseWarning(){
		Debug.Log("Dismissing Warning.");
		bWarningOnScreen = false;
	}

	public virtual void  Update (){
		// After bMenuDisplayed is set this branch cannot run again, so only the first press
		// counts.
		if(!bMenuDisplayed && !bWarningOnScreen && Input.GetButtonDown("Fire1")) {
			GameObject uiGUIComponents = GameObject.Find("uGUI");
			Debug.LogWarning("Bringing in menu!");
			bMenuDisplayed = true;
		}

		// Check for the hardware buy button on OUYA
		if(SystemInfo.deviceModel.Contains("OUYA")) {
			// Only while OGU is 0 and a joystick is present. Button 2 buys on any controller;
			// button 3 also buys when the first controller's name contains Sony, because the else
			// branch still checks button 2 for Sony pads.
			if(PlayerPrefs.GetInt("OGU") == 0 && Input.GetJoystickNames().Length > 0) {
				string joyString = Input.GetJoystickNames()[0];
				if(joyString.Contains("Sony") && Input.GetKeyDown(KeyCode.JoystickButton3))
					ouyaChecker.PurchaseProduct ("DC_FullGame");	
				else if(Input.GetKeyDown(KeyCode.JoystickButton2))
					ouyaChecker.PurchaseProduct ("DC_FullGame");
			}
		}
	}

	/// <summary>
	/// Decodes the string to bytes and writes them raw to UserEasySave.txt;
	/// Convert.FromBase64String throws on malformed input, so nothing is written in that case.
	/// </summary>
	public virtual void  SaveCloudSaveToLocal ( string data  ){
		Debug.Log("Saving Cloud Data to ES2");
		byte[] bytesToEncode = System.Convert.FromBase64String(data);		// the cloud holds the save as base64 (DungeonMaster.CloudSave)
		ES2.SaveRaw(bytesToEncode, "UserEasySave.txt");

	}


	/// <summary>
	/// Copies each tagged value from AdditionalStuff.txt into PlayerPrefs only if that tag exists,
	/// so a missing tag leaves the current PlayerPrefs value untouched. Int arrays go through
	/// PlayerPrefsX. The tags are independent, so a file with only some tags gives a partial copy.
	/// </summary>
	public virtual void  LoadAdditionalPlayerPrefs (){
		Debug.Log("Loading Extra PlayerPref Stuff...");
		if(ES2.Exists("AdditionalStuff.txt?tag=GoldAmount")){
			Debug.Log("1");
			PlayerPrefs.SetInt("GoldAmount", ES2.Load<int>("AdditionalStuff.txt?tag=GoldAmount"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=SaveLevel")){
			Debug.Log("2");
			PlayerPrefs.SetInt("SaveLevel", ES2.Load<int>("AdditionalStuff.txt?tag=SaveLevel"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=autoSaveDate")){
			Debug.Log("3");
			PlayerPrefs.SetString("autoSaveDate", ES2.Load<string>("AdditionalStuff.txt?tag=autoSaveDate"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=AutoInventoryIDList")){
			Debug.Log("4");
			PlayerPrefsX.SetIntArray("AutoInventoryIDList", ES2.LoadArray<int>("AdditionalStuff.txt?tag=AutoInventoryIDList"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=AutoInventoryCountList")){
			Debug.Log("5");
			PlayerPrefsX.SetIntArray("AutoInventoryCountList", ES2.LoadArray<int>("AdditionalStuff.txt?tag=AutoInventoryCountList"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=userSaveDate")){
			Debug.Log("6");
			PlayerPrefs.SetString("userSaveDate", ES2.Load<string>("AdditionalStuff.txt?tag=userSaveDate"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=UserInventoryIDList")){
			Debug.Log("7");
			PlayerPrefsX.SetIntArray("UserInventoryIDList", ES2.LoadArray<int>("AdditionalStuff.txt?tag=UserInventoryIDList"));
		}
		if(ES2.Exists("AdditionalStuff.txt?tag=UserInventoryCountList")){
			Debug.Log("8");
			PlayerPrefsX.SetIntArray("UserInventoryCountList", ES2.LoadArray<int>("AdditionalStuff.txt?tag=UserInventoryCountList"));
		}

	}

	/// <summary>
	/// Adds amount to the animator's State integer and writes it back before branching on the new
	/// value. The float crossfade plays only when State lands on 1 by a +1 step: from 0 with amount
	/// 1 it plays, while from 2 with amount -1 State becomes 1 but nothing plays.
	/// </summary>
	public virtual void  IncrementState ( int amount  ){
		int currentState = guiCanvasAnimator.GetInteger("State");
		currentState = currentState + amount;
		guiCanvasAnimator.SetInteger("State", currentState);
		switch(currentState) {
		case 1:
			if(amount == 1) 
				guiCanvasAnimator.CrossFade("Main Menu Peter Float", .05f);
			break;
		case 2:
			break;
		}

	}

	/// <summary>
	/// With an animator, each call moves State forward by one and crossfades to the float state.
	/// Without one, the legacy camera animation needs two calls: the first cuts the initial flyby
	/// to Float B, and the second queues Float C, brings in the GUI and hides the calling button.
	/// If neither clip is playing, nothing happens.
	/// </summary>
	public virtual void  SkipToMain ( GameObject button  ){
		if(guiCanvasAnimator) {
			int currentState = guiCanvasAnimator.GetInteger("State");
			Debug.Log("Switching state: " + currentState);
			guiCanvasAnimator.SetInteger("State", currentState + 1);
			guiCanvasAnimator.CrossFade("Main Menu Peter Float", .1f);
		} else if(camAnim.IsPlaying("MainMenu Initial Flyby B")) {
			camAnim.CrossFade("MainMenu Float B");
		} else if(camAnim.IsPlaying("MainMenu Float B")) {
			camAnim.CrossFadeQueued("MainMenu Float C",.8f, QueueMode.PlayNow);
			guiCanvasAnim.Play("MainMenu GUI BringIn");
			button.SetActive(false);
		}
	}

}
