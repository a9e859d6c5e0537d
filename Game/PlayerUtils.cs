using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's small saved values (flags, counters, chosen ids), kept in PlayerPrefs under the
/// given key. Every value is stored as text encoded with MD5Code, so a key saved as an int can be
/// read back with GetString and a numeric text saved with Save(key, string) with GetInt. Each Save
/// is written out at once.
/// </summary>
public static class PlayerUtils
{
	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	/// <summary>The saved int, or defaultValue when the key was never saved or holds no number.</summary>
	public static int GetInt(string key, int defaultValue)
	{
		string text = Read(key);
		int value;
		if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return value;
		return defaultValue;
	}

	/// <summary>The saved text, or defaultValue when the key was never saved.</summary>
	public static string GetString(string key, string defaultValue)
	{
		string text = Read(key);
		return text ?? defaultValue;
	}

	public static void Save(string key, int value)
	{
		Save(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void Save(string key, string value)
	{
		if (key == null)
			return;
		PlayerPrefs.SetString(key, MD5Code.Encode(value ?? ""));
		PlayerPrefs.Save();
	}

	static string Read(string key)
	{
		if (key == null || !PlayerPrefs.HasKey(key))
			return null;
		return MD5Code.Decode(PlayerPrefs.GetString(key, ""));
	}
}
