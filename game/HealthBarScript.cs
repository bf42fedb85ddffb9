/*
 * Links an object to one slot in a shared uGUI health bar manager. Start registers a bar and keeps
 * its index, and later value, visibility and screen-position calls are forwarded with that index.
 * All forwarding is skipped when no "uGUI/Overhead Canvas" object existed at Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HealthBarScript : MonoBehaviour
{
    private Vector3 orthoPos;
    public float initY;

    public UguiHealthBarManager uGUIHBManager;
    private int uGuiHBIndex;
    /// <summary>
    /// Holds the last value passed in, so a value set before Start registers the bar is still shown
    /// once the bar exists.
    /// </summary>
    private float latestValue;

    public virtual void Start()
    {
        GameObject gameObject = GameObject.Find("Dungeon");
        DungeonMaster dungeonMaster = (DungeonMaster) gameObject.GetComponent(typeof(DungeonMaster));

        // initialize Y position
        initY = transform.position.y;
        if (GameObject.Find("uGUI/Overhead Canvas"))
        {
            uGUIHBManager = GameObject.Find("uGUI/Overhead Canvas").GetComponent(typeof(UguiHealthBarManager)) as UguiHealthBarManager;
            uGuiHBIndex = uGUIHBManager.AddHealthBar();

            uGUIHBManager.UpdateUguiHealthBar(latestValue, uGuiHBIndex);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void UpdateUguiHealthBar(float newValue)
    {
        latestValue = newValue;
        if (uGUIHBManager) uGUIHBManager.UpdateUguiHealthBar(newValue, uGuiHBIndex);
    }

    public virtual void ToggleUguiHealthBar(bool onOff)
    {
        if (uGUIHBManager) uGUIHBManager.ToggleUguiHealthBar(onOff, uGuiHBIndex);
    }

    public virtual void DrawHealthBar()
    {
        var _screenPos = default(Vector3);
        if (Camera.main)
        {
            // Uses the parent's ground position with the height captured at Start, so the bar
            // stays at spawn height. This needs a parent transform.
            var _anyPos = new Vector3(transform.parent.position.x, initY, transform.parent.position.z);
            _screenPos = Camera.main.WorldToScreenPoint(_anyPos);
            if (uGUIHBManager) uGUIHBManager.DrawHealthBar(_screenPos, uGuiHBIndex);
        }
        return;
    }

    public virtual void Main()
    {
    }
}
