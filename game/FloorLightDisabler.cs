/*
 * Holds only a public gLightsOn flag, true by default, with no behaviour of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FloorLightDisabler : MonoBehaviour
{
    public bool gLightsOn = true;
}
