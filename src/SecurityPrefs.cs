using System.Globalization;
using UnityEngine;

/// <summary>
/// PlayerPrefs with the values kept enciphered (Http.EncryptStr under the device id, the id following
/// the value), so a save copied to another device or edited by hand does not read back.
/// </summary>
public static class SecurityPrefs
{
	static string Pwd
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, Http.EncryptStr((value ?? string.Empty) + Pwd, Pwd));
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	/// <summary>
	/// An absent key or a value that does not decipher gives defaultValue (which may be null).
	/// </summary>
	public static string GetString(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		try
		{
			string value = Http.DecryptStr(PlayerPrefs.GetString(key), Pwd);
			if (value.EndsWith(Pwd, System.StringComparison.Ordinal))
				return value.Substring(0, value.Length - Pwd.Length);
		}
		catch (System.FormatException)
		{
		}
		LConsole.LogWarning("SecurityPrefs, unreadable value : " + key);
		return defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
}
