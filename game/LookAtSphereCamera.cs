/*
 * Turns this object to face renderCamera every frame, so renderCamera must be assigned before
 * Update runs.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtSphereCamera : MonoBehaviour
{
    public Camera renderCamera;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        transform.LookAt(renderCamera.transform);
    }

    public virtual void Main()
    {
    }
}
