/*
 * Measures frames per second over windows of updateInterval seconds of real time. Update counts
 * frames and recomputes the rate; OnGUI only draws the stored value as a label.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames = 0;
    private float fps;

    public virtual void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(10, 100, 50, 30), "" + fps.ToString("f2"));
    }

    public virtual void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // The rate is the average over the window: 30 frames in 0.5 s gives 60.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }

    public virtual void Main()
    {
    }
}
