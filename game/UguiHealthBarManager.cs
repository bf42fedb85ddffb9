/*
 * Creates overhead health bars as children of this object and returns integer indices that the
 * other methods use to move, scale, fill and hide each bar. Start finds the dungeon camera and
 * Update caches its zoom distance every frame. DrawHealthBar scales bars from that cached value,
 * so Start must run before any bar is drawn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UguiHealthBarManager : MonoBehaviour
{
    public GameObject uGuiOverheadText;
    public GameObject uGuiHealthBar;
    public float hbScaleFactor = 0.0033333f;

    /// <summary>
    /// A bar's position in this list is the handle that AddHealthBar returns. Nothing here removes
    /// entries, so handles stay valid.
    /// </summary>
    UnityScript.Lang.Array healthBarArray = new UnityScript.Lang.Array();
    DungeonCamera dCamera;
    float zoomDistance= 0;

    public virtual void Start()
    {
        dCamera = (DungeonCamera)GameObject.Find("Dungeon/Camera").GetComponent(typeof(DungeonCamera));
    }

    public virtual void Update()
    {
        zoomDistance = dCamera.GetZoomDistance();
    }

    public virtual int AddHealthBar()
    {
        GameObject healthbarObject = (GameObject)Instantiate((UnityEngine.Object)(uGuiHealthBar));
        healthbarObject.transform.SetParent(transform);

        // Moves the new bar to z 10000 and keeps its x and y.
        int z = 10000;
        Vector3 healthBarNewPos = (Vector3)healthbarObject.transform.position;
        float VarassignmentTmp1;
        healthBarNewPos.z = VarassignmentTmp1 = z;
        Vector3 VarassignmentTmp2;
        healthbarObject.transform.position = VarassignmentTmp2 = healthBarNewPos;
        healthBarArray.Push(healthbarObject);
        // Returns the new bar's index. The first bar gets 0 and the third gets 2.
        return healthBarArray.length - 1;
    }

    public virtual void DrawHealthBar(Vector3 screenPos, int index)
    {
        object indexer1 = healthBarArray[index];
        GameObject healthBarObject = (GameObject)indexer1;
        healthBarObject.transform.position = screenPos;
        //health bar stuff
        float minMaxDist = dCamera.distanceMax - dCamera.distanceMin;
        // Maps the cached zoom to a scale. With min 10, max 30 and zoom 20, zoomFactor is 0.4 and
        // dist2 is 0.25, so the scale is 0.75. Bars are full size at min zoom and half size at max
        // zoom.
        float zoomFactor = (minMaxDist * 2)/100;     //percent 0-100), *2 to make pos between 0-2 instead of -1 to 1
        float dist2 = (zoomDistance - dCamera.distanceMin)/zoomFactor/100; //percent (0-100), distance - min distance to normalize;
        healthBarObject.transform.localScale = new Vector3(1 - dist2,1-dist2,1);
        //end health bar stuff
    }

    public virtual void UpdateUguiHealthBar(float newValue, int index)
    {
        object indexer2 = healthBarArray[index];
        GameObject healthBarObject = (GameObject)indexer2;
        Slider s = (Slider)healthBarObject.GetComponent(typeof(Slider));
        s.value = newValue;
        // Any value of 0.1 or less, including exactly 0.1, hides the bar. Nothing in this method
        // shows it again.
        if (!(newValue > 0.1f)) ToggleUguiHealthBar(false, index);
    }

    public virtual void ToggleUguiHealthBar(bool onOff, int index)
    {
        object indexer3 = healthBarArray[index];
        GameObject healthBarObject = (GameObject)indexer3;
        healthBarObject.SetActive(onOff);
    }
}
