/*
 * On enable, hides this object unless the saved level number is non-negative and at least one
 * known save file exists.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevelCheck : MonoBehaviour
{
    public virtual void OnEnable()
    {
        int saveLevel = PlayerPrefs.GetInt("SaveLevel");
        int savesFound = 0;
        // The else-if chain stops at the first file found, so savesFound ends as 0 or 1.
        if (ES2.Exists("DTSQ_" + saveLevel + ".txt")) savesFound++;
        else if (ES2.Exists("sequentialSaveAuto.txt")) savesFound++;
        else if (ES2.Exists("sequentialSaveEasy.txt")) savesFound++;
        else if (ES2.Exists("sequentialSaveUser.txt")) savesFound++;
        else if (ES2.Exists("UserEasySave.txt")) savesFound++;
        else if (ES2.Exists("AutoEasySave.txt")) savesFound++;
        if (saveLevel < 0 || savesFound <= 0) gameObject.SetActive(false);
    }
}
