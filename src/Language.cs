/*
 * Keeps the current language and its texts in static caches. The code is read once from
 * PlayerPrefs, and the text table is loaded on the first Get. SwitchLanguage resets both, saves
 * the choice and sends ChangedLanguage to the game objects that FindObjectsOfType returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum LanguageCode
{
	EN,
	RU,
	UK
}

// Texts of the current language: Resources/Languages/<LANG>.txt (DictionaryReader format)
public static class Language
{
	static LanguageCode? currentLanguage;
	static Dictionary<string, string> texts;

	public static LanguageCode CurrentLanguage()
	{
		if (currentLanguage == null)
		{
			LanguageCode code;
			// Enum.TryParse is case-sensitive here, so an absent or unknown stored code such as
			// "ru" falls back to EN.
			currentLanguage = Enum.TryParse(PlayerPrefs.GetString("Language", "EN"), out code) ? code : LanguageCode.EN;
		}
		return currentLanguage.Value;
	}

	public static string Get(string key)
	{
		return Get(key, null);
	}

	public static string Get(string key, string section)
	{
		return Get(key, section, key);
	}

	// the text of key (in section, if given), else missing
	public static string Get(string key, string section, string missing)
	{
		if (texts == null)
		{
			TextAsset file = Resources.Load("Languages/" + CurrentLanguage()) as TextAsset;
			texts = file ? new DictionaryReader(file).ReadDictionary() : new Dictionary<string, string>();
		}
		string text;
		// A section is joined as "section/key", so Get("Title", "Menu") looks up "Menu/Title".
		// Without a language file the table is empty and every call returns missing.
		return key != null && texts.TryGetValue(section == null ? key : section + "/" + key, out text) ? text : missing;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		currentLanguage = code;
		texts = null;
		PlayerPrefs.SetString("Language", code.ToString());
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("ChangedLanguage", code, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool IsFirstStart
	{
		get { return PlayerPrefs.GetInt("FirstStart", 1) > 0; }
		set { PlayerPrefs.SetInt("FirstStart", value ? 1 : 0); }
	}
}
