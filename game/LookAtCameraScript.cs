/*
 * Records the object's starting height in initY at Start; its update and health bar methods do
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtCameraScript : MonoBehaviour
{
    private Vector3 orthoPos;
    private float initY;

    public virtual void Start()
    {
        // initialize Y position
        initY = transform.position.y;
    }

    public virtual void Update()
    {
    }

    public virtual void DrawHealthBar()
    {
    }

    public virtual void Main()
    {
    }
}
