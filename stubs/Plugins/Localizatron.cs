// Replaces the Localizatron localisation plugin: looks keys up in the table
// Resources/Localization/<system language>.txt (English when absent), one `key=text` a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localizatron : HESingleton<Localizatron>
{
	Dictionary<string, string> m_Table;

	public string Translate(string key)
	{
		return Translate(key, null, null);
	}

	public string Translate(string key, string paramName, string paramValue)
	{
		if (m_Table == null)
			Load();
		string text;
		if (!m_Table.TryGetValue(key, out text))
			return key;
		return paramName == null ? text : text.Replace("{" + paramName + "}", paramValue);
	}

	void Load()
	{
		m_Table = new Dictionary<string, string>();
		TextAsset asset = (Resources.Load("Localization/" + Application.systemLanguage, typeof(TextAsset))
			?? Resources.Load("Localization/" + SystemLanguage.English, typeof(TextAsset))) as TextAsset;
		if (asset == null)
			return;
		foreach (string line in asset.text.Split('\n')) {
			int eq = line.IndexOf('=');
			if (eq > 0)
				m_Table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
		}
	}
}

public class LocalizatronText : MonoBehaviour
{
	[Serializable]
	public class LanguageFont
	{
		public Font Font;
	}

	public List<LanguageFont> FontsList = new List<LanguageFont>();
}
