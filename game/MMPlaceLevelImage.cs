/*
 * On enable, shows the picture for the saved level in the child "Level Image", taken from
 * uGUIComponents.levelImages on the "uGUI" object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MMPlaceLevelImage : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        var tempImage = (Image) transform.Find("Level Image").GetComponent(typeof(Image));
        GameObject gameObject = GameObject.Find("uGUI");
        var uguiC = (uGUIComponents) gameObject.GetComponent(typeof(uGUIComponents));
        var tempLevelNum = PlayerPrefs.GetInt("SaveLevel");
        // Levels count from 1, so SaveLevel 1 picks element 0 and SaveLevel must be at least 1.
        tempImage.sprite = uguiC.levelImages[tempLevelNum-1];
    }

    public virtual void Main()
    {
    }
}
