/*
 * Shows or hides a dungeon wall's renderers, first by its saved fog-of-war state and then every
 * frame by where the wall appears on screen. Start collects the child renderers and reads the fog
 * state for the wall's grid position. SetFogVisibility reveals or hides the wall and saves each
 * reveal. LateUpdate then redraws it through SetTransparencyNew: while an event runs every
 * renderer is forced on, and otherwise only walls in the upper half of the screen stay drawn. A
 * tween callback fades the material and records the resulting transparency state.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class WallInfo : ObjectInfo
{
    public GameObject iFogObject;
    public bool exterior;
    public GameObject[] gObject = new GameObject[4];
    public GameObject gWaterObject;
    public bool bBorder;
    Renderer[] allRenderers;
    Renderer wallTopRenderer;
    float gBlockAlpha = 0.4f;
    bool gBlockingSight;
    bool gPrevBlockingSight;
    int hiddenWallIndex;
    string gBorderTag = "Border";
    TransparencyState transparencyState;
    bool bSetTransparency;
    float fFadeStepTime = 0.1f;
    float fFadeStepCounter = 1f;
    public bool bMainMaterialSet = true;
    BoxCollider bc;

    public virtual void Start()
    {
        // Everything below needs gDM, which provides the debug flag and the saved fog data.
        if (((UnityEngine.Object)(gDM)))
        {
            bc = (BoxCollider)gameObject.GetComponent<BoxCollider>();
            Component[] childRenderers = gameObject.GetComponentsInChildren(typeof(Renderer));
            allRenderers = new Renderer[childRenderers.Length];
            int indexr = 0;
            // Fills the array in child order. In debug mode, child objects whose names lack "Wall"
            // are deactivated but still kept in the array.
            foreach(Renderer rend in childRenderers)
            {
                if ((gDM.bDebugHideWallObjects && !rend.gameObject.name.Contains("Wall"))) rend.gameObject.SetActive(false);
                if ((rend.gameObject.name.Contains("WallTop"))) wallTopRenderer = rend;
                allRenderers[indexr] = rend;
                indexr++;
            }

            gInitiallyVisible = gDM.LoadFogVisibility(gGridPos);
            // Handles three cases. An unseen wall with fog on is hidden. With fog off, the cell is
            // saved as seen and marked visible. A seen wall with fog on keeps its renderers as
            // they are.
            if (!gInitiallyVisible && PlayerPrefsScript.bFogOfWar)
            {
                SetFogVisibility(false);
                transparencyState = TransparencyState.INVISIBLE;
            }
            else if (!PlayerPrefsScript.bFogOfWar)
            {
                gDM.SaveFogVisibility(gGridPos);
                gInitiallyVisible = true;
                transparencyState = TransparencyState.VISIBLE;
            }
        }
        else
        {
            UnityEngine.Debug.Log((object)"No DM Found!");
        }
    }

    public virtual void LateUpdate()
    {
        SetTransparencyNew();
    }

    public virtual void Update()
    {
    }

    public virtual void SetFogVisibility(bool visible)
    {
        gInitiallyVisible = visible;
        gBlockingSight = !visible;
        foreach(Renderer rend in allRenderers)
        {
            // In debug mode, non-Wall objects are deactivated instead of toggled, so they stay off
            // even after a reveal.
            if (!(gDM.bDebugHideWallObjects) || rend.gameObject.name.Contains("Wall")) rend.enabled = visible;
            else rend.gameObject.SetActive(false);
        }
        // Only reveals are saved. Hiding the wall leaves the stored state as it was.
        if (gInitiallyVisible) gDM.SaveFogVisibility(gGridPos);
    }

    public virtual void SetTransparencyNew()
    {
        // Walls still under fog are skipped each frame, so only SetFogVisibility can reveal them.
        if (!(gInitiallyVisible) && PlayerPrefsScript.bFogOfWar) return;
        if ((gDM.bEventRunning))
        {
            for(int index = 0; index < allRenderers.Length; index++)
            {
                allRenderers[index].enabled = true;
                allRenderers[index].gameObject.SetActive(true);
            }
        }
        else if (Camera.main.WorldToScreenPoint(transform.position).y > Screen.height/2)
        {
            // Compares the wall's screen y with half the screen height, using integer division. On
            // a 1080-pixel screen the cutoff is 540. A wall exactly at 540 fails the test and
            // falls into the hiding branch.
            for(int i = 0; i < allRenderers.Length; i++)
            {
                allRenderers[i].enabled = true;
            }
        }
        else
        {
            for (int i = 0; i<allRenderers.Length; i++)
            {
                allRenderers[i].enabled = false;
            }
        }
    }

    public virtual void SetTransparency()
    {
        if (!(gInitiallyVisible) && PlayerPrefsScript.bFogOfWar) return;

        int i;
        if ((gDM.bEventRunning))
        {
            for(i = 0; i < allRenderers.Length; i++)
            {
                allRenderers[i].enabled = true;
                allRenderers[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for(i = 0; i < allRenderers.Length; i++)
            {
                // When a water object is present and the wall blocks sight, Border-tagged children
                // are left unchanged.
                if ((gWaterObject!=null) && gBlockingSight && allRenderers[i].gameObject.tag == gBorderTag) continue;
                if (!(gDM.bDebugHideWallObjects) || allRenderers[i].gameObject.name.Contains("Wall")) allRenderers[i].enabled = !gBlockingSight;
                else allRenderers[i].gameObject.SetActive(false);
            }
            // The wall's own renderer, if there is one, follows the same blocking rule as its
            // children.
            if ((gameObject.GetComponent<Renderer>()!=null)) GetComponent<Renderer>().enabled = !gBlockingSight;
        }
    }
    //TWEENING FUNCTION
    public virtual void YourMom(float newValue)
    {
        float a = newValue;
        // Writes to sharedMaterial, so the alpha change reaches every renderer that shares this
        // material.
        Color colorTmp = (Color)GetComponent<Renderer>().sharedMaterial.color;
        float VarassignmentTmp3;
        colorTmp.a = VarassignmentTmp3 = a;
        Color VarassignmentTmp4;
        GetComponent<Renderer>().sharedMaterial.color = VarassignmentTmp4 = colorTmp;

        // The state changes only when the value lands exactly on 1 or 0. At 1 the main wall
        // material is restored.
        if ((double)newValue == 1.0)
        {
            GetComponent<Renderer>().sharedMaterial = gDM.gMainWallMaterial;
            transparencyState = TransparencyState.VISIBLE;
        }
        else if ((double)newValue == 0)
        {
            transparencyState = TransparencyState.INVISIBLE;
        }
    }

    /// <summary>
    /// Returns true, meaning selectable, only while the wall does not block sight.
    /// </summary>
    public override bool OnObjectSelected(bool selectTarget) => !gBlockingSight;

    public virtual void SetBlockingSight(object blockingSight)
    {
        // The argument arrives as an object and is unboxed to bool. bSetTransparency is raised
        // alongside it.
        gBlockingSight = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(blockingSight);
        bSetTransparency = true;
    }

    public virtual bool GetBlockingSight() => gBlockingSight;

    public virtual void SetHiddenWallIndex(int index) => hiddenWallIndex = index;

    public virtual int GetHiddenWallIndex() => hiddenWallIndex;
}
