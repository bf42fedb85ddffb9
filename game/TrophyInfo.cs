/*
 * Manages a collectible trophy in the dungeon. Awake loads the saved trophy flags so the trophy
 * knows whether it was already found. Start changes the look of its child renderers in the HD
 * build. When the trophy is selected, OnObjectSelected finds the grid tile under it and sets its
 * flag in the saved "bTrophies" array. It then counts the collected trophies and, on Android,
 * reports a play-services achievement chosen by that count. It shows text and a notification,
 * plays a sound and hides the trophy.
 */
using UnityEngine;
using Prime31;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class TrophyInfo : ObjectInfo
{
    public string trophyName;
    /// <summary>
    /// Index into the saved trophy flags and row of the TROPHY localization table. Both Awake and
    /// OnObjectSelected pad the array to at least 25 entries, so any index from 0 to 24 works even
    /// with an empty save.
    /// </summary>
    public int trophyIndex;
    public int gRewardAmount;
    /// <summary>
    /// Set only in Awake, from the saved flag for trophyIndex. Nothing in this class clears it.
    /// </summary>
    public bool bFoundTrophy;
    /// <summary>
    /// Copy of the PlayerPrefsX "bTrophies" array. It is reloaded before each write, so the prefs
    /// store stays the source of truth.
    /// </summary>
    public bool[] bTrophies;
    /// <summary>
    /// OnObjectSelected does not use this field for the sound volume; it reads the static
    /// PlayerPrefsScript.soundVol.
    /// </summary>
    [HideInInspector()]
    public PlayerPrefsScript playerPrefsScript;

    public TrophyInfo()
    {
    }

    /// <summary>
    /// Needs a GameObject named "Dungeon" with a Dungeon component. If either is missing, reading
    /// bHdVersion throws.
    /// </summary>
    public virtual void Start()
    {
        Dungeon dungeon = null;
        GameObject dungeon2 = GameObject.Find("Dungeon");
        dungeon = dungeon2.GetComponent(typeof(Dungeon)) as Dungeon;
        if (dungeon.bHdVersion)
        {
            // The true argument includes inactive children, so hidden parts of the trophy are
            // restyled too.
            Component[] renderers = transform.GetComponentsInChildren(typeof(Renderer), true);
            int s = 0;
            Component[] renderers2 = renderers;
            int length = renderers2.Length;
            while (s < length)
            {
                ((Renderer)renderers2[s]).material.shader = Shader.Find("Transparent/Cutout/Diffuse");
                ((Renderer)renderers2[s]).material.color = Color.white;
                s++;
            }
        }
    }

    public virtual void Awake()
    {
        // Runs before Start. A missing key gives a short or empty array, which the next line pads.
        bTrophies = PlayerPrefsX.GetBoolArray("bTrophies");
        // Grows the array only, never shrinks it, and new slots are false. For example, a saved
        // length of 10 becomes 25 with slots 10–24 false, while a length of 30 stays 30.
        System.Array.Resize(ref bTrophies, Mathf.Max(bTrophies.Length, 25));
        if (bTrophies[trophyIndex])
        {
            bFoundTrophy = true;
        }
    }

    /// <summary>
    /// The return value is always true, and the trophy is always hidden at the end, even when no
    /// tile is found and nothing is saved.
    /// </summary>
    public override bool OnObjectSelected(bool selectTarget)
    {
        // gDM comes from ObjectInfo and is looked up lazily on first selection, then cached for
        // later calls.
        if (!gDM)
        {
            GameObject dungeon = GameObject.Find("Dungeon");
            gDM = dungeon.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
        }
        // Turns world position into grid coordinates, with cells 10 units wide: row = round(-z/10)
        // and column = round(x/10). For example, x=30, z=-50 gives the Vector2 (5, 3).
        Transform tile = gDM.getTileAtPosition(new Vector2(UnityBuiltins.parseInt(Mathf.Round(-transform.position.z / 10)), UnityBuiltins.parseInt(Mathf.Round(transform.position.x / 10))));
        // With no tile under the trophy, nothing is saved, shown or reported. The trophy is still
        // hidden below.
        if (tile)
        {
            // Reloads the saved array rather than using the copy from Awake, so flags saved by
            // other trophies since then are kept when this one writes back.
            bTrophies = PlayerPrefsX.GetBoolArray("bTrophies");
            System.Array.Resize(ref bTrophies, Mathf.Max(bTrophies.Length, 25));
            bTrophies[trophyIndex] = true;
            PlayerPrefsX.SetBoolArray("bTrophies", bTrophies);
            // Message text comes from MENU entry 239 and is shown over the tile in yellow, but
            // only if the dungeon master has a text manager.
            string text = DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 239);
            if (gDM.GetTextManager())
            {
                gDM.GetTextManager().DisplayCombatText(tile, text, Color.yellow, false);
            }
            // Counts set flags in slots 0–24 only, so the result is 1 to 25 once this trophy's
            // flag (index under 25) is set. Slots beyond 24 are ignored.
            int num = 0;
            int i = 0;
            while (i < 25)
            {
                if (bTrophies[i])
                {
                    num++;
                }
                i++;
            }
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Found ", num), " trophies"));
            // The total count chooses the achievement. 1 unlocks ID_1. Counts 2–4 increment ID_2
            // and 5 unlocks it. Counts 6–9 increment ID_3 and 10 unlocks it. Counts 11–14
            // increment ID_4 and 15 unlocks it. Counts 16–24 increment ID_5 and 25 unlocks it. If
            // this trophy's flag was already set, the count does not change and the same case runs
            // again.
            switch (num)
            {
                case 1:
                    {
                        // Each case reports only on Android, and only when the device model
                        // contains neither of the two listed substrings. On every other platform
                        // the switch has no effect.
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_1", true);
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                // Each trophy counted from 2 to 4 adds one step to ID_2. The fifth
                                // then unlocks it outright.
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_2", 1);
                            }
                        }
                        break;
                    }
                case 3:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_2", 1);
                            }
                        }
                        break;
                    }
                case 4:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_2", 1);
                            }
                        }
                        break;
                    }
                case 5:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_2", true);
                            }
                        }
                        break;
                    }
                case 6:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                // Same pattern for the third group. Counts 6–9 add one step each
                                // and 10 unlocks.
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_3", 1);
                            }
                        }
                        break;
                    }
                case 7:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_3", 1);
                            }
                        }
                        break;
                    }
                case 8:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_3", 1);
                            }
                        }
                        break;
                    }
                case 9:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_3", 1);
                            }
                        }
                        break;
                    }
                case 10:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_3", true);
                            }
                        }
                        break;
                    }
                case 11:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_4", 1);
                            }
                        }
                        break;
                    }
                case 12:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_4", 1);
                            }
                        }
                        break;
                    }
                case 13:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_4", 1);
                            }
                        }
                        break;
                    }
                case 14:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_4", 1);
                            }
                        }
                        break;
                    }
                case 15:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_4", true);
                            }
                        }
                        break;
                    }
                case 16:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                // The last group is the longest. Counts 16 to 24 each add one step
                                // to ID_5 before 25 unlocks it.
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 17:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 18:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 19:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 20:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 21:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 22:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 23:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 24:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_5", 1);
                            }
                        }
                        break;
                    }
                case 25:
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            if (!SystemInfo.deviceModel.Contains("OUYA") && !SystemInfo.deviceModel.Contains("Amazon"))
                            {
                                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_5", true);
                            }
                        }
                        break;
                    }
            }
            // Joins MENU entry 238, a space, and this trophy's name from the TROPHY table at
            // trophyIndex into one HUD notification.
            string text2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.MENU, 238), " "), DMLocalization.instance.GetLocalizationText(DMLocalization.TABLE.TROPHY, trophyIndex));
            gDM.myGUI.RegularNotification(text2, true);
            // PlayClipAtPoint spawns its own temporary source, so the sound keeps playing after
            // this object is deactivated on the next step.
            AudioSource.PlayClipAtPoint(audio.clip, transform.position, PlayerPrefsScript.soundVol);
        }
        // Deactivates the trophy and all its children whether or not a tile was found.
        gameObject.SetActiveRecursively(false);
        return true;
    }

}
