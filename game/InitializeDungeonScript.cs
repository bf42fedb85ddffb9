/*
 * On Awake, creates three prefabs from Resources and places the GUI one at z 300.
 */
using System;
using UnityEngine;

[System.Serializable]
public class InitializeDungeonScript : MonoBehaviour
{
    public bool bUseUGUI;
    public GameObject ezGUI;
    public GameObject helpScreen;

    public virtual void Awake()
    {
        PlayerPrefsScript tempPrefScript = null;
        GameObject gObject = (GameObject) GameObject.Instantiate(Resources.Load("Steam Manager"));
        // Instantiate appends "(Clone)" to names, so the names are reset to let GameObject.Find
        // locate these objects, as LoadNextLevelScript does for "EZ GUI".
        gObject.name = "Steam Manager";

        GameObject gObject2 = (GameObject) GameObject.Instantiate(Resources.Load("Prime31"));
        ezGUI = (GameObject) GameObject.Instantiate(Resources.Load("EZ GUI uGui Dummy"));
        ezGUI.transform.position = new Vector3(0, 0, 300);
        ezGUI.name = "EZ GUI";
    }

    public virtual void Main()
    {
    }
}
