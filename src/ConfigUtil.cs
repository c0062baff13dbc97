using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Helpers of the config tables (Resources/Config/&lt;name&gt;, tab separated, header line first).
/// Cell parsers read an empty or malformed cell as 0 / false.
/// </summary>
public static class ConfigUtil
{
	public static string GetConfigText(string configFileName)
	{
		TextAsset ta = Resources.Load("Config/" + configFileName) as TextAsset;
		if (ta == null)
		{
			LConsole.LogError("配置文件不存在 : " + configFileName);
			return string.Empty;
		}
		return ta.text;
	}

	public static int ToInt32(string s)
	{
		int i;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		return (int)ToDouble(s);
	}

	public static float ToFloat(string s)
	{
		return (float)ToDouble(s);
	}

	public static double ToDouble(string s)
	{
		double d;
		return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
	}

	/// <summary>
	/// "1" and "true" (any case) are true.
	/// </summary>
	public static bool ToBool(string s)
	{
		if (s == null)
			return false;
		s = s.Trim();
		return s == "1" || s.ToLowerInvariant() == "true";
	}

	/// <summary>
	/// Builds the condition rows of a completion text (an achievement's or a lock's). Each line of
	/// text is one row; the line names its condition as #tag# (a key of the config's
	/// conditionDict_), which is replaced by the condition's target value. Every row goes to lines
	/// coloured red (unmet) or green (met), and its tag to tags at the same index.
	/// </summary>
	public static void DoInfoText(string text, List<string> lines, List<string> tags, AchievementConfig achievementCf, LockConfig lockCf)
	{
		Dictionary<string, AchievementCompare> conditions = achievementCf != null ? achievementCf.conditionDict_ : lockCf.conditionDict_;
		foreach (string row in text.Replace("\\n", "\n").Split('\n'))
		{
			string line = row.Trim();
			if (line.Length == 0)
				continue;
			string tag = string.Empty;
			bool met = false;
			foreach (KeyValuePair<string, AchievementCompare> kv in conditions)
			{
				if (line.Contains("#" + kv.Key + "#"))
				{
					tag = kv.Key;
					met = kv.Value.ret_;
					line = line.Replace("#" + kv.Key + "#", kv.Value.rightValue_.Value.ToString());
				}
			}
			lines.Add((met ? "[27621C]" : "[7E1818]") + line);
			tags.Add(tag);
		}
	}

	/// <summary>
	/// The talk videos come in lengths of 3, 6 and 10 seconds (Ogg_Talk/&lt;clothing&gt;/&lt;n&gt;.ogg); this
	/// gives the shortest one that covers a voice of the given length.
	/// </summary>
	public static int GetOggPathFromTime(float seconds)
	{
		if (seconds <= 3f)
			return 3;
		if (seconds <= 6f)
			return 6;
		return 10;
	}
}
