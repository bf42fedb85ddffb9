/*
 * Draws a full-screen colour overlay: OnGUI stretches a one-pixel texture of colour over the
 * screen, and FadeTo tweens colour's alpha through LeanTween while Fader stores each step. Only
 * one fade runs at a time, because currentTween is cancelled when a new fade starts and cleared on
 * completion.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LTCameraFader : MonoBehaviour
{
    public Color colour = new Color(0, 0, 0, 1);
    public int depth = -100;
    public bool isTweening;
    public LTDescr currentTween;
    public Texture2D GUITextureOverlay;
    public Color targetColour;
    public bool isActive = true;

    public virtual void SetTextureColor(Color color)
    {
        colour = color;
        GUITextureOverlay = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        GUITextureOverlay.SetPixel(0, 0, color);
        GUITextureOverlay.Apply();
        SetNull();
    }

    public virtual Color GetTextureColor()
    {
        return colour;
    }

    public virtual LTDescr FadeTo(float alpha, float time)
    {
        // Builds the texture lazily from the current colour on the first fade.
        if (GUITextureOverlay == null) SetTextureColor(colour);
        targetColour = colour;
        targetColour.a = alpha;
        if (currentTween != null) currentTween.cancel();
        currentTween = LeanTween.value(gameObject, Fader, colour.a, alpha, time).setOnComplete(SetNull);
        return currentTween;
    }

    public virtual void Fader(float value)
    {
        colour.a = value;
    }

    public virtual void OnGUI()
    {
        if (isActive)
        {
            // The pixel is rewritten on every GUI call because colour's alpha changes during a
            // tween.
            GUITextureOverlay.SetPixel(0, 0, colour);
            GUITextureOverlay.Apply();
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GUITextureOverlay);
        }
    }

    public virtual void SetNull()
    {
        currentTween = null;
    }
}
