using System;
using UnityEngine;

//	The game's saved values, kept in PlayerPrefs; a bool is saved as 1 or 0
public static class Saver
{
	public static string Get(string Key)
	{
		return PlayerPrefs.GetString(Key);
	}

	public static int GetInt(string Key)
	{
		return PlayerPrefs.GetInt(Key);
	}

	public static float GetFloat(string Key)
	{
		return PlayerPrefs.GetFloat(Key);
	}

	public static bool GetBoolean(string Key)
	{
		return PlayerPrefs.GetInt(Key) == 1;
	}

	//	Dates are saved as DateTime.Now.ToString(); a missing or unreadable one gives DateTime.MinValue
	public static DateTime GetDate(string Key)
	{
		DateTime Date;
		return DateTime.TryParse(Get(Key), out Date) ? Date : DateTime.MinValue;
	}

	public static void Set(string Key, int Value)
	{
		PlayerPrefs.SetInt(Key, Value);
	}

	public static void Set(string Key, bool Value)
	{
		PlayerPrefs.SetInt(Key, Value ? 1 : 0);
	}

	public static void Set(string Key, float Value)
	{
		PlayerPrefs.SetFloat(Key, Value);
	}

	public static void Set(string Key, string Value)
	{
		PlayerPrefs.SetString(Key, Value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
