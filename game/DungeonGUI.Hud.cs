/*
 * Drives the main HUD by setting Animator integer parameters and updating text and image widgets.
 * It covers the pause, help, store and ability-wheel screens, the end-turn and ability panels, and
 * the stat readouts for the active entity and its target. Visibility flags (gMainHUDVisible,
 * bEndTurnVisible, gAbilityVisible) let methods change an animator parameter only when the shown
 * state actually changes. Cached portrait indices keep sprites from being reassigned when the
 * index has not changed. Screens that pause the game set the camera's ColorCorrectionCurves
 * saturation to 0, and ResumeGame or closing the ability wheel sets it back to 1. The component is
 * looked up from dCam on first use and kept in dCamColorScript.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityScript.Lang; 
using Boo.Lang.Runtime;

#pragma warning disable 618, 1692, 219

public partial class DungeonGUI : MonoBehaviour  {

	/// <summary>
	/// Opening greys the camera, pauses the game, hides the HUD and all health bars, switches on
	/// the toggle matching the current attack index, shows that ability's description and animates
	/// the wheel in. Closing restores colour and the HUD, unpauses, animates the wheel out, and
	/// then decides on player health bars. They are shown only when a non-enemy's current attack
	/// heals and getRange().y is above 0; otherwise they are hidden.
	/// </summary>
	public virtual void  AbilityWheelUGui( bool bActive ) {
		Debug.Log("Loading Ability Wheel UGUI Version");
		Transform entity = gDM.GetEntity();
		EntityInfo entityInfo = ( entity.GetComponent(typeof(EntityInfo)) as EntityInfo );
		int curAbilityIndex = entityInfo.getCurrentAttackIndex();
		if( bActive ) {
			if( dCamColorScript == null ) dCamColorScript = (((dCam.GetCamera()).gameObject).GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves);
			if( dCamColorScript ) dCamColorScript.saturation = 0;
			
			gDM.PauseGame( true );
			SetMainHUD( false, false, false );
			gDM.cameraScript.TogglePlayerHealthBars( false );
			gDM.cameraScript.ToggleEnemyHealthBars( false );
			
			GameObject abilityGroup = null;
			Component[] abilityToggles = null;
			abilityGroup = uGUI.transform.Find( "HUD Canvas/Ability Wheel/Abilities Toggle Group" ).gameObject;
			abilityToggles = abilityGroup.GetComponentsInChildren( typeof(Toggle), true );
			
			for( int i = 0, i_max = abilityToggles.Length; i < i_max; i++ ) {
				// Matches toggles by a digit in the object name. Example: index 2 turns on every
				// toggle whose name contains "2". An index outside 0–5 turns on none. No toggle is
				// switched off here.
				if( (curAbilityIndex == 0 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "0" )) || (curAbilityIndex == 1 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "1" )) || (curAbilityIndex == 2 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "2" )) || (curAbilityIndex == 3 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "3" )) || (curAbilityIndex == 4 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "4" )) || (curAbilityIndex == 5 && (((Toggle)abilityToggles[i]).gameObject).name.Contains( "5" )) ) ((Toggle)abilityToggles[i]).isOn = true;
			}
			
			AbilityWheelDescription( curAbilityIndex );
			guMainHUDAnimator.SetInteger( "AbilityWheel", 1 );
		} else {
			if( dCamColorScript == null ) dCamColorScript = (((dCam.GetCamera()).gameObject).GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves);
			if( dCamColorScript ) dCamColorScript.saturation = 1.0f;
			SetMainHUD( true, true, true );
			gDM.PauseGame( false );
			guMainHUDAnimator.SetInteger( "AbilityWheel", 0 );
			if( entityInfo && (!entityInfo.IsEnemy) && (entityInfo.getCurrentAttack().healing) ) {
				if(!(entityInfo.getRange().y <= 0)) {
					gDM.cameraScript.TogglePlayerHealthBars( true );
					return;
				}
			}
			gDM.cameraScript.TogglePlayerHealthBars( false );
		}
	}

	/// <summary>
	/// Does nothing while an event is running. Otherwise it greys the camera, blocks input, sets
	/// gDM.gPauseGame, activates the pause menu, animates it in and hides the HUD. ResumeGame
	/// reverses the colour, HUD and menu, but leaves bBlockInput and gDM.gPauseGame unchanged.
	/// </summary>
	public virtual void  PauseGame() {
		if( gDM.bEventRunning )
			return;
		
		if( dCamColorScript == null ) dCamColorScript = (((dCam.GetCamera()).gameObject).GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves);
		
		if( dCamColorScript ) dCamColorScript.saturation = 0;
		
		BlockInput( true );
		gDM.gPauseGame = true;
		
		guPauseMenuObject.SetActive( true );
		guPauseMenuAnimator.SetInteger( "PauseState", 1 );
		SetMainHUD( false, false, false ); //hide main hud
	}
	
	/// <summary>
	/// Must be started as a coroutine. It follows the same steps as TogglePauseMenuHidden: the 0.2
	/// s wait on opening comes before the HUD's VisitStore flag is read and the store animates in.
	/// </summary>
	public virtual IEnumerator  LoadStore( bool bActive ) {
		if( bActive ) {
			guStoreGameObject.SetActive( true );
			uGUIComponentsObj.guStoreHandler.SetGoldAmount();
			yield return new WaitForSeconds(0.2f);
			
			bVisitingStore = false;
			if( guMainHUDAnimator.GetInteger( "VisitStore" ) == 1 ) {
				bVisitingStore = true;
				guMainHUDAnimator.SetInteger( "VisitStore", 0 );
			}
			
			guStoreMenuAnimator.SetInteger( "StoreState", 1 );
		} else {
			guStoreMenuAnimator.SetInteger( "StoreState", 0 );
			if( bVisitingStore ) guMainHUDAnimator.SetInteger( "VisitStore", 1 );
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Swaps between the pause and help menus as a coroutine. Opening animates the pause menu out,
	/// activates help, and animates help in after 0.2 s. Closing animates help out, waits 0.2 s,
	/// then reactivates the pause menu and animates it in.
	/// </summary>
	public virtual IEnumerator  LoadHelp( bool bActive ) {
		if( bActive ) {
			guPauseMenuAnimator.SetInteger( "PauseState", 0 );
			guHelpGameObject.SetActive( true );
			yield return new WaitForSeconds(0.2f);
			guHelpMenuAnimator.SetInteger( "HelpState", 1 );
		} else {
			guHelpMenuAnimator.SetInteger( "HelpState", 0 );
			yield return new WaitForSeconds(0.2f);
			guPauseMenuObject.SetActive( true );
			guPauseMenuAnimator.SetInteger( "PauseState", 1 );
		}
	}

	/// <summary>
	/// A lighter pause with no menu and no colour change. Unlike PauseGame, it also returns early
	/// when the game is already paused.
	/// </summary>
	public virtual void  PauseGameOuya() {
		if( gDM.bEventRunning )
			return;
		if( gDM.gPauseGame ) return;
		BlockInput( true );
		gDM.gPauseGame = true;
		SetMainHUD( false, false, false );
	}
	
	/// <summary>
	/// Restores saturation, brings the skip button back if bTurnSkipButtonBackOn is set, shows the
	/// HUD only when asked, and animates the pause menu out only if it is currently in.
	/// </summary>
	public virtual void  ResumeGame( bool turnHudOn ) {
		if( dCamColorScript == null ) {
			dCamColorScript = (((dCam.GetCamera()).gameObject).GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves);
		}
		
		if( dCamColorScript ) dCamColorScript.saturation = 1.0f;
		
		if( bTurnSkipButtonBackOn ) SetSkipButton( true );
		
		if( turnHudOn ) SetMainHUD( true, true, true );
		
		if( guPauseMenuAnimator.GetInteger("PauseState") == 1 ) guPauseMenuAnimator.SetInteger( "PauseState", 0 );
	}

	/// <summary>
	/// Only onOff is read. The first block runs only when visibility changes: showing also sets the
	/// target panel from gDM.TargetExists(), and hiding also hides the end-turn and target panels.
	/// The second block runs on every call with onOff true. It shows the inventory, camera-reset
	/// and ability-select buttons, shows end turn only on the player's turn outside free move, and
	/// refreshes readouts through ForceDisplayStats.
	/// </summary>
	public virtual void  SetMainHUD( bool onOff, bool pauseOn, bool combatOnOff ) {
		if( onOff && !gMainHUDVisible ) {
			guMainHUDAnimator.SetInteger("State", 1);
			gMainHUDVisible = true;
			setTargetEnabled(gDM.TargetExists());
		} else if( !onOff && gMainHUDVisible ) {
			guMainHUDAnimator.SetInteger("State", 0);
			gMainHUDVisible = false;
			ToggleEndTurn( false );
			setTargetEnabled(false);
		}
		
		if( onOff ) {
			if( gDM.bPlayerTurn && !gDM.bFreeMove ) ToggleEndTurn( true );
			
			ToggleInventoryButton( true );
			ToggleResetCameraButton( true );
			
			if( gDM.bPlayerTurn && !gDM.bFreeMove ) ToggleEndTurn( true );
			ToggleAbilitySelect( true );
			
			gDM.ForceDisplayStats();
		}
	}
	
	/// <summary>
	/// Showing always sets the parameter, even when the panel is already visible. Hiding acts only
	/// when gAbilityVisible is set.
	/// </summary>
	public virtual void  ToggleAbilityButton( bool enable ) {
		if( enable ) {//show ability name
			guMainHUDAnimator.SetInteger("AbilityStats", 1);
			gAbilityVisible = true;
		} else if( !enable && gAbilityVisible ) {
			guMainHUDAnimator.SetInteger("AbilityStats", 0);
			gAbilityVisible = false;
		}
	}

	public virtual void  SetEnemyHUD() => ToggleEndTurn( false );
	
	/// <summary>
	/// Acts only on a change of state, and moves the ability panel together with the end-turn
	/// button.
	/// </summary>
	public virtual void  ToggleEndTurn( bool enable ) {
		if( enable && !bEndTurnVisible ) {
			Debug.Log("Setting EndTurn to 1");
			guMainHUDAnimator.SetInteger( "EndTurn", 1 );
			bEndTurnVisible = true;
			ToggleAbilityButton( true );
		} else if( !enable && bEndTurnVisible ) {
			Debug.Log("Setting EndTurn to 0");
			guMainHUDAnimator.SetInteger( "EndTurn", 0 );
			bEndTurnVisible = false;
			ToggleAbilityButton( false );
		}
	}
	
	public virtual void  BlockInput( bool block ) => bBlockInput = block;
	
	/// <summary>
	/// True when any of bBlockInput, bBlockScreen or gDM.bWaitForDeath is set.
	/// </summary>
	public virtual bool  InputBlocked()  {
		bool allow = false;
		if( bBlockInput ) return true;
		if( bBlockScreen ) return true;
		if( gDM.bWaitForDeath ) return true;
		return allow;
	}
	
	/// <summary>
	/// Fills the player panel. In group free move the name comes from the MENU table, the HP text
	/// is cleared, and the portrait index becomes 25 with three players or 26 otherwise. In all
	/// other cases the entity's own name, HP and portrait are used. Ability, ability icon and
	/// status icons are then refreshed from the entity.
	/// </summary>
	public virtual void  displayCurrentStatsUGui( EntityInfo entityInfo, PlayerInfo playerInfo ) {
		string playerHealthString = null;
		
		entityStats stats = entityInfo.stats;  //for shorthand
		
		if( gDM.bFreeMove && gDM.allowGroupMove ) guNameLabel.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 139);
		else if( guNameLabel && guNameLabel.text != stats.entityName ) guNameLabel.text = stats.entityName;
		
		// RuntimeServices.op_Addition concatenates its operands. Example: health 7, max 10, shield
		// 3, STR 4 and DEF 2 give gHPFormat + "7/10", then a coloured " +3", then "\nSTR: 4 DEF:
		// 2". The shield part is added only when the shield is above 0.
		playerHealthString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gHPFormat, entityInfo.getHealth()), "/"), entityInfo.getHealthMax());
		if( entityInfo.GetCurrentShieldAmount() > 0 ) playerHealthString = RuntimeServices.op_Addition(playerHealthString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#", RGBToHex(new Color(0.7372549f, 0.11764706f, 0.7372549f))), "> +"), entityInfo.GetCurrentShieldAmount()), "</color>"));
		
		playerHealthString = RuntimeServices.op_Addition(playerHealthString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\nSTR: ", stats.strength), " DEF: "), stats.defense));
		
		guHPLabel.text = playerHealthString;
		
		//player portrait
		float portraitIndex = 0;
		if( gDM.bFreeMove && gDM.allowGroupMove ) {
			guHPLabel.text = string.Empty;
			if( Extensions.get_length(gDM.GetPlayerList()) == 3 ) portraitIndex = 25; else portraitIndex = 26;
		} else portraitIndex = stats.portraitIndex;
		// guCurPortraitIndex caches the portrait shown, so the sprite is reassigned only when the
		// index changes.
		if( portraitIndex != guCurPortraitIndex ) {
			guCurPortraitIndex = (int)portraitIndex;
			RectTransform temp = guPlayerPortrait;
			Image tempImgUgui = ( temp.GetComponent(typeof(Image)) as Image );
			tempImgUgui.sprite = guPlayerPortraitList.portraitList[(int)portraitIndex];
		}
		
		if( entityInfo.getCurrentAttack() != null ) {
			attackStats curAbility = entityInfo.getCurrentAttack();
			if( entityInfo.IsEnemy ) { //defense
				// For enemies, ID 56 is read from the ABILITY table and every other ID from
				// ENEMYATTACK. The name is rewritten only when its text differs, and guAbilityType
				// is left as it was.
				if( curAbility.attackNameID == 56 ) guAbilityName.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, 56);
				else if( guAbilityName && guAbilityName.text != DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, curAbility.attackNameID) ) guAbilityName.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ENEMYATTACK, curAbility.attackNameID);
			} else {
				if( curAbility.attackNameID == 56 ) {//defense
					guAbilityName.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, 56);
					guAbilityType.text = "Defense\n+2";
				} else if( guAbilityName && guAbilityName.text != DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, curAbility.attackNameID) ) {
					guAbilityName.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, curAbility.attackNameID);
					guAbilityType.text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.ABILITY, curAbility.attackTypeDescriptionID);
					
					guAbilityType.text = RuntimeServices.op_Addition(guAbilityType.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", curAbility.damageMin), "-"), curAbility.damageMax), " Damage"));
				}
			}
			
			// The ability sprite list holds two sprites per icon: index*2 before attacking and
			// index*2+1 after. Example: icon 4 uses sprite 8 or 9. The cache keys on the icon
			// index alone, so the sprite is chosen again only when the icon index changes.
			if( guAbilityPortraitList ) {
				float abilityPortraitIndex = entityInfo.getCurrentAttack().iconIndex;
				if( abilityPortraitIndex != guCurAbilityPortraitIndex ) {
					guCurAbilityPortraitIndex = (int)abilityPortraitIndex;
					RectTransform temp = guAbilityPortrait;
					Image tempImgUgui = ( temp.GetComponent(typeof(Image)) as Image );
					if( !entityInfo.HasAttacked() ) tempImgUgui.sprite = guAbilityPortraitList.portraitList[((int)(abilityPortraitIndex * 2))];
					else tempImgUgui.sprite = guAbilityPortraitList.portraitList[((int)(abilityPortraitIndex * 2 + 1))];
				}
			}
		}
		
		// All four status icons are hidden first, then each effect present turns its own icon on.
		// Effect types other than the four are ignored.
		Array curStatusArray = entityInfo.GetCurrentStatus();
		StatusEffect[] currentStatus = ( (StatusEffect[])(curStatusArray.ToBuiltin(typeof(StatusEffect))) );
		
		//clear status icon display
		if( guFireStatus ) guFireStatus.SetActive(false);
		if( guFrozenStatus ) guFrozenStatus.SetActive(false);
		if( guPoisonedStatus ) guPoisonedStatus.SetActive(false);
		if( guStunnedStatus ) guStunnedStatus.SetActive(false);
		
		for( int i = 0; i < Extensions.get_length(currentStatus); i++ ) {
			if( currentStatus[i].statusType == statusEffects.FIRE && guFireStatus ) guFireStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.ICE && guFrozenStatus ) guFrozenStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.POISON && guPoisonedStatus ) guPoisonedStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.STUN && guStunnedStatus ) guStunnedStatus.SetActive(true);
		}
	}
	
	public virtual void  displayCurrentStats( EntityInfo entityInfo, PlayerInfo playerInfo ) => displayCurrentStatsUGui(entityInfo, playerInfo);
	
	/// <summary>
	/// Fills the target panel in the same format as the player panel, using the enemy widgets,
	/// guCurEnemyPortraitIndex and the target status icons.
	/// </summary>
	public virtual void  displayTargetStats( entityStats stats, string nameString, int healthCurrent, int healthMax, int shieldAmount, Array status ) {
		string playerHealthString = null;
		float portraitIndex = 0;
		
		portraitIndex = stats.portraitIndex;
		if( portraitIndex != guCurEnemyPortraitIndex ) {
			guCurEnemyPortraitIndex = (int)portraitIndex;
			RectTransform temp = guEnemyPortrait;
			Image tempImgUgui = ( temp.GetComponent(typeof(Image)) as Image );
			tempImgUgui.sprite = guEnemyPortraitList.portraitList[(int)portraitIndex];
		}
		
		if( guEnemyNameLabel && guEnemyNameLabel.text != nameString ) guEnemyNameLabel.text = nameString;
		
		// Example: health 5 of 8 gives gHPFormat + "5/8". A positive shield and the STR/DEF line
		// are then appended to the label on every call.
		playerHealthString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gHPFormat, healthCurrent), "/"), healthMax);
		if( guEnemyHPLabel && guEnemyHPLabel.text != playerHealthString ) guEnemyHPLabel.text = playerHealthString;
		
		if( shieldAmount > 0 ) guEnemyHPLabel.text = RuntimeServices.op_Addition(guEnemyHPLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#", RGBToHex(new Color(0.7372549f, 0.11764706f, 0.7372549f))), "> +"), shieldAmount), "</color>"));
		
		guEnemyHPLabel.text = RuntimeServices.op_Addition(guEnemyHPLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\n", "STR: "), stats.strength), " DEF: "), stats.defense));
		
		StatusEffect[] currentStatus = ( (StatusEffect[])(status.ToBuiltin(typeof(StatusEffect))) );
		
		//clear status icon display
		if( guTargetFireStatus ) guTargetFireStatus.SetActive(false);
		if( guTargetFrozenStatus ) guTargetFrozenStatus.SetActive(false);
		if( guTargetPoisonedStatus ) guTargetPoisonedStatus.SetActive(false);
		if( guTargetStunnedStatus ) guTargetStunnedStatus.SetActive(false);
		
		for( int i = 0; i < Extensions.get_length(currentStatus); i++ ) {
			if( currentStatus[i].statusType == statusEffects.FIRE && guTargetFireStatus ) guTargetFireStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.ICE && guTargetFrozenStatus ) guTargetFrozenStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.POISON && guTargetPoisonedStatus ) guTargetPoisonedStatus.SetActive(true);
			else if( currentStatus[i].statusType == statusEffects.STUN && guTargetStunnedStatus ) guTargetStunnedStatus.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows a target with no stats: a portrait, a name and subText in the HP label, with all
	/// target status icons cleared.
	/// </summary>
	public virtual void  displayStaticTarget( string nameString, float portraitIndex, string subText ) {
		string playerHealthString = null;
		
		if( portraitIndex != guCurEnemyPortraitIndex ) {
			guCurEnemyPortraitIndex = (int)portraitIndex;
			RectTransform temp = guEnemyPortrait;
			Image tempImgUgui = ( temp.GetComponent(typeof(Image)) as Image );
			tempImgUgui.sprite = guEnemyPortraitList.portraitList[(int)portraitIndex];
		}
		
		if( guEnemyNameLabel && guEnemyNameLabel.text != nameString ) guEnemyNameLabel.text = nameString;
		if( guEnemyHPLabel && guEnemyHPLabel.text != playerHealthString ) guEnemyHPLabel.text = subText;
		
		//clear status icon display
		if( guTargetFireStatus ) guTargetFireStatus.SetActive(false);
		if( guTargetFrozenStatus ) guTargetFrozenStatus.SetActive(false);
		if( guTargetPoisonedStatus ) guTargetPoisonedStatus.SetActive(false);
		if( guTargetStunnedStatus ) guTargetStunnedStatus.SetActive(false);
	}
	
	/// <summary>
	/// Enabling always sets Target to 1; disabling writes 0 only when Target is currently 1.
	/// </summary>
	public virtual void  setTargetEnabled( bool enable ) {
		if( enable ) guMainHUDAnimator.SetInteger("Target", 1);
		else if( guMainHUDAnimator.GetInteger("Target") == 1 ) guMainHUDAnimator.SetInteger("Target", 0);
	}
	
	public virtual void  ArrowNotAnimating() => bArrowIsAnimating = false;
}
