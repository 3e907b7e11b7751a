// Replacement for the PlayerPrefsX helper script: bools and int arrays kept in PlayerPrefs (a bool
// as the int 1 or 0, an array as its numbers joined by commas).
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

	public static int[] GetIntArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		return stored == "" ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] values) { PlayerPrefs.SetString(key, string.Join(",", values)); }
}
