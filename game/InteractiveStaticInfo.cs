/*
 * Handles a static object in the dungeon that the player can open: a lore object shows text in a
 * popup, and any other kind is looted once through the dungeon master. After the first open, the
 * object's animation is stopped and its material is recoloured. Start applies the same recolour to
 * objects that load already looted.
 */
using System;
using UnityEngine;

[Serializable]
public class InteractiveStaticInfo : DynamicInfo
{
    public InteractiveType gObjectType;
    public int goldAmount;
    public DungeonItem[] lootInfo;
    public string[] loreString;
    public int[] loreID;
    public bool bLooted;

    public virtual void Start()
    {
        if (bLooted && (bool) animation)
        {
            animation.Stop();
            renderer.material.SetColor("_MainTex", Color.white);
        }
    }

    public virtual void OpenObject(DungeonGUI gGUI)
    {
        if (gObjectType == InteractiveType.Lore)
        {
            // A first loreID above -1 means the text comes from the LORE_UGUI localization table
            // and replaces loreString; otherwise the preset loreString is shown unchanged.
            if (loreID[0] > -1)
            {
                var stringArray = new UnityScript.Lang.Array();
                for (var i = 0; i < loreID.Length; i++)
                {
                    stringArray.Push(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.LORE_UGUI, loreID[i]));
                }
                loreString = (string[]) stringArray.ToBuiltin(typeof(string));
                gGUI.ToggleLorePopup(true, loreString);
            }
            else gGUI.ToggleLorePopup(true, loreString);
        }
        else if (!bLooted) gDM.LootInteractive();
        // This is set even for lore objects, but IsLooted ignores it for them, so lore can be read
        // again and never counts as looted.
        bLooted = true;
        if ((bool) animation)
        {
            animation.Stop();
            renderer.material.SetColor("_MainTex", Color.white);
            renderer.material.SetColor("_Emission", new Color(0.5f, 0.5f, 0.5f));
        }
    }

    public virtual bool IsLooted()
    {
        return gObjectType != InteractiveType.Lore && bLooted;
    }
}
