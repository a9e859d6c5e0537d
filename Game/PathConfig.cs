using System.IO;
using UnityEngine;

/// <summary>
/// Where the game's files live. A file of the player's own (saved data, a newer copy of a table)
/// is under Application.persistentDataPath; a shipped table is in the build's Resources, which the
/// game reads with Resources.Load and the editor's template writers write to.
/// FileUtil and LTool use these paths, so what one writes the other reads.
/// </summary>
public static class PathConfig
{
	const string EXTENSION = ".json";

	/// <summary>
	/// The file of config `name`: with isPlayerData true `persistentDataPath/&lt;folder&gt;/&lt;name&gt;.json`,
	/// else `dataPath/Resources/&lt;folder&gt;/&lt;name&gt;.json`.
	/// </summary>
	public static string getFilePath(ConfigType type, string name, bool isPlayerData)
	{
		string root = isPlayerData ? Application.persistentDataPath : Path.Combine(Application.dataPath, "Resources");
		return Path.Combine(root, getFolder(type), name + EXTENSION);
	}

	/// <summary>The path of the shipped table `name` for Resources.Load (no extension).</summary>
	internal static string getResourcePath(ConfigType type, string name)
	{
		return getFolder(type) + "/" + name;
	}

	static string getFolder(ConfigType type)
	{
		switch (type)
		{
			case ConfigType.CONFIG_PATH:
			default:
				return "config";
		}
	}
}
