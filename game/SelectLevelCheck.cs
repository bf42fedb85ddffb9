/*
 * On enable, hides this object when the saved level is zero or below, which includes an unset key,
 * because GetInt then returns 0.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectLevelCheck : MonoBehaviour
{
    public virtual void OnEnable()
    {
        int num = PlayerPrefs.GetInt("LastLevelUnlocked");
        if (PlayerPrefs.GetInt("SaveLevel") <= 0) gameObject.SetActive(false);
    }
}
