/*
 * Drives a full-screen uGUI banner whose Animator integer State picks the animation: 1 with the
 * combat start or end text, 2 with a chapter or arena-wave intro, 3 and 4 for fades, and 0 to
 * reset. StartCombat, EndCombat and ChapterIntro save the music volume, mute the music, and play a
 * one-shot sound. ResetAlpha, also reached through Finish, sets State to 0, restores the HUD,
 * fires any pending start event, advances the DungeonMaster's event queue, and fades the music
 * back. Only gDM is looked up again when missing, so the other references found in Awake must
 * exist before these methods run.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CombatOnOffScript : MonoBehaviour
{
	
	UnityEngine.UI.Text convoTextUGui;
	UnityEngine.UI.Text subTextUGui;
	GameObject subTextGO;
	
	GameObject portrait;
	
	GameObject ezGUI;
	GameObject uGUI;
	
	protected DungeonMaster gDM;
	protected ArenaMaster gAM;
	
	/// <summary>
	/// Holds the music volume saved before muting; after a non-intro banner, ResetAlpha fades back
	/// to it.
	/// </summary>
	float tempMusicVol;
    AudioSource musicAudioSource;
    GameObject bgMusic;
    /// <summary>
    /// Set by QueuedIntro; ResetAlpha uses it to choose the target music volume and to decide
    /// whether to show the HUD.
    /// </summary>
    bool levelIntro;
    
    // uGui animation 
    Animator uGuiAnimator;
    Transform fadeObject;
	
	// Use this for initialization
	public virtual void Awake()
	{
		Debug.Log("CombatOnOff - Awake()");
		
 
		// If no object named Dungeon or BG Music exists, Find returns null and the GetComponent
		// call after it throws.
		GameObject go = GameObject.Find("Dungeon");
		gDM = go.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		gAM = go.GetComponent(typeof(ArenaMaster)) as ArenaMaster;
		
		DungeonGUI dGUI = go.GetComponent(typeof(DungeonGUI)) as DungeonGUI;
		
		Transform tempTrans = null;
				
		uGUI = GameObject.Find("uGUI");
		// MainText and SubText are looked up by child name; if a child is absent, its text field
		// stays null.
		tempTrans = transform.Find("MainText");
		if(tempTrans)
			convoTextUGui = (UnityEngine.UI.Text)tempTrans.GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
		tempTrans = transform.Find("SubText");
		if(tempTrans)
			subTextUGui = (UnityEngine.UI.Text)tempTrans.GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
					
		uGuiAnimator = gameObject.GetComponent(typeof(Animator)) as Animator;
		fadeObject = transform.Find("Full Screen Fade");
	 	
	 	bgMusic = GameObject.Find("BG Music");
	 	musicAudioSource = bgMusic.GetComponent(typeof(AudioSource)) as AudioSource;
		// Full volume is the default until a banner saves the real music volume.
		tempMusicVol = 1.0f;
	}
	
	// Use this for initialization
	public virtual void Start()
	{
	}

	public virtual void StartCombat()
	{
	    if(!gDM)
	    {
			GameObject go = GameObject.Find("Dungeon");
			gDM = go.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
	    }
	
	    // Input is blocked even in free-move mode, where the banner itself is skipped.
	    gDM.SetBlockInput(true);
		if(!gDM.bFreeMove) {	// don't do combat if we're in free move mode
			if(musicAudioSource) {
	        	tempMusicVol = musicAudioSource.volume;
		        musicAudioSource.volume = 0.0f;
	        }
			
		    audio.volume = PlayerPrefsScript.soundVol;
		    audio.PlayOneShot(gDM.gameSoundEffects.combatBegun);
		
		    Debug.Log("CombatOnOff StartCombat State 1 - uGui");
		    // Makes sure the fade overlay and both texts are active before State 1 animates them.
		    if(!fadeObject.gameObject.activeSelf)
		    	fadeObject.gameObject.SetActive(true);
		    if(!convoTextUGui.gameObject.activeSelf)
		    	convoTextUGui.gameObject.SetActive(true);
		    if(!subTextUGui.gameObject.activeSelf)
		    	subTextUGui.gameObject.SetActive(true);
		    // MENU entries 105 and 106 give the start text; EndCombat uses 107 and 108.
		    convoTextUGui.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 105);
		    subTextUGui.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 106);
		    uGuiAnimator.SetInteger("State", 1);
		}
	}
	
	public virtual void EndCombat()
	{
	
	    if(!gDM)
	    {
			GameObject go = GameObject.Find("Dungeon");
			gDM = go.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
	    }
	        // Unlike StartCombat there is no free-move check here, so the end banner always plays.
	        gDM.SetBlockInput(true);
	    
			tempMusicVol = musicAudioSource.volume;
		    musicAudioSource.volume = 0.0f;
		    
		    audio.volume = PlayerPrefsScript.soundVol;
		    audio.PlayOneShot(gDM.gameSoundEffects.combatEnded);
		    
		    Debug.Log("CombatOnOff EndCombat State 1 - uGui");
		    convoTextUGui.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 107);
		    subTextUGui.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 108);
		    uGuiAnimator.SetInteger("State", 1);
	}

	public virtual void QueuedIntro()
	{
		levelIntro = true;
		
		// An ID of -1 or less shows empty texts; the sub text ID is looked up only when the main
		// ID is valid.
		if(gDM.chapterIntroMainID > -1) {
		    ChapterIntro( DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, gDM.chapterIntroMainID), 
			          	  DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, gDM.chapterIntroSubTextID));		
		} else {

		    ChapterIntro( string.Empty, string.Empty);
		}
	}

	// if there's some other info to pass along, this can be changed.
	public virtual void ChapterIntro(  string mainTextString, string subTextString)
	{
	    Debug.Log("Animating Chapter Intro");
	    convoTextUGui.text = mainTextString;
		// In scenes whose name contains Arena, the sub text is the ArenaMaster wave number instead
		// of the passed string; wave 3 shows "3".
		if (Application.loadedLevelName.Contains("Arena")){
			subTextUGui.text = "" + gAM.GetWave();
		} else {
    	    subTextUGui.text = subTextString;
		}
	    uGuiAnimator.SetInteger("State", 2);
	    
	    // make sure we are bypassing this step if there are no sounds assigned to the spot.
	    // Add a level start sound
	    if(musicAudioSource && gDM.gameSoundEffects.levelBegun) {
	        tempMusicVol = musicAudioSource.volume;
	        musicAudioSource.volume = 0.0f;
		    audio.volume = PlayerPrefsScript.soundVol;
	        if(gDM.gameSoundEffects.levelBegun)
	        	audio.PlayOneShot(gDM.gameSoundEffects.levelBegun);
	    }
	}
	
	public virtual void Finish()
	{
	    Debug.Log("CombatOnOff - Finish()");
		ResetAlpha();		
	}
	
	
	
	public virtual void ResetAlpha()
	{
		Debug.Log("Finish Intro uGui: " + gDM.eventAtStart + ", " + gDM.gameWasLoaded + ", " + gDM.iGameWasLoaded + ", " + PlayerPrefsScript.gLoadType);
		uGuiAnimator.SetInteger("State", 0);		
		
		// The HUD comes back only when there is no current event or the current event has stopped
		// running.
		if((gDM.myGUI.GetCurrentEvent() && !gDM.myGUI.GetCurrentEvent().EventRunning()) || gDM.myGUI.GetCurrentEvent() == null) {
			// uGui version
			if(!levelIntro || gDM.gameWasLoaded || (levelIntro && !gDM.eventAtStart)) {
				// This is skipped only for a level intro with eventAtStart set in a game that was
				// not loaded.
				gDM.myGUI.SetMainHUD(true, true, true);
			}
		}
		
		// Run begin event at start.
		// This is checked here since we wait for the chapter intro name to pass off
		// before beginning our event.
		if(gDM.eventAtStart)
		    if(PlayerPrefsScript.gLoadType == DungeonLoadType.Initial || 
		    	PlayerPrefsScript.gLoadType == DungeonLoadType.Reload ||
		    	PlayerPrefsScript.gLoadType == DungeonLoadType.Transition)
		    {
		  	     // This happens only for Initial, Reload or Transition loads: the store opens,
		  	     // then the start event begins, and clearing the flag stops later banners from
		  	     // firing it again.
		  	     gDM.myGUI.VisitStore();	
		  	     gDM.myGUI.BeginEvent(gDM.eventToTrigger);	
		  	     gDM.eventAtStart = false;	// triggered off of first level load only!					  
		    }
		
		gDM.FinishIntro();	// tell the DungeonMaster we're done displaying this.		
		gDM.NextEventFromQueue();
		
		// Finally deactivate this gameObject, unless the queue handed it the next banner
		if(uGuiAnimator.GetInteger("State") == 0)
			gameObject.SetActive(false);
		
		// run the arena's begin intro if present
		if(gAM)
			gAM.BeginIntro();
		
		// if the game was loaded do a quick escape		
		if(gDM.gameWasLoaded || (levelIntro && !gDM.eventAtStart)) {
			Debug.Log("Resetting music after chapter intro");
			// After a level intro, the music goes to the saved musicVol preference; otherwise it
			// goes to the volume saved before muting, at pitch 1 over one second.
			if(levelIntro)
				iTween.AudioTo(bgMusic, PlayerPrefs.GetFloat("musicVol"), 1.0f, 1);
			else
				iTween.AudioTo(bgMusic, tempMusicVol, 1.0f, 1);
		}
	}
	
	/// <summary>
	/// Sets Animator speed back to normal, undoing any fade speed set by CameraFadeUgui.
	/// </summary>
	public virtual void SetAnimatorState(int stateNum)
	{
		uGuiAnimator.speed = 1.0f;
		uGuiAnimator.SetInteger("State", stateNum);
	}
	
	public virtual void CameraFadeUgui(bool fadeIn, float fadeTime)
	{
		Debug.Log("uGUI CombatOnOff Camera Fade");

		// Fade in uses State 4 and fade out uses State 3; both play at 1/fadeTime times normal
		// speed, so fadeTime 0.5 gives 2 and fadeTime 0 gives infinity.
		if(fadeIn) {			
	    	uGuiAnimator.speed = 1/fadeTime;
			uGuiAnimator.SetInteger("State", 4);
			
		} else {
			uGuiAnimator.speed = 1/fadeTime;
			uGuiAnimator.SetInteger("State", 3);
		}
	}
}
