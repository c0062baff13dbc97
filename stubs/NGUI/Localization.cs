// Stand-in for NGUI 2.x Localization: one table of `key = value` lines per language, read as the TextAsset
// Resources.Load(language) (the game's table is src/Resources/cn.txt). Get returns the key itself when the
// table has no such key. The game's scene starts it in its one language, "cn".
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Localization();
				mInstance.currentLanguage = "cn";
			}
			return mInstance;
		}
	}

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value)
				return;
			mLanguage = value;
			mDictionary.Clear();
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value) as TextAsset;
			if (asset == null)
				return;
			foreach (string line in asset.text.Split('\n'))
			{
				int index = line.IndexOf('=');
				if (index < 0 || line.StartsWith("//"))
					continue;
				string key = line.Substring(0, index).Trim();
				if (key.Length > 0)
					mDictionary[key] = line.Substring(index + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
