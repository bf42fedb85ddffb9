/*
 * Holds only a public lightmapOn flag, true by default, with no behaviour of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LightmapToggle : MonoBehaviour
{
    public bool lightmapOn = true;
}
