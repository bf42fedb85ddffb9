/*
 * Holds a position and a rotation as a serializable pair of Vector3 values.
 */
using UnityEngine;

[System.Serializable]
public class LandInfo
{
    public Vector3 position;
    public Vector3 rotation;
}
