using UnityEngine;

// The game's settings, kept in PlayerPrefs and read back by LoadPlayerPrefs. Sits on "PlayerPrefs".
[System.Serializable]
public class PlayerPrefsScript : MonoBehaviour
{
	public static DungeonLoadType gLoadType = DungeonLoadType.Initial;
	public static int difficulty = 1;				// 0 Easy, 1 Normal, 2 Hard, 3 Stupid Hard ("iDifficulty")
	public static int numLevels = 16;				// the last regular level; scenes past it repeat the levels (see WhichLevelToLoad)
	public static float soundVol = 1.0f;
	public static float musicVol = 1.0f;
	public static bool PCControls = false;
	public static bool bFogOfWar = true;
	public static bool bQuitToMain = false;
	public static bool bWasFullScreen = false;
	public static bool bGodMode = false;
	public static bool bFirstTimeLeveledUp = false;
	public static bool bFirstTimeDying = false;
	public static bool bStreamFromWeb = false;
	
	public static void LoadPlayerPrefs()
	{
		gLoadType = (DungeonLoadType)PlayerPrefs.GetInt("gLoadType", (int)DungeonLoadType.Initial);
		difficulty = PlayerPrefs.GetInt("iDifficulty", 1);
		SetSoundVol(PlayerPrefs.GetFloat("soundVol", 1.0f));
		SetMusicVol(PlayerPrefs.GetFloat("musicVol", 1.0f));	// stored back, since CombatOnOffScript reads the key itself
		PCControls = GetBool("PCControls");
		bFogOfWar = PlayerPrefs.GetInt("bFogOfWar", 1) == 1;
		bQuitToMain = PlayerPrefs.GetInt("QuitToMain") == 1;
		bGodMode = GetBool("bGodMode");
		bFirstTimeLeveledUp = GetBool("bFirstTimeLeveledUp");
		bFirstTimeDying = GetBool("bFirstTimeDying");
	}
	
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}
	
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	public static void SetLoadType(DungeonLoadType loadType)
	{
		gLoadType = loadType;
		PlayerPrefs.SetInt("gLoadType", (int)loadType);
	}
	
	public static void SetSoundVol(float vol)
	{
		soundVol = vol;
		PlayerPrefs.SetFloat("soundVol", vol);
	}
	
	public static void SetMusicVol(float vol)
	{
		musicVol = vol;
		PlayerPrefs.SetFloat("musicVol", vol);
	}
}
