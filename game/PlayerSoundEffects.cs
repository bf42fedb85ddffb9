/*
 * Serializable sets of audio clips for select, movement, attack and death sounds.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerSoundEffects
{
	public AudioClip[] selectSound;
	public AudioClip[] confirmMovementSound;
	public AudioClip[] confirmAttackSound;
	public AudioClip[] deathSound;
}
