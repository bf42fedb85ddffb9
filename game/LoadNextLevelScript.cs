/*
 * Drives the loading screen. Start works out the level to play, stores nextLevel as one past it,
 * frees memory across two frames, then loads either the main menu or the saved level. Coroutines
 * poll an AsyncOperation each frame and mirror its progress on an optional slider and text.
 * nextLevel is static, so it outlives the scene change.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LoadNextLevelScript : MonoBehaviour
{
    //Level Stuff
    public PlayerPrefsScript playerPrefsScript;
    [NonSerialized]
    public static int nextLevel;

    //uGUI
    public Transform mainMenuTransform;
    public GameObject uGUI;

    public Slider loadingSlider;

    public Text loadingPercentageText;

    //end variables

    //Start() - get next level to load and loads it
    public virtual IEnumerator Start()
    {
        GameObject gameObject = GameObject.Find("UIInputHandler");
        var dungeonInput = (DungeonInput) gameObject.GetComponent(typeof(DungeonInput));
        var tempGO = GameObject.Find("PlayerPrefs");
        playerPrefsScript = (PlayerPrefsScript) tempGO.GetComponent(typeof(PlayerPrefsScript));
        var aSaveLevel = PlayerPrefs.GetInt("SaveLevel");
        // If WhichLevelToLoad returns 3, nextLevel becomes 4.
        aSaveLevel = dungeonInput.WhichLevelToLoad(aSaveLevel);
        nextLevel = aSaveLevel + 1;
        var tempGO2 = GameObject.Find("EZ GUI");

        uGUI = GameObject.Find("uGUI");
        if (PlayerPrefsScript.bQuitToMain && uGUI)
        {
        }

        // Yields a frame before and after unloading unused assets, then forces a garbage
        // collection before the load begins.
        yield return null;
        Resources.UnloadUnusedAssets();
        yield return null;
        System.GC.Collect();
        if (PlayerPrefsScript.bQuitToMain)
        {
            Debug.Log("Quitting to Main, Loading level: " + PlayerPrefs.GetInt("mainMenuLevelNum"));
            // Uses the progress coroutine on BlackBerry or when a uGUI object exists. Otherwise
            // the menu scene, picked by build index from mainMenuLevelNum, loads in one blocking
            // call.
            if (Application.platform == RuntimePlatform.BlackBerryPlayer || uGUI != null) StartCoroutine(LoadLevelWithProgress(PlayerPrefs.GetInt("mainMenuLevelNum")));
            else Application.LoadLevel(PlayerPrefs.GetInt("mainMenuLevelNum"));
        }
        else StartCoroutine(LoadNextLevel());
    }

    public virtual IEnumerator LoadNextLevel()
    {
        GameObject gameObject = GameObject.Find("UIInputHandler");
        var dungeonInput = (DungeonInput) gameObject.GetComponent(typeof(DungeonInput));
        var aSaveLevel = PlayerPrefs.GetInt("SaveLevel");
        string saveLevelName = PlayerPrefs.GetString("LevelName");
        Debug.Log("SaveLevel: " + aSaveLevel);
        aSaveLevel = dungeonInput.WhichLevelToLoad(aSaveLevel);
        nextLevel = aSaveLevel + 1;
        // Loads the scene by the name stored in LevelName, not by the computed number.
        AsyncOperation async = Application.LoadLevelAsync(saveLevelName);
        while (!async.isDone)
        {
            if (loadingSlider)
            {
                loadingSlider.value = async.progress;
                // progress runs from 0 to 1, so 0.45 shows as 45.00%. The text must be assigned
                // whenever the slider is.
                loadingPercentageText.text = "" + (async.progress*100).ToString("F2") + "%";
            }
            yield return null;
        }
    }

    public virtual IEnumerator LoadLevelWithProgress(int levelToLoad)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
        while (!async.isDone)
        {
            if (loadingSlider)
            {
                loadingSlider.value = async.progress;
                loadingPercentageText.text = "" + (async.progress*100).ToString("F2") + "%";
            }
            yield return null;
        }
    }

    public virtual void QuitToMain()
    {
        Debug.Log("Quitting to Main, Loading level: " + PlayerPrefs.GetInt("mainMenuLevelNum"));
        // Unlike Start, this ignores uGUI and uses the progress coroutine only on BlackBerry.
        if (Application.platform == RuntimePlatform.BlackBerryPlayer) StartCoroutine(LoadLevelWithProgress(PlayerPrefs.GetInt("mainMenuLevelNum")));
        else Application.LoadLevel(PlayerPrefs.GetInt("mainMenuLevelNum"));
    }

    public virtual void OnGUI()
    {
    }

    public virtual void Main()
    {
    }
}
