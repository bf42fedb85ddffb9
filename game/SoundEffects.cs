/*
 * Serializable set of audio clips for an entity's actions, with an array allowing several attack
 * sounds.
 */
using UnityEngine;



[System.Serializable]

public class SoundEffects {



 public AudioClip walkSound;

 public AudioClip jumpSound;

 public AudioClip[] attackSound;

 public AudioClip defendSound;

 public AudioClip gotHitSound;

 public AudioClip deathSound;

 public AudioClip preAttackSound;

 public AudioClip idleSound;



}
