// The game's PlayerPrefs helper: a bool kept as an int (1 = true).
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}
}
