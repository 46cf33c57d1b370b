using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's strings in the chosen language, read from Resources/Language/strings: a "[code]"
/// line for every language code that GlobalVariables.SetMyLanguge accepts, then "key=text" lines.
/// </summary>
public static class LanguageManager {

	static Dictionary<string, Dictionary<string, string>> languages;

	// Kod jezika koji cuva GlobalVariables.SetMyLanguge
	public static string chosenLanguage { get { return GlobalVariables.strMyLanguage; } }

	public static string chapter { get { return GetString("chapter"); } }
	public static string end { get { return GetString("end"); } }
	public static string chapterUnlocked { get { return GetString("chapterUnlocked"); } }
	public static string updatePopUp { get { return GetString("updatePopUp"); } }
	public static string completPrevious { get { return GetString("completPrevious"); } }
	public static string elfadventure { get { return GetString("elfadventure"); } }
	public static string vampire { get { return GetString("vampire"); } }

	static string GetString(string key){
		if (languages == null) {
			languages = new Dictionary<string, Dictionary<string, string>>();
			Dictionary<string, string> current = null;
			foreach (string row in Resources.Load<TextAsset>("Language/strings").text.Split('\n')) {
				string line = row.Trim();
				if (line.StartsWith("[")) {
					current = new Dictionary<string, string>();
					languages[line.Trim('[', ']')] = current;
				} else if (line.Contains("=")) {
					current[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
		}
		// Bez izabranog jezika vazi engleski (_usa)
		string code = (chosenLanguage != null && languages.ContainsKey(chosenLanguage)) ? chosenLanguage : "_usa";
		return languages[code][key];
	}
}
