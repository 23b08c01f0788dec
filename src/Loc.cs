/*
 * Looks up localized text by key, loading the file for the current language into a dictionary on
 * first use and again whenever Settings.Language changes.
 */
using System.Collections.Generic;
using UnityEngine;

//	Localized texts: Resources/Localization/<Settings.Language> holds one Key=Text a line
public static class Loc
{
	private static Dictionary<string, string> Texts;
	private static string TextsLanguage;

	//	An unknown key is returned as it is
	public static string L(string Key)
	{
		if (Texts == null || TextsLanguage != Settings.Language)
		{
			Texts = new Dictionary<string, string>();
			TextsLanguage = Settings.Language;
			TextAsset File = (TextAsset)Resources.Load("Localization/" + Settings.Language, typeof(TextAsset));
			if (File != null)
			{
				foreach (string Line in File.text.Split('\n'))
				{
					int Separator = Line.IndexOf('=');
					// Only the first '=' splits, so text may contain '='; lines without a key are
					// skipped, a later duplicate key wins, and a trailing '\r' is stripped.
					if (Separator > 0) Texts[Line.Substring(0, Separator)] = Line.Substring(Separator + 1).TrimEnd('\r');
				}
			}
		}
		string Text;
		return Texts.TryGetValue(Key, out Text) ? Text : Key;
	}
}
