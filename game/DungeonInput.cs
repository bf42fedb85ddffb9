/*
 * Handles the button, slider and toggle callbacks of a turn-based dungeon game, passing each press
 * on to the dungeon master, the dungeon GUI script, PlayerPrefs and PlayerPrefsScript, or Unity's
 * scene loading. Start must run before most handlers. It caches the components of the "Dungeon"
 * object, the canvases, the music object and the stored preferences that the handlers read later.
 * Turn actions are only honoured when it is the player's turn, input is not blocked, the game has
 * not ended and the GUI accepts the event key. Scene changes usually go through the
 * LoadLevelWithProgress coroutines, and the chosen load type is first stored in PlayerPrefsScript
 * for the next scene to read.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Boo.Lang;
using UnityScript.Lang;

using UnityAnalytics;
using Prime31;
using UnityAnalyticsHeatmap;

/// <summary>
/// Each public method is meant to be bound to a UI event, so most of them do one forwarding call.
/// </summary>
[Serializable]
public class DungeonInput : MonoBehaviour {
	/// <summary>
	/// Filled in Start from the "Dungeon" object along with gDM, gGUI and gTut. All four stay null
	/// in a scene without that object, which is why many handlers test gDM or gGUI before using
	/// them.
	/// </summary>
	protected Dungeon gDungeon;
	protected DungeonMaster gDM;
	protected DungeonGUI gGUI;
	protected Tutorial gTut;
	/// <summary>
	/// Both volume sliders are looked up by path under "GUI Canvas" in Start and stay null when
	/// that path is missing.
	/// </summary>
	private Slider musicSlider2;
	private Slider effectsSlider2;
	private Slider difficultySlider;
	public Text difficultyText;
	
	public GameObject bgMusic;
	private GameObject ezGUI;
	private GameObject guiCanvas;
	public PlayerPrefsScript playerPrefsScript;
	private int scrollListIndex;
	
	public GameObject confirmClearMenu;
	public GameObject newGameLoadGameMenu;
	public GameObject confirmWhichToLoadMenu;
	
	public GameObject difficultyMenu;
	public GameObject guConfirmEndTurn;
	public Slider loadingSlider;
	public Text loadingPercentageText;
	public GameObject levelCompleteBg;
	public Slider loadingSlider2;
	public Text loadingPercentageText2;
	private UnityAnalyticsLogger analyticsLogger;
	
	/// <summary>
	/// Loaded from the "bConfirmEndTurn" preference in ReadPlayerPrefs, with on as the default.
	/// When true, ending the turn while a party member has not yet attacked opens a confirmation
	/// instead of ending at once.
	/// </summary>
	public bool bConfirmEndTurn = true;

	public virtual void Awake () {
	}
	
	//======================================================
	// Use this for initialization
	public virtual void Start () {
		Debug.Log("Loading Up Dungeon Input");
	
		// Get Dungeon Master and GUI
		GameObject d = GameObject.Find("Dungeon");
		// GameObject's bool conversion is false when nothing is found, so the component lookups
		// are skipped in scenes without a dungeon.
		if(d) { 
			gDungeon = d.GetComponent(typeof(Dungeon)) as Dungeon;
			gDM = d.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
			gGUI = d.GetComponent(typeof(DungeonGUI)) as DungeonGUI;
			gTut = d.GetComponent(typeof(Tutorial)) as Tutorial;
		}
		
		// EZ GUI
		ezGUI = GameObject.Find("EZ GUI");
		
		// UGUI
		guiCanvas = GameObject.Find("GUI Canvas");
		if(guiCanvas) {
			// The paths are relative to the canvas transform, so renaming the "Menu" or "Options
			// Menu" children breaks these lookups silently.
			Transform musicSliderTransform = guiCanvas.transform.Find("Menu/Options Menu/Music Slider");
			if(musicSliderTransform) musicSlider2 = musicSliderTransform.GetComponent(typeof(Slider)) as Slider;
			
			Transform sfxSliderTransform = guiCanvas.transform.Find("Menu/Options Menu/SFX Slider");
			if(sfxSliderTransform) effectsSlider2 = sfxSliderTransform.GetComponent(typeof(Slider)) as Slider;
			
		}
		
		// Background Music
		bgMusic = GameObject.Find("BG Music");
		
		Debug.Log("BG Music: " + bgMusic);
		
		// Start Menu PlayerPrefs
		ReadPlayerPrefs();
	}
	
	//======================================================
	// Level Loading (3D Button)
	public virtual void LoadNextLevel() {
		//##################################
		// UnityAnalytics - TrackLevelComplete
		// #1 NextLevel Event (3D Button)
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		// Needs an "Analytics Object" in the scene. The logger is kept in the field as well as
		// used here.
		analyticsLogger = analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		
		//##################################
		// Load Next Level, retry if Arena
		ACDungeonMaster acDM = gDM.GetComponent(typeof(ACDungeonMaster)) as ACDungeonMaster;
		// Cases are tried in order. A scene whose name contains "Arena" is reloaded synchronously
		// with no analytics. Otherwise, an ACDungeonMaster on the dungeon master's object means
		// build index 0 is loaded and a game-completed event is logged.
		if(Application.loadedLevelName.Contains("Arena")) {
			Application.LoadLevel(Application.loadedLevel);
		} else if(acDM != null) {
			StartCoroutine(LoadLevelWithProgress(0));
			
			// Track Event Here
			analyticsLogger.TrackGameCompletedEvent();
		} else {
			// In the ordinary case the completed index is logged, between-level data is saved
			// before the asynchronous load starts, and index+1 is loaded, so scene 5 leads to
			// scene 6.
			analyticsLogger.TrackLevelComplete(Application.loadedLevel);
			
			// Save Between Level Stats (equipment gathered, etc)
			gDungeon.SaveBetweenLevelData();
			
			// Load Next Level
			StartCoroutine(LoadLevelWithProgress(Application.loadedLevel+1));
		}
	}
	public virtual void LoadArena() {
		// Loads by scene name rather than by build index, with the same loading bar updates.
		StartCoroutine(LoadLevelWithProgressByName("Arena"));
	}
	
	//======================================================
	// Player Control
	public virtual void EndTurn() {
		// Each condition is needed: without gDM or gGUI the calls below would fail, and outside
		// the player's turn or with input blocked the press is ignored.
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded() ) {
			
			// Check if Party is Inactive
			bool bInactive = true;
			// The party counts as inactive only if every player entity reports HasAttacked. For
			// example, with three members of whom two have attacked, bInactive ends false.
			Transform[] playerList = gDM.GetPlayerList();
       		EntityInfo[] playerInfo = new EntityInfo[playerList.Length];
        	EntityInfo playerStats = null;
        	for (int i = 0; i < playerList.Length; i++) {
        		playerStats = playerList[i].GetComponent(typeof(EntityInfo)) as EntityInfo;
            	if(!playerStats.HasAttacked()) bInactive = false;
        	}
			
			// An active party with confirmation enabled gets the dialog. Otherwise the dungeon
			// master's EndTurn coroutine starts on this behaviour.
			if(gGUI.CheckValidInput(EVENT_KEYS.END_TURN)) {
				if(!bInactive && bConfirmEndTurn) // Confirm End Turn
                	gGUI.ConfirmEndTurn(true);
            	else
					StartCoroutine(gDM.EndTurn());		
			}
		} 
	}
	
	// uGUI
	
	public virtual void DontEndTurn () {
		// Clears the dungeon master's pause flag without ending the turn.
		gDM.gPauseGame = false;
	}
	
	public virtual void ConfirmEndTurnUGui (bool bActive) {
		// The dialog is hidden and the pause cleared whatever the answer. Only a true answer then
		// re-checks the EndTurn guards and ends the turn, without repeating the party-activity
		// check.
		gGUI.ConfirmEndTurn(false);
		gDM.gPauseGame = false;
		if(bActive && gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
			if(gGUI.CheckValidInput(EVENT_KEYS.END_TURN)) StartCoroutine(gDM.EndTurn());	
		}
	}
	
	// EZGUI
	
	public virtual void ConfirmEndTurn() {
		// EZ GUI version of the confirmation: it clears the pause and ends the turn under the same
		// guards, but makes no call to hide a dialog.
		gDM.gPauseGame = false;
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
			if(gGUI.CheckValidInput(EVENT_KEYS.END_TURN)) StartCoroutine(gDM.EndTurn());
		}
	
	}
	//======================================================
	// Participancts
	public virtual void SkipCutscene() {
		// Advances whatever event the dungeon master currently holds as running.
		gDM.eventRunningGO.NextEvent(false, true);
	}
	//======================================================
	// Camera Control
	
	// uGUI
	public virtual void ResetCamera() {
		// The camera handlers do nothing when no dungeon master was cached.
		if(gDM) gDM.ResetCamera();
	}
	public virtual void RotateCameraLeft () {
		if(gDM) gDM.RotateCamera(true);
	}
	public virtual void RotateCameraRight () {
		if(gDM) gDM.RotateCamera(false);
	}
	
	//======================================================
	//Double Tap, Attack Button
	public virtual void SelectPlayer() {
		Debug.Log("Loading Player Wheel");

		// Only changes the HUD on the player's turn.
		if(gDM && gDM.bPlayerTurn) gGUI.SetMainHUD(false, false, false);
	} 
	public virtual void ConfirmAttack() {
		Debug.Log("ConfirmAttack()");
		// Reuses the tile and target that DungeonMaster holds in static fields from an earlier
		// selection, so it relies on a selection having been made first.
		gDM.SelectTile(DungeonMaster.cachedTile, DungeonMaster.cachedTargetObj);
	}
	
	//======================================================
	public virtual void SelectAbilityNext() {
		// true steps forward through the abilities and false steps back, as SelectAbilityPrevious
		// shows.
		gDM.cycleAbility(true);
	}
	public virtual void SelectAbilityPrevious() {
		gDM.cycleAbility(false);
	}
	//======================================================
	//======================================================
	// Player Selection
	public virtual void SelectPlayerNext() {
		// Player cycling is gated by the CHANGE_PLAYERS key rather than END_TURN.
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
			if(gGUI.CheckValidInput(EVENT_KEYS.CHANGE_PLAYERS)) {
				// The target-changed flag is set before cycling, so the dungeon master sees it
				// during the cycle call.
				gDM.targetXYChanged = true;
				gDM.cycleEntity(true);
			}
			
		}  
	}
	public virtual void SelectPlayerPrevious() {
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
			if(gGUI.CheckValidInput(EVENT_KEYS.CHANGE_PLAYERS)) {
				gDM.targetXYChanged = true;
				gDM.cycleEntity(false);
			}
		} 
	}
	//======================================================
	// Targeting Control
	public virtual void SelectTargetNext() {
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
		} 
	}
	public virtual void SelectTargetPrevious() {
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.InputBlocked() && !gGUI.GameEnded()) {
		} 
	}
	//======================================================
	// CharacterCard
	public virtual void CharacterCardNext() {
		Debug.Log("CharacterCard - Next");
		// The card methods call the GUI without a null check, so they need a scene in which Start
		// found the dungeon.
		gGUI.CycleCard(true);
	}
	public virtual void CharacterCardBack() {
		Debug.Log("CharacterCard - Back");
		gGUI.CycleCard(false);
	}
	public virtual void CharacterCardSet(int index) {
		// Returns quietly when no GUI was cached, unlike the neighbouring card handlers.
		if(!gGUI) return;
		gGUI.CycleCardTo(index);
	}
	public virtual void ToggleCharacterCardUGui(bool bActive) {
		gGUI.ToggleCharacterCardUGui(bActive);
	}
	public virtual void ToggleCharacterCard() {
		// Allowed on the player's turn while the game is running, and only when the GUI accepts
		// the END_TURN key.
		if(gDM && gGUI && gDM.bPlayerTurn && !gGUI.GameEnded()) {
			if(gGUI.CheckValidInput(EVENT_KEYS.END_TURN))
				gGUI.ToggleCharacterCard();		
		}
	}
	//======================================================
	// Loot
	public virtual void ToggleLootPopup() {
		// Passes null to the GUI's loot popup toggle.
		gGUI.ToggleLootPopup(null);
	}
	
	//======================================================
	// Lore
	public virtual void ToggleLorePopup() {
		Debug.Log ("ToggleLorePopup()");
		gGUI.ToggleLorePopup(false, null);
	}
	//======================================================
	// FPS Counter
	public virtual void ToggleFPSCounter() {
		GameObject d = GameObject.Find("Dungeon");
		// Looks up the "Dungeon" object on every call instead of using the cached fields. The
		// one-second update interval is reapplied on every toggle.
		FPSCounter counter = (FPSCounter)d.GetComponent(typeof(FPSCounter)) as FPSCounter;
		counter.enabled = !counter.enabled;
		counter.updateInterval = 1.0f;
	}
	//======================================================
	// Lore
	public virtual void LorePageRight() {
		Debug.Log ("LorePageRight()");
		gGUI.LorePageNext(true);
	}
	
	public virtual void LorePageLeft() {
		Debug.Log("LorePageLeft()");
		gGUI.LorePageNext(false);
	}
	//======================================================
	//======================================================
	public virtual void ReadPlayerPrefs() {
		// A missing key gives the default 1, so confirmation starts on.
		bConfirmEndTurn = PlayerPrefs.GetInt("bConfirmEndTurn", 1) == 1;
		// This reads "uGUI", a different object from the "GUI Canvas" that Start searches for.
		GameObject guiCanvas = GameObject.Find("uGUI");
		if(guiCanvas != null) {
			Debug.Log("ReadPlayerPrefs");
			uGUIComponents uGUIScript = guiCanvas.GetComponent(typeof(uGUIComponents)) as uGUIComponents;
	
			Debug.Log("Setting Music Volume");
			// The stored volumes from PlayerPrefsScript are copied onto whichever sliders the
			// uGUIComponents script references.
			if(uGUIScript.musicSlider) uGUIScript.musicSlider.value = PlayerPrefsScript.musicVol;
			
			Debug.Log("Setting SFX Volume");
			if(uGUIScript.sfxSlider) uGUIScript.sfxSlider.value = PlayerPrefsScript.soundVol;
			
		}
	}
	//======================================================
	// PlayerPrefs	
	public virtual void TogglePCControls() {}
	
	public virtual void ToggleDifficulty() {}
	
	public virtual void ToggleCameraStyle() {}
	
	public virtual void ToggleFogOfWar() {}
	
	public virtual void ToggleTransparentWalls() {}
	
	public virtual void MusicSlider2(float value) {
		Debug.Log("music slider: " + value);
		// Needs the "BG Music" object found in Start. The new volume is heard at once and then
		// stored through PlayerPrefsScript.
		AudioSource aSource = (AudioSource)bgMusic.GetComponent(typeof(AudioSource)) as AudioSource;
		aSource.volume = value;
		
		PlayerPrefsScript.SetMusicVol(value);
	
	}
	public virtual void SoundEffectsSlider2(float value) {
		// Only stores the effects volume. No audio source is changed here.
		PlayerPrefsScript.SetSoundVol(value);
	}
	
	//======================================================
	// Dangeon Start Menu
	public virtual void RestartLevel() {
	}
	public virtual void RestartFromAutoSave() {
		Debug.Log("Restart from Auto Save");
		// The load type is set before the same build index is reloaded.
		PlayerPrefsScript.SetLoadType(DungeonLoadType.LoadAutoSave);
		
		StartCoroutine(LoadLevelWithProgress(Application.loadedLevel));
	}
	
	public virtual void RestartFromBeginningOfLevel() {
		// Reloads the current build index with the Reload load type.
		PlayerPrefsScript.SetLoadType(DungeonLoadType.Reload);
		
		StartCoroutine(LoadLevelWithProgress(Application.loadedLevel));
	
		// The key is suffixed with the scene index, so scene 3 writes "FirstAttackMonitor3". The
		// write happens right after the asynchronous load starts.
		PlayerPrefs.SetInt("FirstAttackMonitor" + Application.loadedLevel, 1);
	}
	
	/// <summary>
	/// A SaveLevel of -1, the default when the key is missing and the value ClearSaves writes,
	/// means no save. Any value of 0 or more shows the clear-saves confirmation instead of the
	/// difficulty menu. Nothing happens without the canvas found in Start.
	/// </summary>
	public virtual void NewGame() {
		// Get SaveLevel
		int saveLevel = PlayerPrefs.GetInt("SaveLevel", -1);
		
		// Check for Save
		if(guiCanvas) {
			Debug.Log("found guicanvas");
			if(saveLevel > -1) {
				Debug.Log("confirm");
				difficultyMenu.SetActive(false);
				confirmClearMenu.SetActive(true);
			} else {
				Debug.Log("dont confirm");
				difficultyMenu.SetActive(true);
				confirmClearMenu.SetActive(false);
			}
		}
	}
	
	public virtual void StartNewGame() {
		// Load First Level
		if(ezGUI) {
			// Runs only when "EZ GUI" was found. Saves are cleared first so the new SaveLevel of 0
			// replaces the -1 that ClearSaves wrote.
			ClearSaves();
			
			Debug.Log("Cleared Saves, now loading level 1");
			
			PlayerPrefs.SetInt("SaveLevel", 0);
			PlayerPrefs.SetString("LevelName", "01 Level 1-1");
			
			PlayerPrefsScript.SetLoadType(DungeonLoadType.Initial);
		    
		    // The monitor key is for the scene after the current one. From scene 0, currentLevel
		    // is 1, WhichLevelToLoad returns 1, and "FirstAttackMonitor1" is set.
		    int currentLevel = Application.loadedLevel + 1;
			int whichLevelToLoad = WhichLevelToLoad(currentLevel);
			
			PlayerPrefs.SetInt("FirstAttackMonitor" + whichLevelToLoad, 1);
			
		    // The last build index is loaded synchronously, not the level computed above.
		    Application.LoadLevel(Application.levelCount-1);
		}
	}
	
	public virtual void ContinueGame() {
		Debug.Log("ContinueGame: Checking for save games");
				
		//look for a save
		int saveLevel = PlayerPrefs.GetInt("SaveLevel");
		
		int userSaveDifference = 2;
		String userSaveDateString = PlayerPrefs.GetString("userSaveDate");

		int autoSaveDifference = 1;
		String autoSaveDateString = PlayerPrefs.GetString("autoSaveDate");
		
		//Load GUI, ask user to choose a save
		Transform autoSaveTransform = null;
		Transform autoSaveText = null;
		
		Transform userSaveTransform = null;
		Transform userSaveText = null;
		if(guiCanvas) {
			newGameLoadGameMenu.SetActive(false);
			confirmWhichToLoadMenu.SetActive(true);
			
			autoSaveTransform = confirmWhichToLoadMenu.transform.Find("Auto Save");
			autoSaveText = confirmWhichToLoadMenu.transform.Find("Auto Save/Text");
			
			userSaveTransform = confirmWhichToLoadMenu.transform.Find("User Save");
			userSaveText = confirmWhichToLoadMenu.transform.Find("User Save/Text");
			
			Text autoSaveLabel = (Text)autoSaveText.GetComponent(typeof (Text)) as Text;
			Text userSaveLabel = (Text)userSaveText.GetComponent(typeof (Text)) as Text;
			// Both labels are built from the same SaveLevel value, so the auto save and the user
			// save always show the same level here.
			autoSaveLabel.text = "Auto Save: " + "Level " + saveLevel;
			userSaveLabel.text = "User Save: " + "Level " + saveLevel;
			
		}
	}

	public virtual void LoadChallengeMaps() {
	}
	
	public virtual void LoadChallengeMap(int levelToLoad) {
		// the number of regular levels in the game
		int regularMaps = 17;//0 to 16
		
		StartCoroutine(LoadLevelWithProgress(regularMaps+levelToLoad));
	}
	
	public virtual void LoadAutoSave() {
		int currentLevel = PlayerPrefs.GetInt("SaveLevel");
		int whichLevelToLoad = WhichLevelToLoad(currentLevel);
		
		// The load type is stored before any loading starts.
		PlayerPrefsScript.SetLoadType(DungeonLoadType.LoadAutoSave);
		
		// When streaming from the web, loading waits until the scene data is available. Otherwise
		// the async loader with its progress bar is used.
		if(PlayerPrefsScript.bStreamFromWeb) {
			StartCoroutine(LoadWhenStreamed(whichLevelToLoad));
		} else {
			StartCoroutine(LoadLevelWithProgress(whichLevelToLoad));
		}
	}
	
	public virtual IEnumerator LoadWhenStreamed(int whichLevelToLoad) {
		bool ready = false;
		while(!ready) {
			// Polls once per frame and then loads synchronously as soon as Unity reports the level
			// loadable.
			if(Application.CanStreamedLevelBeLoaded(whichLevelToLoad)) {
				Application.LoadLevel(whichLevelToLoad);
				ready = true;
			} else {
				yield return null;
			}
		}
	}
	
	public virtual void LoadUserSave() {
		int currentLevel = PlayerPrefs.GetInt("SaveLevel");
		int whichLevelToLoad = WhichLevelToLoad(currentLevel);
	
		// Marks a user-save load and clears the quit-to-main flag. The computed index is only
		// written to the log, and the last build index is loaded.
		PlayerPrefsScript.SetLoadType(DungeonLoadType.LoadGame);
		PlayerPrefsScript.bQuitToMain = false;
		
		Debug.Log("Loading User Save: " + whichLevelToLoad);
		Application.LoadLevel(Application.levelCount-1);
	}
	
	//======================================================
	
	public virtual void ConfirmDifficulty() {}
	
	public virtual void SetEasyDifficulty(){
		// Each difficulty setter stores the value in both the static field and "iDifficulty", then
		// calls StartNewGame, which does nothing unless "EZ GUI" exists.
		PlayerPrefsScript.difficulty = 0;
		PlayerPrefs.SetInt("iDifficulty", 0);
		StartNewGame();
	}
	
	public virtual void SetMediumDifficulty(){
		PlayerPrefsScript.difficulty = 1;
		PlayerPrefs.SetInt("iDifficulty", 1);
		StartNewGame();
	}
	
	public virtual void SetHardDifficulty(){
		PlayerPrefsScript.difficulty = 2;
		PlayerPrefs.SetInt("iDifficulty", 2);
		StartNewGame();
	}
	
	public virtual void SetStupidHardDifficulty(){
		PlayerPrefsScript.difficulty = 3;
		PlayerPrefs.SetInt("iDifficulty", 3);
		StartNewGame();
	}
	
	public virtual void DifficultySlider(float value){
		// The slider value is truncated, so 2.7 becomes 2.
		int val = (int)value;
		PlayerPrefsScript.difficulty = val;
		PlayerPrefs.SetInt("iDifficulty", val);
		ChangeDifficultyUGui(difficultyText);
	}
	
	public virtual void ChangeDifficultyUGui(Text buttonLabel){
		int difficulty = PlayerPrefsScript.difficulty;
		// Only 0 to 3 have labels. Any other value leaves the button text as it was.
		if(difficulty == 0) {
				buttonLabel.text = "Easy";
		} else if(difficulty == 1) {
				buttonLabel.text = "Normal";
		} else if(difficulty == 2) {
				buttonLabel.text = "Hard";
		} else if(difficulty == 3) {
				buttonLabel.text = "Stupid Hard";
		}
	}
	
	//======================================================
	public virtual void ToggleJoystick(Text buttonLabel) {
		GameObject guiCanvas = GameObject.Find("uGUI");
		uGUIComponents uGUIScript = null;
		if(guiCanvas != null) {
			uGUIScript = guiCanvas.GetComponent(typeof(uGUIComponents)) as uGUIComponents;
		}
		
		// A missing key reads as 0, meaning off. Values other than 0 and 1 match no case and
		// change nothing.
		int joyVal = PlayerPrefs.GetInt("UseJoystick", 0);
		
		switch (joyVal) {
			case 0: //user/dev is trying to turn on
				
				//first,
				//determine if joysticks are detected
						
				if(Input.GetJoystickNames().Length == 0 || (Input.GetJoystickNames().Length == 1 && Input.GetJoystickNames()[0] == string.Empty)) {
					//none detected? don't allow user to turn them on
					//stay off
					PlayerPrefs.SetInt("UseJoystick", 0);
					buttonLabel.text = "Can't Detect";
					gDM.bConsoleControls = false;
					uGUIScript.joystickEventSystem.SetActive(false);
					uGUIScript.defaultEventSystem.SetActive(true);
					// Setting EventSystem.current, together with toggling the two event system
					// objects, moves UI navigation back to the default system.
					EventSystem.current = uGUIScript.defaultEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
					
					gDM.gCursor.gameObject.SetActive(false);
				
				} else if(Input.GetJoystickNames().Length >= 1 && Input.GetJoystickNames()[0] != string.Empty) {
			
					//USE JOYSTICKS
					PlayerPrefs.SetInt("UseJoystick", 1);
					buttonLabel.text = "On";
					gDM.bConsoleControls = true;
					uGUIScript.defaultEventSystem.SetActive(false);
					uGUIScript.joystickEventSystem.SetActive(true);
					// Switches navigation to the joystick event system and shows the dungeon
					// master's cursor for controller use.
					EventSystem.current = uGUIScript.joystickEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
					
					(gDM.gCursor).gameObject.SetActive(true);
				}
				break;
			case 1:
				//stay off
				PlayerPrefs.SetInt("UseJoystick", 0);
				// Turning off needs no detection check and always restores the default event
				// system.
				buttonLabel.text = "Off";
				gDM.bConsoleControls = false;
				uGUIScript.joystickEventSystem.SetActive(false);
				uGUIScript.defaultEventSystem.SetActive(true);
				EventSystem.current = uGUIScript.defaultEventSystem.GetComponent(typeof(EventSystem)) as EventSystem;
				
				gDM.gCursor.gameObject.SetActive(false);
				break;
		}
	}
	
	//======================================================
	// uGUI Pause/Resume
	public virtual void QuitToMain() {
		GameObject ezGUI = GameObject.Find("EZ GUI");
		GameObject guiCanvas = GameObject.Find("uGUI");
		
		Debug.Log("Saving Game...");
		// The save argument is 4 in challenge dungeons and 2 otherwise. The save runs before any
		// quit flag is set.
		if(gDungeon.bChallenge) gDM.SaveGameSequential(4);
		else gDM.SaveGameSequential(2);
		
		Debug.Log("Quitting to Main...");
		
			// load the main menu level
			PlayerPrefs.SetInt("QuitToMain", 1);
			
			// don't load from save!
			PlayerPrefsScript.bQuitToMain = true;
			
			// The last build index is loaded after the QuitToMain key and the static flag are set.
			Application.LoadLevel(Application.levelCount-1);
	}
	
	public virtual void QuitGame() {
		Debug.Log("Quitting Application");
	    Application.Quit();
	}
	
	public virtual void PauseGame() {
		Debug.Log ("Pausing Game");
		// The pause flag is set before the GUI shows its pause state.
		gDM.gPauseGame = true;
		gGUI.PauseGame();
	}
	
	public virtual void ResumeGame() {
		gDM.gPauseGame = false;
		gGUI.ResumeGame(true);
	
		// Tweens paused elsewhere are resumed along with the GUI.
		iTween.Resume();
	}
	
	public virtual void SaveGame() {
		// Uses the same save argument as a normal QuitToMain, then closes the pause GUI and
		// notifies the player.
		gDM.SaveGameSequential(2);
		
		// hide the confirm quit button group popup
		gDM.gPauseGame = false;
		gGUI.ResumeGame(true);
		
		gGUI.RegularNotification("Your progress has been saved.", true);
	}
	
	public virtual void FlushSaves() {
	}
	
	public virtual IEnumerator FlushSaves2 (float amount) {
        // Waits one frame before saving.
        yield return null;
        Debug.Log("Saving Game...");
		gDM.SaveGameSequential(2);
    }
	
	//======================================================
	// Ability Wheel	
	public virtual void AbilityWheelDescription(int index) {
		// The ability panel handlers only act on the player's turn.
		if(gDM && gDM.bPlayerTurn) gGUI.AbilityWheelDescription(index);
	}
	
	public virtual void AbilityPanelUGui(bool bActive) {
		if(gDM && gDM.bPlayerTurn) gGUI.AbilityWheelUGui(bActive);
	}
	public virtual void AbilityPanel() {
		if(gDM && gDM.bPlayerTurn) gGUI.SetMainHUD(false, false, false);
	}
	
	//======================================================
	// Notifications
	public virtual void CloseNotification() {
		gGUI.CloseNotification();
	}

	public virtual void CloseYourTurn() {
		// Clears the pause before closing the turn notice.
		gDM.gPauseGame = false;
		gGUI.CloseYourTurn();
	}
	
	public virtual void NextEvent() {
		Debug.Log("DungeonInput: Next Event...");
		gGUI.NextEvent();
	}
	
	//======================================================
	// Cheats
	public virtual void ClearSaves() {
		Debug.Log("Clearing Saves...");
		
		// Resets the two first-time flags and marks SaveLevel as -1. Other stored keys are left as
		// they are.
		PlayerPrefsScript.SetBool("bFirstTimeLeveledUp", false);
		PlayerPrefsScript.SetBool("bFirstTimeDying", false);
		
		int currentLevel = PlayerPrefs.GetInt("SaveLevel");

		// Remove Saves
		PlayerPrefs.SetInt("SaveLevel", -1);
	}
	
	public virtual void ToggleGodMode(Text buttonText) {
		if(ezGUI) {
			// Acts only in scenes where "EZ GUI" exists. It flips the static flag, tells the
			// dungeon master, stores the flag and updates the label.
			if(!PlayerPrefsScript.bGodMode) {
				gDM.GodMode(true);
				
				PlayerPrefsScript.bGodMode = true;
				PlayerPrefsScript.SetBool("bGodMode", true);
				buttonText.text = "God Mode: On";
			} else {
				gDM.GodMode(false);
				
				PlayerPrefsScript.bGodMode = false;
				PlayerPrefsScript.SetBool("bGodMode", false);
				buttonText.text = "God Mode: Off";
			}
		}
	}
	
	//======================================================
	public virtual void DrinkPotion() {
		// The potion and store handlers go through the dungeon master's myGUI reference rather
		// than the cached gGUI.
		gDM.myGUI.DrinkPotion();
	}
	
    public virtual void DismissPotionPanel() {
    	gDM.myGUI.DismissPotionPanel();
    }
    
	//======================================================
	// Game Center
	public virtual void LoadGameCenter() {
		Debug.Log("Trying to show achievements");
	}
	
	public virtual void LoadGameServices() {
		Debug.Log("Trying to show GOOGLE achievements");

		// Opens the achievements screen through the PlayGameServices plugin.
		PlayGameServices.showAchievements();
	}
	
	public virtual void LoadGameCircle() {
		Debug.Log("Trying to show AMAZON achievements");
	}
	
	//======================================================
	// Auto Save
	public virtual void ToggleAutoSave() {}
	//======================================================
	public virtual void LoadPotionsUGui(bool bPurchased) {
		gDM.myGUI.PopulatePotionsUGui(bPurchased);
	}
	//======================================================
	public virtual void MoreGamesJalronia() {
		// Full screen is left before the link opens and the flag is recorded. These outreach
		// handlers need the "Analytics Object" to log their event before OpenURL.
		if(Screen.fullScreen) {
			Screen.fullScreen = false;
			
			// will force full screen when return from panel
			PlayerPrefsScript.bWasFullScreen = true;
		}
		
		// Track Event Here
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.TrackMoreGamesEvent();
		
		// OpenURL hands the link to the platform's browser.
		Application.OpenURL("https://store.example/artist/studio-games");
	}
	
	public virtual void FacebookJalronia() {
		// Track Event Here
		
		if(Screen.fullScreen) {
			Screen.fullScreen = false;
			
			// will force full screen when return from panel
			PlayerPrefsScript.bWasFullScreen = true;
		}
		
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.TrackFacebookJalroniaEvent();
		
		Application.OpenURL("https://social.example/StudioGames");
	}
	public virtual void FacebookDM() {
		if(Screen.fullScreen) {
			Screen.fullScreen = false;
			
			// will force full screen when return from panel
			PlayerPrefsScript.bWasFullScreen = true;
		}
		
		// Track Event Here
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.TrackFacebookDMEvent();
		
		Application.OpenURL("https://social.example/PartnerGames");
	}
	
	public virtual void TwitterJalronia() {
		// Track Event Here
		if(Screen.fullScreen) {
			Screen.fullScreen = false;
			
			// will force full screen when return from panel
			PlayerPrefsScript.bWasFullScreen = true;
		}
		
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.TrackTwitterJalroniaEvent();

		Application.OpenURL("https://microblog.example/StudioGames");
	}
	
	public virtual void TwitterDM() {
		// Track Event Here
		if(Screen.fullScreen) {
			Screen.fullScreen = false;
			
			// will force full screen when return from panel
			PlayerPrefsScript.bWasFullScreen = true;
		}
		
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.TrackTwitterDMEvent();
		
		Application.OpenURL("https://microblog.example/PartnerGames");
	}
	//======================================================
	public virtual int WhichLevelToLoad (int levelNum) {
		// Dynamic Load!
		bool dynamicLoad = false;

		// No case sets dynamicLoad to true, so levelNum comes back unchanged; for example, 5
		// returns 5. The Android case only logs device details.
		switch(Application.platform) {
			case RuntimePlatform.WindowsPlayer:
		    case RuntimePlatform.WindowsEditor:
		    case RuntimePlatform.WindowsWebPlayer:
		    case RuntimePlatform.OSXWebPlayer:
		    case RuntimePlatform.OSXPlayer:
		    case RuntimePlatform.OSXEditor:
			    dynamicLoad = false;
		        break;
		    case RuntimePlatform.Android:
		    	Debug.Log("SystemInfo: " + SystemInfo.deviceModel);
		    	Debug.Log("SystemInfo Processor: " + SystemInfo.processorType + ", " + SystemInfo.processorCount);
		    	Debug.Log("SystemInfo Memory: " + SystemInfo.systemMemorySize + ", " + SystemInfo.graphicsMemorySize);
		    	
		    	break;
		}
		
		// A true dynamicLoad would add PlayerPrefsScript.numLevels to the index.
		return dynamicLoad ? levelNum + PlayerPrefsScript.numLevels : levelNum;
	}
	
	//======================================================
	// Tap Joy
	public virtual void TapJoy() {}
	//======================================================
	// Cloud Saving
	public virtual void ToggleCloudSave() { 
		if(ezGUI) {}
	}
	
	public virtual void CloudSave() {
		if(Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon")) {
		}
	}
	
	public virtual void CloudLoad() {
		// Only logs, and only on Android devices whose model name matches neither excluded string.
		if(Application.platform == RuntimePlatform.Android && !SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon")) {
			Debug.Log("Cloud Load");
		}
	}
	//======================================================
	public virtual void ToggleJoystick() {}
	
	public virtual void ToggleJoystickOrientation() {}

	//======================================================
	// Level Loading
	public virtual IEnumerator LoadLevelWithProgress(int levelToLoad) {
		GameObject progressTextGO = GameObject.Find("LoadPercentage");
		// Unity reports progress from 0 to 1, so 0.45 is shown as "45.00%". The loop exits once
		// isDone is true.
		AsyncOperation async = Application.LoadLevelAsync (levelToLoad);
		while (!async.isDone) {
			// Both the slider and the percentage text are updated only when a slider is assigned,
			// so the text must be assigned whenever the slider is.
			if(loadingSlider) {
				loadingSlider.value = async.progress;
				loadingPercentageText.text = "" + (async.progress * 100).ToString("F2") + "%";
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator LoadLevelWithProgressByName(string levelToLoad) {
		GameObject progressTextGO = GameObject.Find("LoadPercentage");

		// Same display loop as LoadLevelWithProgress, but with the scene given by name.
		AsyncOperation async = Application.LoadLevelAsync (levelToLoad);
		while (!async.isDone) {
			if(loadingSlider) {
				loadingSlider.value = async.progress;
				loadingPercentageText.text = "" + (async.progress * 100).ToString("F2") + "%";
			}
			yield return null;
		}
	}
	
	//======================================================
	public virtual void LoadStore(bool bActive)
	{
		// The store coroutine belongs to myGUI but is started on this behaviour, so it stops if
		// this object is disabled or destroyed.
		StartCoroutine(gDM.myGUI.LoadStore(bActive));
	}
	
	public virtual void DontVisitStore() {
		gDM.myGUI.DontVisitStore();
	}
	//======================================================
	// this is on the card buttons
	public virtual void LoadHelp(bool bActive) {
		StartCoroutine(gDM.myGUI.LoadHelp(bActive));
	}
	
	public virtual void SetCardTab(int whichTab){
		// Returns quietly when no dungeon master exists.
		if(!gDM) return;
		gDM.myGUI.SetCardTab(whichTab);
	}
	
	public virtual void DismissLorePopupUgui () {
		gDM.myGUI.ToggleLorePopup(false, null);
	}
	
	//======================================================
	// Outreach
	public virtual void ProjectGreenlight() {
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof(UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.ProjectGreenlight();

		Application.OpenURL("https://community.example/greenlight");
	}
	
	public virtual void EmailMe() {
		// Opens a mailto link, which hands off to the device's mail client.
		Application.OpenURL("mailto:contact%40partner.example?subject=Re%3A%20Dungeon%20Crawlers%20Shoutout");
	}
	
	public virtual void VideoThankYou() {
		GameObject analyticsObject = GameObject.Find("Analytics Object");
		UnityAnalyticsLogger analyticsLogger =  analyticsObject.GetComponent(typeof (UnityAnalyticsLogger)) as UnityAnalyticsLogger;
		analyticsLogger.VideoThankYou();
	
		// Plays a bundled movie full screen with full controls on a black background.
		Handheld.PlayFullScreenMovie("FromTheDev.mov", Color.black, FullScreenMovieControlMode.Full);
	}
	
	//======================================================
	public virtual void ChangeRenderMode(Text buttonText) {
		// Flips between forward and deferred lighting. Any other rendering path is switched to
		// forward.
		if(Camera.main.renderingPath == RenderingPath.Forward) {
			Camera.main.renderingPath = RenderingPath.DeferredLighting;
			buttonText.text = "Render: Deferred";
		} else {
			Camera.main.renderingPath = RenderingPath.Forward;
			buttonText.text = "Render: Forward";
		}
	}
	
	public virtual void ToggleVignette(Text buttonText) {
		// The main camera must carry a Vignetting component. The label shows the new enabled state
		// as True or False.
		Vignetting vig = (Vignetting)Camera.main.GetComponent(typeof(Vignetting)) as Vignetting;
		vig.enabled = !vig.enabled;
		buttonText.text = "Vignette: " + vig.enabled;
	}
	
	public virtual void ToggleQualitySettings(Text buttonText) {
		int currentSetting = QualitySettings.GetQualityLevel();
		currentSetting += 1;
		// Levels step through 0, 1 and 2, jump to 6, continue through 7 and 8, then wrap to 0. For
		// example, 2 becomes 6 and 8 becomes 0.
		if(currentSetting > 2 && currentSetting < 6) currentSetting = 6;
		else if(currentSetting > 8) currentSetting = 0;
		
		QualitySettings.SetQualityLevel(currentSetting);
		buttonText.text = "Quality: " + currentSetting;
	}
	
	public virtual void ToggleResolution(Text buttonText) {
	}
	
	public virtual void ToggleConfirmEndTurn(bool confirm) {
		// The argument is inverted: passing true turns confirmation off and stores 0.
		bConfirmEndTurn = !confirm;
		PlayerPrefs.SetInt("bConfirmEndTurn", bConfirmEndTurn ? 1 : 0);
	}
	
	public virtual void ToggleBuyGold() {
		GameObject guiCanvas = GameObject.Find("uGUI");
		// Needs a "uGUI" object with a "HUD Canvas" child that carries an Animator.
		uGUIComponents uGUIScript = (uGUIComponents)guiCanvas.GetComponent(typeof(uGUIComponents)) as uGUIComponents;
	
		RectTransform hudCanvas = guiCanvas.transform.Find("HUD Canvas") as RectTransform;
		Animator hudAnimator = (Animator)hudCanvas.GetComponent(typeof(Animator)) as Animator;
		
		// A VisitStore value of 1 is changed to 2, and any other value, including the initial one,
		// is set to 1.
		if(hudAnimator.GetInteger("VisitStore") == 1) hudAnimator.SetInteger("VisitStore", 2); //close it
		else hudAnimator.SetInteger("VisitStore", 1); //open it
	}
	
}
