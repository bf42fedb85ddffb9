/*
 * Shows milliseconds per frame and frames per second, averaged over each interval of about one
 * second, in a GUIText created on the first report. It also runs in edit mode.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ShowFps : MonoBehaviour
{
    GUIText gui;
    float updateInterval = 1;
    double lastInterval;
    int frames;

    public virtual void Start()
    {
        // Starts the first interval at the current real time and resets the frame count.
        lastInterval = UnityEngine.Time.realtimeSinceStartup;
        frames = 0;
    }

    public virtual void OnDisable()
    {
        if ((gui)) UnityEngine.Object.DestroyImmediate((UnityEngine.Object)(gui.gameObject));
    }

    public virtual void Update()
    {
        ++frames;
        float timeNow = UnityEngine.Time.realtimeSinceStartup;
        // Reports only after more than updateInterval seconds have passed since the last report.
        if (!(timeNow <= lastInterval + updateInterval))
        {
            UnityEngine.GameObject gameObject;
            if (!(gui))
            {
                // The display object is hidden and not saved with the scene. OnDisable destroys
                // it, and the next report creates a new one.
                gameObject = new UnityEngine.GameObject("FPS Display", new Type[1] { typeof(UnityEngine.GUIText) });
                gameObject.hideFlags = HideFlags.HideAndDontSave;
                gameObject.transform.position = new UnityEngine.Vector3((float)0, (float)0, (float)0);
                gui = gameObject.GetComponent<GUIText>();
                gui.pixelOffset = new UnityEngine.Vector2((float)5, (float)55);
            }
            // For example, 120 frames over 2 seconds gives 60 FPS and 16.7 ms. The Max floor keeps
            // ms finite when fps is 0.
            float fps = (float)(frames / (timeNow - lastInterval));
            float ms = 1000 / UnityEngine.Mathf.Max(fps, 0.00001f);
            gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
