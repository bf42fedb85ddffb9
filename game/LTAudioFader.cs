/*
 * Single-use fader added by LTHelpers.AudioTo. FadeTo tweens a value through LeanTween,
 * volumeUpdate writes each step to the AudioSource, and RemoveSelf destroys the component when the
 * tween completes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LTAudioFader : MonoBehaviour
{
    public virtual void FadeTo(float currentVolume, float endVolume, float time)
    {
        Debug.LogWarning("START AUDIO FADE TO");
        Debug.LogWarning("GameObject" + name);
        Debug.LogWarning("end volume: " + endVolume);
        Debug.LogWarning("currentVolume" + currentVolume);
        Debug.LogWarning("time" + time);
        LeanTween.value(gameObject, volumeUpdate, currentVolume, endVolume, time).setOnComplete(RemoveSelf);
    }

    public virtual void volumeUpdate(float val)
    {
        // Requires an AudioSource on the same object.
        var t = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
        t.volume = val;
    }

    public virtual void RemoveSelf()
    {
        Destroy(this);
    }
}
