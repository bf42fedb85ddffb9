/*
 * Arena version of the combat on/off script: on fresh games it starts the arena intro after the
 * alpha reset, and it appends the wave number to the chapter subtitle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ArenaOnOffScript : CombatOnOffScript
{
    public override void ResetAlpha()
    {
        base.ResetAlpha();
        // gDM must be an ArenaMaster, or this cast throws.
        ArenaMaster tempDM = (ArenaMaster)gDM;
        if(!gDM.gameWasLoaded)
            tempDM.BeginIntro();
    }

    public override void ChapterIntro(string mainTextString, string subTextString)
    {
        ArenaMaster tempDM = (ArenaMaster)gDM;
        base.ChapterIntro(mainTextString, subTextString + tempDM.GetWave());
    }
}
