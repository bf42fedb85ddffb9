/*
 * Holds two inspector flags, lights and emitters, both on by default.
 */
using System;
using UnityEngine;

[Serializable]
public class WallLightDisabler : MonoBehaviour
{
    public bool gLightsOn = true;
    public bool gEmittersOn = true;
}
