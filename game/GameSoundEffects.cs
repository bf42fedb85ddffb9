/*
 * Serializable group of audio clips for game events such as level up, combat start and end,
 * selections, errors and turn changes.
 */
using UnityEngine;

[System.Serializable]
public class GameSoundEffects {
	public AudioClip levelUpSound;
	
	public AudioClip combatBegun;
	public AudioClip combatEnded;
	
	public AudioClip inGameSelection;
	public AudioClip inGameConfirmation;
	
	public AudioClip levelBegun;
	public AudioClip endLevel;
	
	public AudioClip error;
	
	public AudioClip enemiesSpotted;
	public AudioClip targetSelected;
	
	public AudioClip yourTurn;
	public AudioClip ambushed;

}
