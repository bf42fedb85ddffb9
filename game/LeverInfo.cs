/*
 * Lever object that passes its selection on to its linked tile. bPulledDown tracks the lever's
 * position so that ToggleLever plays the opposite animation.
 */
using System;
using UnityEngine;

[Serializable]
public class LeverInfo : ObjectInfo
{
    public TileInfo linkedTile;
    [HideInInspector]public string linkedTileName;
    public bool bPulledDown;

    public override bool OnObjectSelected(bool selectTarget)
    {
        Debug.Log("Clicked on Lever!");
        // Returns false when no tile is linked.
        if (linkedTile != null) return linkedTile.OnObjectSelected(selectTarget);
        else return false;
    }

    public virtual void PullDown()
    {
        bPulledDown = true;
        animation.Play("Lever Pull Down");
    }

    public virtual void PullUp()
    {
        bPulledDown = false;
        animation.Play("Lever Pull Up");
    }

    public virtual void ToggleLever()
    {
        if (bPulledDown) PullUp();
        else PullDown();
    }
}
