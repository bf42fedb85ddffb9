/*
 * Pairs one text fragment with a color, forming a single serializable piece of a message.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable()]
public class MessageComponent : System.Object
{
    public MessageComponent(Color color, string @string)
    {
        componentColor = color;
        componentText = @string;
        return;
    }

    public Color componentColor;
    public string componentText;
}
