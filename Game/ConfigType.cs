/// <summary>Kinds of game files that PathConfig places; each has its own folder.</summary>
public enum ConfigType
{
	/// <summary>Config tables and the player's saved data: the "config" folder.</summary>
	CONFIG_PATH,
}
