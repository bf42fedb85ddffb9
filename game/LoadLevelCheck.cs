using System;
using UnityEngine;

[Serializable]
public class LoadLevelCheck : MonoBehaviour
{
    public virtual void OnEnable()
    {
        int num = PlayerPrefs.GetInt("SaveLevel");
        int num2 = 0;
        if (ES2.Exists("DTSQ_" + num + ".txt")) num2++;
        else if (ES2.Exists("sequentialSaveAuto.txt")) num2++;
        else if (ES2.Exists("sequentialSaveEasy.txt")) num2++;
        else if (ES2.Exists("sequentialSaveUser.txt")) num2++;
        else if (ES2.Exists("UserEasySave.txt")) num2++;
        else if (ES2.Exists("AutoEasySave.txt")) num2++;
        if (num < 0 || num2 <= 0) gameObject.SetActive(false);
    }
}
