// Stands in for PlayerPrefsX: int and bool arrays kept in PlayerPrefs as comma-separated strings.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray(string key, int[] intArray)
	{
		// Arrays are stored here as comma-separated text, where PlayerPrefsX stores them as
		// Base64-encoded bytes.
		PlayerPrefs.SetString(key, string.Join(",", intArray));
	}

	public static int[] GetIntArray(string key)
	{
		string stored = PlayerPrefs.GetString(key, "");
		if (stored == "") return new int[0];
		return Array.ConvertAll(stored.Split(','), int.Parse);
	}

	public static void SetBoolArray(string key, bool[] boolArray)
	{
		SetIntArray(key, Array.ConvertAll(boolArray, b => b ? 1 : 0));
	}

	public static bool[] GetBoolArray(string key)
	{
		return Array.ConvertAll(GetIntArray(key), i => i == 1);
	}

	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}
}
