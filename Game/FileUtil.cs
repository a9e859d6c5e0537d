using System;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads and writes the game's JSON files: config tables and the player's saved data.
/// <para>
/// A config `name` has two sources: the player's own copy
/// PathConfig.getFilePath(CONFIG_PATH, name, true) (persistentDataPath/config/name.json: saved
/// data, or a newer table) and the shipped table Resources/config/name.json. loadConfig reads the
/// player's copy when there is a readable one, else the shipped table.
/// </para>
/// <para>
/// The trailing bool of loadConfig (checkUpdate) asks the config server whether a newer table
/// exists, which would then be saved as the player's copy and reported through onUpdated. There
/// is no server, so it changes nothing and onUpdated is never called; both sources are read
/// whatever it is.
/// </para>
/// JSON goes through LitJson (public fields and properties; int, long, float, double, bool,
/// string, enums, arrays, List and nested classes round-trip as they are).
/// </summary>
public static class FileUtil
{
	/// <summary>A loaded resource; isNewVerResDirty is true when it is a newer version than the one shown before.</summary>
	public delegate void OnLoadResResult<T>(T ret, bool isNewVerResDirty = false);

	/// <summary>
	/// Loads config `name` into data. Returns true when data was read; false when neither source
	/// has a readable copy, and then data is left as given. onUpdated would be told the name when a
	/// newer table arrives (never, see the class notes).
	/// </summary>
	public static bool loadConfig<T>(string name, ref T data, CallBack_Void_S onUpdated = null, bool checkUpdate = false)
	{
		T loaded;
		if (!TryLoad(name, out loaded))
			return false;
		data = loaded;
		return true;
	}

	/// <summary>loadConfig with no update callback.</summary>
	public static bool loadConfig<T>(string name, ref T data, bool checkUpdate)
	{
		return loadConfig(name, ref data, null, checkUpdate);
	}

	/// <summary>
	/// loadConfig into a new value. When nothing was read, data is a new empty T (an empty list
	/// for a List, null for a type without a parameterless constructor) and the result is false.
	/// </summary>
	public static bool loadConfig<T>(string name, out T data, bool checkUpdate, CallBack_Void_S onUpdated = null)
	{
		if (TryLoad(name, out data))
			return true;
		data = NewEmpty<T>();
		return false;
	}

	/// <summary>
	/// Writes data as JSON. isPlayerData true: the player's saved copy of `name` (what loadConfig
	/// reads first); false: the shipped table in the build's Resources/config (the editor's
	/// template writers). A failed write is logged, not thrown.
	/// </summary>
	public static void writeConfigToFile<T>(string name, T data, bool isPlayerData = false)
	{
		string path = PathConfig.getFilePath(ConfigType.CONFIG_PATH, name, isPlayerData);
		try
		{
			WriteAllText(path, ToJson(data, !isPlayerData));
		}
		catch (Exception e)
		{
			Debug.LogError("FileUtil.writeConfigToFile: cannot write " + path + ": " + e.Message);
		}
	}

	/// <summary>
	/// Loads image `name` (Resources/Textures/name) and hands it to callback at once; null when
	/// there is none. The images would come from the server; there is none, so isNewVerResDirty is
	/// always false.
	/// </summary>
	public static void getImg(string name, OnLoadResResult<Texture> callback)
	{
		Texture texture = string.IsNullOrEmpty(name) ? null : Resources.Load<Texture>("Textures/" + name);
		if (callback != null)
			callback(texture, false);
	}

	// ---- used by LTool and ItemManager too ----

	internal static string ToJson(object data, bool pretty)
	{
		if (!pretty)
			return JsonMapper.ToJson(data);
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.PrettyPrint = true;
		writer.IndentValue = 2;
		JsonMapper.ToJson(data, writer);
		return sb.ToString();
	}

	/// <summary>Writes text as UTF-8 through a temporary file, so a crash never leaves half a file.</summary>
	internal static void WriteAllText(string path, string text)
	{
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir))
			Directory.CreateDirectory(dir);
		string tmp = path + ".tmp";
		File.WriteAllText(tmp, text ?? "", new UTF8Encoding(false));
		File.Move(tmp, path, true);
	}

	static bool TryLoad<T>(string name, out T data)
	{
		data = default(T);
		if (string.IsNullOrEmpty(name))
			return false;

		string saved = PathConfig.getFilePath(ConfigType.CONFIG_PATH, name, true);
		if (File.Exists(saved))
		{
			string text = null;
			try
			{
				text = File.ReadAllText(saved, Encoding.UTF8);
			}
			catch (Exception e)
			{
				Debug.LogError("FileUtil.loadConfig: cannot read " + saved + ": " + e.Message);
			}
			if (text != null && TryParse(text, saved, out data))
				return true;
		}

		TextAsset shipped = Resources.Load<TextAsset>(PathConfig.getResourcePath(ConfigType.CONFIG_PATH, name));
		if (shipped != null && TryParse(shipped.text, "Resources/config/" + name, out data))
			return true;
		return false;
	}

	static bool TryParse<T>(string text, string source, out T data)
	{
		data = default(T);
		if (text == null)
			return false;
		text = text.TrimStart('\uFEFF').Trim();
		if (text.Length == 0)
			return false;
		// JSON written encoded (LTool.SerializeInfo with encode) is one run of hex digits.
		if (text[0] != '{' && text[0] != '[')
			text = MD5Code.Decode(text);
		try
		{
			data = JsonMapper.ToObject<T>(text);
		}
		catch (Exception e)
		{
			Debug.LogError("FileUtil.loadConfig: " + source + " is not a " + typeof(T).Name + ": " + e.Message);
			data = default(T);
			return false;
		}
		return data != null;
	}

	static T NewEmpty<T>()
	{
		Type t = typeof(T);
		if (t.IsValueType)
			return default(T);
		if (t.IsArray)
			return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
		if (t.IsAbstract || t.IsInterface || t.GetConstructor(Type.EmptyTypes) == null)
			return default(T);
		return (T)Activator.CreateInstance(t);
	}
}
